using WeltaVik.Common.Interfaces.IViews;
using System.Windows;

namespace WeltaVik.Views
{
    /// <summary>
    /// A window that is a view; its Context is its DataContext.
    /// </summary>
    public class BaseWindow : Window, IView
    {
        public object Context
        {
            get => DataContext;
            set => DataContext = value;
        }
    }
}

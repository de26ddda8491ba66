using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// A user control that is a view; its Context is its DataContext.
    /// </summary>
    public class BaseUserControl : UserControl, IView
    {
        public object Context
        {
            get => DataContext;
            set => DataContext = value;
        }
    }
}

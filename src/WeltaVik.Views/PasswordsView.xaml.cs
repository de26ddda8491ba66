/*
 * Code-behind that only loads a layout holding one scroll viewer and serves as the IPasswordsView
 * implementation.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for PasswordsView.xaml
    /// </summary>
    public partial class PasswordsView : BaseUserControl, IPasswordsView
    {
        public PasswordsView()
        {
            InitializeComponent();
        }
    }
}

/*
 * A user control with one password box for entering the master password; the PasswordChanged event
 * goes to the handler here, which hands the password to the view model, and ClearPassword is
 * exposed through IEnterMasterPasswordView.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for EnterMasterPasswordView.xaml
    /// </summary>
    public partial class EnterMasterPasswordView : BaseUserControl, IEnterMasterPasswordView
    {
        public EnterMasterPasswordView()
        {
            InitializeComponent();
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            (this.Context as IEnterMasterPasswordViewModel).Password = (sender as PasswordBox).Password;
        }

        public void ClearPassword()
        {
        }
    }
}

/*
 * A user control with a password box and a confirmation box, each sending PasswordChanged to its
 * own handler. INewPasswordView exposes SetConfirmPassword and ClearPassword to callers.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for NewPasswordView.xaml
    /// </summary>
    public partial class NewPasswordView : BaseUserControl, INewPasswordView
    {
        public NewPasswordView()
        {
            InitializeComponent();
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        private void ConfirmPasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        public void SetConfirmPassword(string confirmPassword)
        {
        }

        public void ClearPassword()
        {
        }
    }
}

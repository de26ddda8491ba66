/*
 * Links three password boxes (current, new and confirm) to matching view-model properties. Each
 * box has its own change handler, which pushes the typed value to the view model. It also has a
 * Set method that writes a value back unless that box's push is in progress, and a Clear method.
 * Each busy flag guards only its own box, so setting one box during another box's push still goes
 * through.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    public partial class ChangePasswordView : BaseUserControl, IChangePasswordView
    {
        /// <summary>
        /// Each flag is true only while its own box's value is being assigned to the view model.
        /// </summary>
        private bool _textCurrentChangedEventBusy = false;
        private bool _textNewChangedEventBusy = false;
        private bool _textConfirmChangedEventBusy = false;

        public ChangePasswordView()
        {
            InitializeComponent();
        }

        private void CurrentPasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                currentPasswordBox = sender as PasswordBox;
                // Tag records "True" or "False" as text for whether the box has content.
                currentPasswordBox.Tag = (!string.IsNullOrEmpty(currentPasswordBox.Password)).ToString();
                // The flag is raised before the assignment so that a SetCurrentPassword call made
                // during it is ignored; finally lowers it even if the assignment throws.
                this._textCurrentChangedEventBusy = true;
                (this.Context as IChangePasswordViewModel).CurrentPassword = ((PasswordBox)sender).Password;
            }
            finally
            {
                this._textCurrentChangedEventBusy = false;
            }
        }

        public void SetCurrentPassword(string password)
        {
            if (!this._textCurrentChangedEventBusy)
            {
                currentPasswordBox.Password = password;
            }
        }

        /// <summary>
        /// Unlike SetCurrentPassword, this ignores the busy flag and always writes to the box.
        /// </summary>
        public void ClearCurrentPassword()
        {
            currentPasswordBox.Password = null;
        }

        private void NewPasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                newPasswordBox = sender as PasswordBox;
                newPasswordBox.Tag = (!string.IsNullOrEmpty(newPasswordBox.Password)).ToString();
                // Same pattern for the new password, guarded by its own flag.
                this._textNewChangedEventBusy = true;
                (this.Context as IChangePasswordViewModel).NewPassword = ((PasswordBox)sender).Password;
            }
            finally
            {
                this._textNewChangedEventBusy = false;
            }
        }

        public void SetNewPassword(string password)
        {
            if (!this._textNewChangedEventBusy)
            {
                newPasswordBox.Password = password;
            }
        }

        public void ClearNewPassword()
        {
            newPasswordBox.Password = null;
        }

        private void ConfirmPasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                confirmPasswordBox = sender as PasswordBox;
                confirmPasswordBox.Tag = (!string.IsNullOrEmpty(confirmPasswordBox.Password)).ToString();
                // Same pattern for the confirmation box, guarded by its own flag.
                this._textConfirmChangedEventBusy = true;
                (this.Context as IChangePasswordViewModel).ConfirmPassword = ((PasswordBox)sender).Password;
            }
            finally
            {
                this._textConfirmChangedEventBusy = false;
            }
        }

        public void SetConfirmPassword(string password)
        {
            if (!this._textConfirmChangedEventBusy)
            {
                confirmPasswordBox.Password = password;
            }
        }

        public void ClearConfirmPassword()
        {
            confirmPasswordBox.Password = null;
        }
    }
}

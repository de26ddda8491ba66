/*
 * Copies every edit of the password box into the login view model and lets callers replace or
 * clear the box. A busy flag makes writes ignored while that copy is running.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for loginview.xaml
    /// </summary>
    public partial class LoginView : BaseUserControl, ILoginView
    {
        private bool _textChangedEventBusy;

        public LoginView()
        {
            InitializeComponent();
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                passwordBox = sender as PasswordBox;
                // Tag becomes "True" when the box has text and "False" when empty, for example "x"
                // gives "True".
                passwordBox.Tag = (!string.IsNullOrEmpty(passwordBox.Password)).ToString();
                this._textChangedEventBusy = true;
                (this.Context as ILoginViewModel).Password = (sender as PasswordBox).Password;
            }
            finally { this._textChangedEventBusy = false; }
        }

        //this is used for setting the password back to anything but string empty
        public void SetPassword(string password)
        {
            // Skipped during PasswordChanged, so a login view model that echoes the password back
            // through here does not rewrite the box inside its own event.
            if (!this._textChangedEventBusy)
                this.passwordBox.Password = password;
        }

        public void ClearPassword()
        {
            this.passwordBox.Password = default;
        }
    }
}

/*
 * Pushes each change in the password box into the sign-up view model and lets callers set or clear
 * the box. A busy flag blocks writes to the box while that push runs.
 */
using System.Windows;
using System.Windows.Controls;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for signupview.xaml
    /// </summary>
    public partial class SignUpView : BaseUserControl, ISignUpView
    {
        private bool _textChangedEventBusy;

        public SignUpView()
        {
            InitializeComponent();
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                passwordBox = sender as PasswordBox;
                // Tag holds the string "True" or "False" depending on whether any text is present,
                // so "abc" gives "True" and an empty box gives "False".
                passwordBox.Tag = (!string.IsNullOrEmpty(passwordBox.Password)).ToString();
                this._textChangedEventBusy = true;
                (this.Context as ISignUpViewModel).Password = (sender as PasswordBox).Password;
            }
            finally { this._textChangedEventBusy = false; }
        }

        //this is used for setting the password back to anything but string empty
        public void SetPassword(string password)
        {
            // Ignored while PasswordChanged is pushing to the view model, so a view model setter
            // that calls back here cannot rewrite the box mid-event.
            if (!this._textChangedEventBusy)
                this.passwordBox.Password = password;
        }

        public void ClearPassword()
        {
            this.passwordBox.Password = default;
        }
    }
}

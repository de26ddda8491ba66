/*
 * Sends each edit in the password box to the view model's Password property and lets the view
 * model write a password back through SetPassword or ClearPassword, with a busy flag that keeps
 * edits and write-backs apart.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    public partial class AddPasswordView : BaseUserControl, IAddPasswordView
    {
        /// <summary>
        /// True only while an edit is being assigned to the view model; a SetPassword call arriving
        /// then is ignored, so the box is not rewritten mid-edit.
        /// </summary>
        private bool _textChangedEventBusy = false;

        public AddPasswordView()
        {
            InitializeComponent();
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                passwordBox = sender as PasswordBox;
                // Tag holds "True" or "False" as text, saying whether the box has any characters.
                passwordBox.Tag = (!string.IsNullOrEmpty(passwordBox.Password)).ToString();
                this._textChangedEventBusy = true;
                (this.Context as IAddPasswordViewModel).Password = ((PasswordBox)sender).Password;
            }
            finally
            {
                this._textChangedEventBusy = false;
            }
        }

        public void SetPassword(string password)
        {
            if (!this._textChangedEventBusy)
            {
                passwordBox.Password = password;
            }
        }

        /// <summary>
        /// Unlike SetPassword, this ignores the busy flag and always writes to the box.
        /// </summary>
        public void ClearPassword()
        {
            passwordBox.Password = null;
        }
    }
}

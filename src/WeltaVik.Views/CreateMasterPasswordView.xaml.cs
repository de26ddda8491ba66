/*
 * A user control with a single password box for creating a master password; the PasswordChanged
 * event goes to the handler here, and ClearPassword is exposed through ICreateMasterPasswordView.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for CreateMasterPasswordView.xaml
    /// </summary>
    public partial class CreateMasterPasswordView : BaseUserControl, ICreateMasterPasswordView
    {
        public CreateMasterPasswordView()
        {
            InitializeComponent();
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        public void ClearPassword()
        {
        }
    }
}

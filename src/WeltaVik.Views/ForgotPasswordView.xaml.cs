/*
 * Code-behind that only loads its empty-grid layout and serves as the IForgotPasswordView
 * implementation.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for ForgotPasswordView.xaml
    /// </summary>
    public partial class ForgotPasswordView : BaseUserControl, IForgotPasswordView
    {
        public ForgotPasswordView()
        {
            InitializeComponent();
        }

    }
}

/*
 * Code-behind that only loads its XAML layout, an empty grid, and serves as the
 * IForgotPasswordCodeView implementation.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for ForgotPasswordCodeView.xaml
    /// </summary>
    public partial class ForgotPasswordCodeView : BaseUserControl, IForgotPasswordCodeView
    {
        public ForgotPasswordCodeView()
        {
            InitializeComponent();
        }

    }
}

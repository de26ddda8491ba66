/*
 * Offers two navigation commands, one to the new-password screen and one back to login. No code is
 * read or checked here.
 */
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class ForgotPasswordCodeViewModel : BaseViewModel, IForgotPasswordCodeViewModel
    {
        public ForgotPasswordCodeViewModel(IForgotPasswordCodeView view) : base(view)
        {

        }

        public ICommand SetPassword => new RelayCommand(() =>
        {
            ChangeMainChild<INewPasswordViewModel>();
        });

        public ICommand ReturnLogin => new RelayCommand(() =>
        {
            ChangeMainChild<ILoginViewModel>();
        });
    }
}

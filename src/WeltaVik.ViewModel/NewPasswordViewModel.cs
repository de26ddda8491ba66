/*
 * Backs the new-password screen; its only action returns the main window to the login view model.
 */
using WeltaVik.Common.Interfaces;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class NewPasswordViewModel: BaseViewModel, INewPasswordViewModel
    {
        public NewPasswordViewModel(INewPasswordView view) : base(view) 
        {
        
        }
        public ICommand ReturnLogin
        {
            // Changes the main child, not a home-shell child.
            get => new RelayCommand(() => this.ChangeMainChild<ILoginViewModel>());
        }


    }
}

/*
 * Unlocks the app by comparing the SHA-256 hash of the typed password with Constants.UserPass. A
 * match switches the main view to home, and any other input shows an error and stays on this
 * screen.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class EnterMasterPasswordViewModel : BaseViewModel, IEnterMasterPasswordViewModel
    {
        public EnterMasterPasswordViewModel(IEnterMasterPasswordView view) : base(view)
        {

        }

        public string Password { get; set; }

        public ICommand Authenticate => new RelayCommand(() =>
        {
            if (EncDec.ComputeSha256Hash(Password) == Constants.UserPass)
                ChangeMainChild<IHomeViewModel>();
            else
                ShowErrorMessage("Failed", "Master password is not correct");
        });
    }
}

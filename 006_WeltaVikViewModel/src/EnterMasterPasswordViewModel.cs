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

        public ICommand Authenticate => new RelayCommand(() =>
        {
            ChangeMainChild<IHomeViewModel>();
        });
    }
}

/*
 * Binds the create-master-password view through the base class and adds no state or commands.
 */
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;

namespace WeltaVik.ViewModel
{
    public class CreateMasterPasswordViewModel : BaseViewModel, ICreateMasterPasswordViewModel
    {
        public CreateMasterPasswordViewModel(ICreateMasterPasswordView view) : base(view)
        {

        }
    }
}

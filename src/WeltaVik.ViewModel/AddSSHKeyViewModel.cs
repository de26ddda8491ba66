/*
 * Binds the SSH key view to the base view model, adding no state or commands.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;

namespace WeltaVik.ViewModel
{
    public class AddSSHKeyViewModel : BaseViewModel, IAddSSHKeyViewModel
    {
        public AddSSHKeyViewModel(IAddSSHKeyView view) : base(view) { }
    }
}

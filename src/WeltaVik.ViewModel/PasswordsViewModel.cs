/*
 * Backs the passwords section; its only command forwards an add request to the home navigation.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class PasswordsViewModel : BaseViewModel, IPasswordsViewModel 
    {
    
        public PasswordsViewModel(IPasswordsView view) : base (view) 
        {
          
        }
      

        /// <summary>
        /// Only the "AddPassword" parameter has an effect. It opens the add-password form through
        /// the home view model, which leaves PreviousPage unchanged for TakeBack.
        /// </summary>
        public ICommand ChangeScreen
        {
            get => new RelayCommand<string>((type) =>
            {
                if (type == "AddPassword")
                {
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddPassword");
                }
            });
        }
    }
}

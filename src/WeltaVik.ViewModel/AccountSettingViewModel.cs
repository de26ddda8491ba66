/*
 * Backs the account settings screen. The constructor copies the signed-in email and product name
 * from the shared Constants and derives an uppercase initial to display. Commands open the About
 * and Support pages through ProcessHelper, switch the home view's child to the packages or
 * change-password page, and run logout and account deletion. Logout and deletion both call the
 * vault fetcher with the stored user token. On success they delete the local SQLite database and
 * replace the main child with the login view model. On failure they show the server message, first
 * sending an "HTTP Error: 401" message to the login-expiry handler.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class AccountSettingViewModel : BaseViewModel, IAccountSettingViewModel
    {
        #region Constructors

        public AccountSettingViewModel(IAccountSettingView view) : base(view)
        {
            UserEmail = Constants.UserEmail;
            if(!string.IsNullOrEmpty(Constants.UserEmail?.Trim()))
            {
                FirstLetter = Constants.UserEmail.Trim()[0].ToString().ToUpper();
            }
            ProductName = Constants.ProductName;
        }
        #endregion Constructors

        #region Properties

        private string _FirstLetter;
        private string _UserEmail;
        private string _ProductName;
        #endregion  Properties
        #region Commands
        public ICommand Logout
        {
            get
            {
                // Each read of Logout builds a new RelayCommand. Answering No to the prompt does
                // nothing, and answering Yes starts CompleteLogout.
                return new RelayCommand(() =>
                {
                    if (ShowYesNoMessage("Logout", "Are you sure you want to Logout?"))
                    {
                        CompleteLogout();
                    }
                });
            }
        }
        public string FirstLetter
        {
            get => _FirstLetter;
            set
            {
                _FirstLetter = value;
                this.OnPropertyChanged(nameof(FirstLetter));
            }
        }
        public string UserEmail
        {
            get => _UserEmail;
            set
            {
                _UserEmail = value;
                this.OnPropertyChanged(nameof(UserEmail));
            }
        }
        public string ProductName
        {
            get => _ProductName;
            set
            {
                _ProductName = value;
                this.OnPropertyChanged(nameof(ProductName));
            }
        }
        public ICommand CallAboutLink
        {
            get
            {
                return new RelayCommand<string>((type) =>
                {
                    ProcessHelper.Launch("https://vaultapp.example/about-us?platform=windows", "");
                });
            }
        }
        public ICommand CallSupportLink
        {
            get
            {
                return new RelayCommand<string>((type) =>
                {
                    ProcessHelper.Launch("https://vaultapp.example/support?platform=windows", "");
                });
            }
        }
        public async Task CompleteLogout()
        {
            ShowLoader();
            // "Status == true" on a nullable result treats a null response the same as a failed
            // one, so only an explicit true status counts as a successful logout.
            ResponseRoot<object> logout = await IoC.Get<IVaultFetchers>().Logout(Constants.UserToken);
            if (logout?.Status == true)
            {
                // Local data is deleted and the bound email, initial and product name are blanked
                // before navigation. This keeps the old account's values off the settings view if
                // it is reused.
                SQLiteDatabaseHelper.DeleteDatabase();
                UserEmail = "";
                FirstLetter = "";
                ProductName = "";
                this.ChangeMainChild<ILoginViewModel>();

            }
            else
            {
                // This is an exact string comparison, so only that literal message sends the user
                // to the 401 handling. The error box below is still shown afterwards.
                if (logout?.Message == "HTTP Error: 401")
                    GetToLogin401Error();
                // The generic text is used when the response, or its Message, is null.
                ShowErrorMessage("Operation Failed", logout?.Message??"Something went wrong. Please try again later.");
            }
            HideLoader();
        }
        public ICommand OpenPackages
        {
            get
            {
                return new RelayCommand(() =>
                {
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                });
            }
        }


        public ICommand ChangePassword
        {
            get
            {
                return new RelayCommand(() =>
                {
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("ChangePassword");
                });
            }
        }
        public ICommand DeleteAccountCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The loader is shown before the confirmation. On No it is hidden right here;
                    // on Yes, DeleteAccount hides it once the server answers.
                    ShowLoader();
                    if(ShowYesNoMessage("Delete Account", "Are you sure you want to delete account?"))
                    {
                        DeleteAccount();
                    }
                    else
                    {
                        HideLoader();
                    }
                });
            }
        }
        public async Task DeleteAccount()
        {
            // Deletion sends both the stored password and the token from Constants.
            ResponseRoot<object> response = await IoC.Get<IVaultFetchers>().DeleteAccount(Constants.UserPass, Constants.UserToken);
            if(response?.Status == true)
            {
                // The server's confirmation message is shown before the local database is deleted
                // and the login view replaces this screen.
                ShowMessageBox("Account Deleted!", response?.Message);
                SQLiteDatabaseHelper.DeleteDatabase();
                this.ChangeMainChild<ILoginViewModel>();
            }
            else
            {
                if (response?.Message == "HTTP Error: 401")
                    GetToLogin401Error();
                ShowErrorMessage("Operation Failed", response?.Message??"Something went wrong. Please try again later.");
            }
            HideLoader();
        }
        #endregion Commands
    }
}

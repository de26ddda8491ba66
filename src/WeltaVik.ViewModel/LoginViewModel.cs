/*
 * Runs the login screen: it holds the email, password and visibility flag bound by the view, and
 * Authenticate hashes the password and runs Login. Login clears the local SQLite file and asks
 * IVaultFetchers to authenticate and return the vaults. On success it rebuilds the tables with
 * user, product and item rows, starts a session and switches to the home view. A rejected login or
 * a failed storage step leaves no database file and shows an error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IRemoteData;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Models;

using WeltaVik.ViewModel.Properties;

namespace WeltaVik.ViewModel
{
    public class LoginViewModel : BaseViewModel, ILoginViewModel
    {
        #region Properties      
        private IRemoteVaults RemoteVaults { get; set; }
        #endregion

        #region Fields
        private string email;
        private string password;
        private bool isPasswordVisible;
        #endregion

        #region Constructor
        public LoginViewModel(ILoginView view) : base(view)
        {
        }
        #endregion

        #region ViewModel Properties
        public string Email
        {
            get => email;
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }
        }

        public string Password
        {
            get => password;
            set
            {
                // Each set, including the reset after a successful login, is passed to the view
                // through SetPassword so the view's own password field matches this property.
                password = value;
                (View as ILoginView).SetPassword(password);
                OnPropertyChanged("Password");
            }
        }

        private void ClearPassword()
        {
            (View as ILoginView).ClearPassword();
            Password = string.Empty;
        }

        public bool IsPasswordHidden => !IsPasswordVisible;
        public bool IsPasswordVisible
        {
            get => isPasswordVisible;
            set
            {
                isPasswordVisible = value;
                // Both names are raised because IsPasswordHidden is computed from this field and
                // has no setter of its own to notify bindings.
                OnPropertyChanged("IsPasswordVisible");
                OnPropertyChanged("IsPasswordHidden");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new RelayCommand; these command properties keep no state between
        /// reads.
        /// </summary>
        public ICommand TogglePasswordVisibility => new RelayCommand(() =>
        {
            IsPasswordVisible = !IsPasswordVisible;
        });

        public ICommand Authenticate => new RelayCommand(() =>
           {
               // The loader is shown here and hidden inside Login on each branch that follows the
               // server reply.
               ShowLoader();
               // Login receives the hashed value from EncDec, not the typed text.
               Login(Email, EncDec.ComputeSha256Hash(Password));
           });

        public ICommand ForgotPassword => new RelayCommand(() =>
        {
            ChangeMainChild<IForgotPasswordViewModel>();
        });

        public ICommand SignUp => new RelayCommand(() =>
        {

            ChangeMainChild<ISignUpViewModel>();
        });

        #endregion

        /// <summary>
        /// Login: authenticates the user with the email and password and fetches the vaults attached to the email identifier.
        /// Once it gets all data, the data will be saved in the  SQLite db file.
        /// </summary>
        public async Task Login(string email, string password)
        {
            // Deleting the file before the request means a rejected login does not leave the
            // previous user's vaults on disk, and MainViewModel then opens the login view instead
            // of the splash on the next start.
            SQLiteDatabaseHelper.DeleteDatabase();
            var response = await IoC.Get<IVaultFetchers>().AuthenticateAndGetVaults(email, password);
            // A null response fails this check and goes to the else branch.
            if (response?.Status == true)
            {
                try
                {
                    Constants.UserToken = response.Data.Token;
                    // Tables must be created here because the file was deleted above, and the
                    // inserts below need them.
                    SQLiteDatabaseHelper.CreateTables();
                    SQLiteDatabaseHelper.InsertUserInfo(response, EncDec.ComputeSha256Hash(Password));
                    SQLiteDatabaseHelper.InsertProductInfo(response);
                    // Null folders and null item lists are skipped, while an item whose fields are
                    // null makes Select throw, which the catch turns into a full delete. For
                    // example, three folders holding 2, 0 and null items lead to one call with two
                    // items, one call with an empty list, and no call for the third.
                    if (response.Data?.Folders != null)
                        foreach (var folder in response.Data.Folders)
                            if (folder?.items != null)
                                SQLiteDatabaseHelper.InsertItems(folder.items.Select(item => new Items
                                {
                                    key = item.key,
                                    item_name = item.item_name,
                                    vault = item.vault,
                                    created_at = item.created_at,
                                    user_id = item.user_id,
                                    fields = item.fields.Select(field => new Fields
                                    {
                                        key = field.key,
                                        value = field.value,
                                        type = field.type
                                    }).ToList()
                                }).ToList());
                }
                catch (Exception)
                {
                    // A session that could not be stored whole is not kept.
                    SQLiteDatabaseHelper.DeleteDatabase();
                    ShowErrorMessage("Login Failed", "Something went wrong. Please try again later.");
                    HideLoader();
                    return;
                }
                Settings.Default.Fact = Password;
                Settings.Default.Save();
                // Clearing Password through its setter also empties the view's password field.
                Email = "";
                Password = "";
                StartSession();
                HideLoader();
                ChangeMainChild<IHomeViewModel>();
            }
            else
            {
                // The 401 handler runs before the message box, and only an exact text match
                // triggers it.
                if (response?.Message == "HTTP Error: 401")
                    GetToLogin401Error();
                // With a null response the fixed fallback text is shown.
                ShowErrorMessage("Login Failed", response?.Message ?? "Something went wrong. Please try again later.");
                HideLoader();
            }
        }
    }
}

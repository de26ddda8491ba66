/*
 * Backs the sign-up screen. Email and Password are bound fields. SignUp hashes the password with
 * SHA-256 and passes it to the registered IVaultFetchers through Register. Register shows the
 * answer and, on success, clears the form and returns to login. A loader is shown before the
 * request and hidden once an answer arrives.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;

namespace WeltaVik.ViewModel
{
    public class SignUpViewModel : BaseViewModel, ISignUpViewModel
    {
        #region Fields
        private string email;
        private string password;
        #endregion

        #region Constructor
        public SignUpViewModel(ISignUpView view) : base(view)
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
            // Each assignment also pushes the value into the view through SetPassword, so the
            // reset after a successful sign-up reaches the view as well.
            set
            {
                password = value;
                (View as ISignUpView).SetPassword(password);
                OnPropertyChanged("Password");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// The password is sent hashed, as login sends it.
        /// </summary>
        public ICommand SignUp => new RelayCommand(() =>
        {
            ShowLoader();
            // Register is started without awaiting, so the command returns while the request is
            // still running. The hash is lowercase hex.
            Register(Email, EncDec.ComputeSha256Hash(Password));
        });

        public ICommand ReturnLogin => new RelayCommand(() =>
        {
            ChangeMainChild<ILoginViewModel>();
        });

        #endregion

        public async Task Register(string email, string password)
        {
            var response = await IoC.Get<IVaultFetchers>().SignUp(email, password);
            HideLoader();
            // A null response counts as failure, and the fallback text then stands in for its
            // missing message.
            if (response?.Status == true)
            {
                // Clearing goes through the setters, so the empty password also reaches the view
                // before the switch to login.
                Email = "";
                Password = "";
                ShowMessageBox("Account Created!", response.Message);
                ChangeMainChild<ILoginViewModel>();
            }
            else
            {
                ShowErrorMessage("Sign Up Failed", response?.Message ?? "Something went wrong. Please try again later.");
            }
        }
    }
}

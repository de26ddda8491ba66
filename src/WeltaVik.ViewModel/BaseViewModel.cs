using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Observables;
using WeltaVik.ViewModel.Properties;
using System.Windows;

namespace WeltaVik.ViewModel
{
    /// <summary>
    /// A view model and its view; it navigates, shows the loaders and pops up messages.
    /// </summary>
    public abstract class BaseViewModel : BaseObservable
    {
        private object activeChild;

        protected BaseViewModel(IView view)
        {
            View = view;
            View.Context = this;
        }

        public IView View { get; }

        /// <summary>
        /// The child view model this one shows.
        /// </summary>
        public object ActiveChild
        {
            get => activeChild;
            set
            {
                activeChild = value;
                OnPropertyChanged("ActiveChild");
            }
        }

        public void ChangeActiveChild<T>()
        {
            ActiveChild = IoC.Get<T>();
        }

        /// <summary>
        /// Changes what the main window shows.
        /// </summary>
        public void ChangeMainChild<T>()
        {
            IoC.Get<IMainViewModel>().ActiveChild = IoC.Get<T>();
        }

        public void ShowLoader()
        {
            IoC.Get<IMainViewModel>().IsLoading = true;
        }

        public void HideLoader()
        {
            IoC.Get<IMainViewModel>().IsLoading = false;
        }

        public void HideBlackLoader()
        {
            IoC.Get<IMainViewModel>().IsBlackLoading = false;
        }

        public void ShowErrorMessage(string title, string message)
        {
            IoC.Get<IMessageBoxService>().ShowErrorMessage(message, title);
        }

        public void ShowMessageBox(string title, string message)
        {
            IoC.Get<IMessageBoxService>().ShowMessage(message, title);
        }

        public bool ShowYesNoMessage(string title, string message)
        {
            return IoC.Get<IMessageBoxService>().ShowYesNoMessage(message, title);
        }

        /// <summary>
        /// The service refused the session's token: the session ends, its local file is deleted,
        /// and the main window goes back to login.
        /// </summary>
        public void GetToLogin401Error()
        {
            SQLiteDatabaseHelper.DeleteDatabase();
            Constants.UserToken = null;
            HideLoader();
            ChangeMainChild<ILoginViewModel>();
        }

        /// <summary>
        /// Starts the session of the stored user: the token, the key from the saved password, and
        /// the account shown in the settings.
        /// </summary>
        protected void StartSession()
        {
            var userInfo = SQLiteDatabaseHelper.GetUserInfo();
            Constants.PassFact = Settings.Default.Fact;
            Constants.UserToken = userInfo.Token;
            Constants.UserEmail = userInfo.UserEmail;
            Constants.UserPass = userInfo.MasterPass;
            Constants.ProductName = SQLiteDatabaseHelper.GetProductInfo().productName;
            Constants.SetUserId(userInfo.UserId.ToString());
            Constants.SetSecretKey(Constants.PassFact);
            Constants.SetSalt();
            Constants.SetIVKey();
            Constants.SetPBKDF2();
            IoC.Get<IAccountSettingViewModel>().UserEmail = Constants.UserEmail;
            IoC.Get<IAccountSettingViewModel>().ProductName = Constants.ProductName;
            IoC.Get<IAccountSettingViewModel>().FirstLetter = Constants.UserEmail.Trim()[0].ToString().ToUpper();
        }

        public void ExitApp()
        {
            Application.Current.Shutdown();
        }
    }
}

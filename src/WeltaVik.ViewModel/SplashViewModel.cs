using System;
using System.Windows;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.ViewModel.Properties;

namespace WeltaVik.ViewModel
{
    /// <summary>
    /// Shown at start when the local database exists: restores the saved session the way
    /// LoginViewModel finishes a login, then opens Home.
    /// </summary>
    public class SplashViewModel : BaseViewModel, ISplashViewModel
    {
        public SplashViewModel(ISplashView view) : base(view)
        {
            // The main view model is still being built while this runs, so the switch waits for
            // the UI thread to be free.
            if (SQLiteDatabaseHelper.IfDatabaseExists())
                Application.Current.Dispatcher.BeginInvoke(new Action(RestoreSession));
        }

        private void RestoreSession()
        {
            try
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
                ChangeMainChild<IHomeViewModel>();
            }
            catch (Exception)
            {
                // A saved session that cannot be read is ended, and the user logs in again.
                SQLiteDatabaseHelper.DeleteDatabase();
                ChangeMainChild<ILoginViewModel>();
            }
        }
    }
}

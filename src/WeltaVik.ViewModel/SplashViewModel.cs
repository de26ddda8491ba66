using System;
using System.Windows;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;

namespace WeltaVik.ViewModel
{
    /// <summary>
    /// Shown at start when the local database exists: restores the saved session as a login
    /// ends, then opens Home.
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
                StartSession();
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

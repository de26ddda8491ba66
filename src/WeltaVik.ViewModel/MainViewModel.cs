/*
 * Hosts the window's main content. At construction it shows the splash view when a local database
 * file exists and the login view otherwise. It then starts the diagnostics service on a background
 * task and hooks window closing so the user must confirm before exiting. Loading flags and window
 * commands are exposed for binding.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDiagnostics;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;

using WeltaVik.ViewModel.Properties;

namespace WeltaVik.ViewModel
{
    public class MainViewModel : BaseViewModel, IMainViewModel
    {
        #region Fields

        private bool isLoading;
        private bool isBlackLoading;
        #endregion

        #region Constructor
        public MainViewModel(IMainView view, IAppCenterManager appCenter, ILoginViewModel loginViewModel, ISplashViewModel splashViewModel) : base(view)
        {
            // Login deletes this file before each attempt and recreates it on success, which is
            // what lets its presence select the splash view.
            if (SQLiteDatabaseHelper.IfDatabaseExists())
                ActiveChild = splashViewModel;
            else
                ActiveChild = loginViewModel;

            InitAppCenter(appCenter);

            view.OnWindowClosing += View_OnWindowClosing;
        }
        #endregion

        #region Methods

        private static void InitAppCenter(IAppCenterManager appCenter)
        {
            // The task is not awaited, so the constructor returns without waiting, and exceptions
            // thrown inside it are not observed here.
            Task.Factory.StartNew(() =>
            {
                appCenter.Initialize(Constants.AppCenterKey, ProcessHelper.GetUniqueId());
            });
        }

        #endregion

        #region Commands

        private ICommand Exit => new RelayCommand(() => ExitApp());

        private void View_OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Answering no sets Cancel so the window stays open; yes runs ExitApp through the Exit
            // command.
            if (ShowYesNoMessage("Exit", "Are you sure you want to exit WeltaVik?"))
                Exit.Execute(null);
            else
                e.Cancel = true;
        }

        #endregion

        #region Properties
        public ICommand HideApp => new RelayCommand(() => AppManager.Close());
        public ICommand CloseApp => new RelayCommand(() => AppManager.Close());
        public ICommand MinimizeApp => new RelayCommand(() => AppManager.Minimize());
        public ICommand MoveWindow => new RelayCommand(() => AppManager.DragMove());

        public string Title => "WeltaVik";
        public bool IsLoading
        {
            get => isLoading;
            // Each setter raises the change notice even when the value is unchanged, since there
            // is no equality check.
            set
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
        public bool IsBlackLoading
        {
            get => isBlackLoading;
            set
            {
                isBlackLoading = value;
                OnPropertyChanged("IsBlackLoading");
            }
        }
        #endregion
    }
}

/*
 * Starts the WPF application by registering a view class for each view interface with the DI
 * container and then showing the main view model's view as the main window. All registration
 * happens in one call before anything is resolved.
 */
using System.Windows;
using System.Windows.Controls;
using WeltaVik.Common.Enums;
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.DependencyInjection;
using WeltaVik.Views;

namespace WeltaVik.ViewModel
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Joins every view to its interface, then shows the main view model's view. The views
        /// of the transient view models (the dialog and the two country pickers) are transient.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Calling the base first raises the application's Startup event before any views are
            // registered.
            base.OnStartup(e);
            // The last three mappings pass DependencyLife.Transient. All the others take whatever
            // lifetime Map uses when no argument is given. A new view interface needs its own line
            // here.
            DI.Initialize(
                DI.Map<IMessageBoxService, MessageBoxService>(),
                DI.Map<IMainView, MainView>(),
                DI.Map<ISplashView, SplashView>(),
                DI.Map<ILoginView, LoginView>(),
                DI.Map<ISignUpView, SignUpView>(),
                DI.Map<IForgotPasswordView, ForgotPasswordView>(),
                DI.Map<IForgotPasswordCodeView, ForgotPasswordCodeView>(),
                DI.Map<INewPasswordView, NewPasswordView>(),
                DI.Map<ICreateMasterPasswordView, CreateMasterPasswordView>(),
                DI.Map<IEnterMasterPasswordView, EnterMasterPasswordView>(),
                DI.Map<IHomeView, HomeView>(),
                DI.Map<IAllEntriesView, AllEntriesView>(),
                DI.Map<IVaultListView, VaultListView>(),
                DI.Map<ISearchableListView, SearchableListView>(),
                DI.Map<IAddItemView, AddItemView>(),
                DI.Map<IAddPasswordView, AddPasswordView>(),
                DI.Map<IAddBankAccountView, AddBankAccountView>(),
                DI.Map<IAddNotesView, AddNotesView>(),
                DI.Map<IAddContactView, AddContactView>(),
                DI.Map<IAddPaymentCardView, AddPaymentCardView>(),
                DI.Map<IAddWiFiView, AddWiFiView>(),
                DI.Map<IAddDriverLicenseView, AddDriverLicenseView>(),
                DI.Map<IAddPassportView, AddPassportView>(),
                DI.Map<IAddSSHKeyView, AddSSHKeyView>(),
                DI.Map<IPasswordsView, PasswordsView>(),
                DI.Map<IGeneratePasswordView, GeneratePasswordView>(),
                DI.Map<IProductPackageView, ProductPackageView>(),
                DI.Map<IAccountSettingView, AccountSettingView>(),
                DI.Map<IChangePasswordView, ChangePasswordView>(),
                DI.Map<IDialogView, DialogView>(DependencyLife.Transient),
                DI.Map<ICountriesView, CountriesView>(DependencyLife.Transient),
                DI.Map<ICountriesCodeView, CountriesCodeView>(DependencyLife.Transient));

            // The main view model's View is cast with as, so it must be a Window. If it is any
            // other type, MainWindow becomes null and the next line throws.
            MainWindow = IoC.Get<IMainViewModel>().View as Window;
            // Showing the window is the last step, after the main view model has been resolved.
            MainWindow.Show();
        }
    }
}

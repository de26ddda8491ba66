/*
 * Declares the window and page contracts that view models drive. BaseViewModel's constructor sets
 * a view's Context to the view model, so a view and its view model are paired once, when the view
 * model is built. Dialog views add an owner, modal showing and closing. The login, sign-up,
 * add-password and change-password views let the view model set or clear password fields directly.
 * The list of one vault and the search result list both extend the all-entries view, so anything
 * that takes an IAllEntriesView accepts either.
 */
using System.ComponentModel;

namespace WeltaVik.Common.Interfaces.IViews
{
    /// <summary>
    /// A view; Context is the view model it shows.
    /// </summary>
    public interface IView
    {
        object Context { get; set; }
    }

    public interface IMainView : IView
    {
        /// <summary>
        /// Raised when the main window starts to close; setting Cancel on the event args keeps it
        /// open.
        /// </summary>
        event CancelEventHandler OnWindowClosing;
    }

    public interface IDialogView : IView
    {
        void SetOwner(IView view);
        bool? ShowDialog(bool selfClose = false);
        void Close();
        /// <summary>
        /// The bool form lets the dialog end with a result, which the two country views do not
        /// offer.
        /// </summary>
        void Close(bool result);
        void Hide();
    }

    public interface ICountriesView : IView
    {
        void SetOwner(IView view);
        bool? ShowDialog(bool selfClose = false);
        void Close();
        void Hide();
    }

    public interface ICountriesCodeView : IView
    {
        void SetOwner(IView view);
        bool? ShowDialog(bool selfClose = false);
        void Close();
        void Hide();
    }

    public interface ILoginView : IView
    {
        /// <summary>
        /// The view model puts a password into the view, or empties it, through these calls.
        /// </summary>
        void SetPassword(string password);
        void ClearPassword();
    }

    public interface ISignUpView : IView
    {
        void SetPassword(string password);
    }

    public interface IAddPasswordView : IView
    {
        void SetPassword(string password);
        void ClearPassword();
    }

    public interface IChangePasswordView : IView
    {
        /// <summary>
        /// Each of the three password boxes on the change form is set on its own.
        /// </summary>
        void SetCurrentPassword(string password);
        void SetNewPassword(string password);
        void SetConfirmPassword(string password);
    }

    public interface IAllEntriesView : IView
    {
    }

    /// <summary>
    /// The list of one vault's entries.
    /// </summary>
    public interface IVaultListView : IAllEntriesView
    {
    }

    /// <summary>
    /// The list of the entries that a search finds.
    /// </summary>
    public interface ISearchableListView : IAllEntriesView
    {
    }

    public interface ISplashView : IView
    {
    }

    public interface IHomeView : IView
    {
    }

    public interface IForgotPasswordView : IView
    {
    }

    public interface IForgotPasswordCodeView : IView
    {
    }

    public interface INewPasswordView : IView
    {
    }

    public interface ICreateMasterPasswordView : IView
    {
    }

    public interface IEnterMasterPasswordView : IView
    {
    }

    public interface IAddItemView : IView
    {
    }

    public interface IAddBankAccountView : IView
    {
    }

    public interface IAddNotesView : IView
    {
    }

    public interface IAddContactView : IView
    {
    }

    public interface IAddPaymentCardView : IView
    {
    }

    public interface IAddWiFiView : IView
    {
    }

    public interface IAddDriverLicenseView : IView
    {
    }

    public interface IAddPassportView : IView
    {
    }

    public interface IAddSSHKeyView : IView
    {
    }

    public interface IPasswordsView : IView
    {
    }

    public interface IGeneratePasswordView : IView
    {
    }

    public interface IProductPackageView : IView
    {
    }

    public interface IAccountSettingView : IView
    {
    }
}

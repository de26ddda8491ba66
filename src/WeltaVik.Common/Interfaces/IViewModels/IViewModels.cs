/*
 * Declares the contracts through which view models are requested from IoC and reach one another,
 * plus the message box service they use. IMainViewModel holds the window's current child and two
 * loader flags. IHomeViewModel tracks whether a form adds or edits, and which page to go back to.
 * The item forms share IItemFormViewModel, so any of them can be given an ItemKey and that item's
 * stored field rows. Interfaces with no members still give each screen a type that
 * ChangeActiveChild or ChangeMainChild can request from IoC.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WeltaVik.Common.Interfaces.IViewModels
{
    /// <summary>
    /// Each method takes the message first and the title second. BaseViewModel's wrappers take them
    /// the other way round and swap them.
    /// </summary>
    public interface IMessageBoxService
    {
        void ShowMessage(string message, string title);
        bool ShowYesNoMessage(string message, string title);
        void ShowErrorMessage(string message, string title);
        void ShowAlertMessage(string message, string title);
    }

    /// <summary>
    /// BaseViewModel sets ActiveChild to change the page and IsLoading to show the loader.
    /// AppManager casts View to a Window.
    /// </summary>
    public interface IMainViewModel
    {
        IView View { get; }
        object ActiveChild { get; set; }
        bool IsLoading { get; set; }
        bool IsBlackLoading { get; set; }
    }

    public interface ILoginViewModel
    {
        string Password { get; set; }
    }

    public interface ISignUpViewModel
    {
        string Password { get; set; }
    }

    public interface IHomeViewModel
    {
        ICommand ChangeChild { get; }
        string EditOrAdd { get; set; }
        string PreviousPage { get; set; }
        void TakeBack(string vaultname = null);
    }

    public interface IAllEntriesViewModel
    {
        Task FillVaultList();
        Task RefreshItems();
    }

    public interface IVaultListViewModel
    {
        string VaultName { get; set; }
        Task FillVaultList();
    }

    public interface ISearchableListViewModel
    {
        void FillSearchVaultList(string searchText);
    }

    /// <summary>
    /// A form that adds an item, or edits the item whose fields it is given.
    /// </summary>
    public interface IItemFormViewModel
    {
        string PageHeading { get; set; }
        /// <summary>
        /// Holds the key of the item being edited, and FieldsTableList holds that item's
        /// ItemFieldTable rows.
        /// </summary>
        string ItemKey { get; set; }
        List<ItemFieldTable> FieldsTableList { get; set; }
    }

    public interface IAddPasswordViewModel : IItemFormViewModel
    {
        string Password { get; set; }
    }

    public interface IAddBankAccountViewModel : IItemFormViewModel
    {
    }

    public interface IAddNotesViewModel : IItemFormViewModel
    {
    }

    /// <summary>
    /// Keeps a separate dial code for the mobile, phone and fax numbers, besides the country.
    /// </summary>
    public interface IAddContactViewModel : IItemFormViewModel
    {
        string Country { get; set; }
        string MobileCode { get; set; }
        string PhoneCode { get; set; }
        string FaxCode { get; set; }
        ICommand OpenCountries { get; }
    }

    public interface IAddPaymentCardViewModel : IItemFormViewModel
    {
    }

    public interface IAddWiFiViewModel : IItemFormViewModel
    {
    }

    /// <summary>
    /// Licence and passport forms also pick a country through OpenCountries.
    /// </summary>
    public interface IAddDriverLicenseViewModel : IItemFormViewModel
    {
        string Country { get; set; }
        ICommand OpenCountries { get; }
    }

    public interface IAddPassportViewModel : IItemFormViewModel
    {
        string Country { get; set; }
        ICommand OpenCountries { get; }
    }

    public interface IAccountSettingViewModel
    {
        string UserEmail { get; set; }
        string ProductName { get; set; }
        string FirstLetter { get; set; }
    }

    public interface IChangePasswordViewModel
    {
        string CurrentPassword { get; set; }
        string NewPassword { get; set; }
        string ConfirmPassword { get; set; }
    }

    public interface ISplashViewModel
    {
    }

    public interface IForgotPasswordViewModel
    {
    }

    public interface IForgotPasswordCodeViewModel
    {
    }

    public interface INewPasswordViewModel
    {
    }

    public interface ICreateMasterPasswordViewModel
    {
    }

    public interface IEnterMasterPasswordViewModel
    {
        string Password { get; set; }
    }

    public interface IAddItemViewModel
    {
    }

    public interface IAddSSHKeyViewModel
    {
    }

    public interface IDialogViewModel
    {
    }

    public interface ICountriesViewModel
    {
    }

    public interface ICountriesCodeViewModel
    {
    }

    public interface IPasswordsViewModel
    {
    }

    public interface IGeneratePasswordViewModel
    {
    }

    public interface IProductPackageViewModel
    {
    }
}

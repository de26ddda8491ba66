/*
 * Backs the add/edit form for a bank-account vault item. Assigning FieldsTableList decrypts each
 * known field key into a bound property. The branch phone is kept as one comma-joined
 * "code,number,extension" value and split back apart by AssignValuesFromSplit. On save, a product
 * on the free tier is sent to the packages page. Otherwise every property is encrypted under the
 * same keys and sent with AddItem or EditItem, chosen by the home view model's EditOrAdd flag. The
 * server's returned item is then written into SQLite and the view goes back to the bank-accounts
 * list. A phone-code popup filters the country list by name or ISO code as SearchText changes.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class AddBankAccountViewModel : BaseViewModel, IAddBankAccountViewModel
    {
        #region Constructors

        public AddBankAccountViewModel(IAddBankAccountView view) : base(view)
        {
            // "+1" is the same default that ClearFields restores, so a new form and a cleared form
            // start with the same code.
            PhoneCode = "+1";
            Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
        }
        #endregion Constructors

        #region Properties

        private string _PageHeading;
        private string _ItemKey;
        /// <summary>
        /// Holds the item's server fields with encrypted values; FillFields decrypts them.
        /// </summary>
        private List<ItemFieldTable> _FieldsTableList;
        private string _PhoneCode;
        private string _PhoneExt;
        private string _Title;
        private string _BankName;
        private string _AccountType;
        private string _RoutingNumber;
        private string _AccountNumber;
        private string _SWIFTCode;
        private string _IBANNumber;
        private string _PIN;
        private string _BranchAddress;
        private string _BranchPhone;
        private string _Notes;
        private ObservableCollection<CountryCode> _Countries;
        private bool _PhoneCodePopup;
        private string _SearchText;

        public string PageHeading
        {
            get => _PageHeading;
            set
            {
                _PageHeading = value;
                this.OnPropertyChanged(nameof(PageHeading));
            }
        }
        public string ItemKey
        {
            get => _ItemKey;
            set
            {
                _ItemKey = value;
                this.OnPropertyChanged(nameof(ItemKey));
            }
        }
        /// <summary>
        /// The setter runs FillFields before raising the change. By the time FieldsTableList
        /// listeners are notified, every form property already holds the decrypted values, and any
        /// keys the list lacks have been reset to empty.
        /// </summary>
        public List<ItemFieldTable> FieldsTableList
        {
            get => _FieldsTableList;
            set
            {
                _FieldsTableList = value;
                FillFields();
                this.OnPropertyChanged(nameof(FieldsTableList));
            }
        }
        public string PhoneCode
        {
            get => _PhoneCode;
            set
            {
                _PhoneCode = value;
                this.OnPropertyChanged(nameof(PhoneCode));
            }
        }
        public string PhoneExt
        {
            get => _PhoneExt;
            set
            {
                _PhoneExt = value;
                this.OnPropertyChanged(nameof(PhoneExt));
            }
        }
        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                this.OnPropertyChanged(nameof(Title));
            }
        }
        public string BankName
        {
            get => _BankName;
            set
            {
                _BankName = value;
                this.OnPropertyChanged(nameof(BankName));
            }
        }
        public string AccountType
        {
            get => _AccountType;
            set
            {
                _AccountType = value;
                this.OnPropertyChanged(nameof(AccountType));
            }
        }
        public string RoutingNumber
        {
            get => _RoutingNumber;
            set
            {
                _RoutingNumber = value;
                this.OnPropertyChanged(nameof(RoutingNumber));
            }
        }
        public string AccountNumber
        {
            get => _AccountNumber;
            set
            {
                _AccountNumber = value;
                this.OnPropertyChanged(nameof(AccountNumber));
            }
        }
        public string SWIFTCode
        {
            get => _SWIFTCode;
            set
            {
                _SWIFTCode = value;
                this.OnPropertyChanged(nameof(SWIFTCode));
            }
        }
        public string IBANNumber
        {
            get => _IBANNumber;
            set
            {
                _IBANNumber = value;
                this.OnPropertyChanged(nameof(IBANNumber));
            }
        }
        public string PIN
        {
            get => _PIN;
            set
            {
                _PIN = value;
                this.OnPropertyChanged(nameof(PIN));
            }
        }
        public string BranchAddress
        {
            get => _BranchAddress;
            set
            {
                _BranchAddress = value;
                this.OnPropertyChanged(nameof(BranchAddress));
            }
        }
        public string BranchPhone
        {
            get => _BranchPhone;
            set
            {
                _BranchPhone = value;
                this.OnPropertyChanged(nameof(BranchPhone));
            }
        }
        public string Notes
        {
            get => _Notes;
            set
            {
                _Notes = value;
                this.OnPropertyChanged(nameof(Notes));
            }
        }

        public ObservableCollection<CountryCode> Countries
        {
            get => _Countries;
            set
            {
                _Countries = value;
                this.OnPropertyChanged(nameof(Countries));
            }
        }
        /// <summary>
        /// Closing the popup clears SearchText first. Through UpdateCountriesList, that restores
        /// the full country list for the next time the popup opens.
        /// </summary>
        public bool PhoneCodePopup
        {
            get => _PhoneCodePopup;
            set
            {
                if (!value)
                    SearchText = "";
                _PhoneCodePopup = value;
                this.OnPropertyChanged(nameof(PhoneCodePopup));
            }
        }
        /// <summary>
        /// Every change, each keystroke included, rebuilds Countries from the complete list.
        /// </summary>
        public string SearchText
        {
            get => _SearchText;
            set
            {
                _SearchText = value;
                UpdateCountriesList();
                this.OnPropertyChanged(nameof(SearchText));
            }
        }
        /// <summary>
        /// Countries is replaced with a new collection each time, not edited in place, so the
        /// Countries property change is raised. A search of "ca" keeps countries whose name or ISO
        /// code contains "ca", ignoring case. A null Name or Iso gives a null comparison result,
        /// which is not &gt;= 0, so that side never matches.
        /// </summary>
        private void UpdateCountriesList()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
            }
            else
            {
                var filteredCountries = CountryCodeList.GetCountries()
                .Where(c => c.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 || c.Iso?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();

                Countries=new ObservableCollection<CountryCode>(filteredCountries);
            }
            
            
        }
        #endregion Properties

        #region Commands

        public ICommand SelectPhoneCode
        {
            get
            {
                // The chosen country's Code becomes PhoneCode. Closing the popup also empties the
                // search, leaving the list unfiltered.
                return new RelayCommand<CountryCode>((country) => {
                    PhoneCode = country.Code;
                    PhoneCodePopup = false;
                    SearchText = "";
                }
                );
            }
        }
        public ICommand OpenPhoneCountryCode
        {
            get
            {
                // The string parameter is ignored; the command only opens the popup.
                return new RelayCommand<string>((textfield) => {
                    PhoneCodePopup = true;
                }
                );
            }
        }
        /// <summary>
        /// Encapsulates the logic for splitting a given value into multiple components
        /// based on a specified delimiter and assigning those components to corresponding properties.
        ///
        /// This method helps to reduce redundancy in assigning split values to entity properties,
        /// especially when dealing with complex data models where properties depend on string splitting.
        /// </summary>
        /// <param name="value">The string value that needs to be split and assigned</param>
        /// <param name="firstPropertySetter">The action responsible for setting the first part of the split value</param>
        /// <param name="secondPropertySetter">The action responsible for setting the second part of the split value</param>
        /// <param name="thirdPropertySetter">The action responsible for setting an optional third part of the split value.
        /// This is optional in case your value may not contain three parts.</param>
        /// <param name="delimiter">The character that specifies where to split the value</param>
        public void AssignValuesFromSplit(string value, Action<string> firstPropertySetter, Action<string> secondPropertySetter, Action<string> thirdPropertySetter = null, char delimiter = ',')
        {
            // With the default ',' delimiter, "+44, 2079460000" splits into "+44" and "
            // 2079460000". Any parts after the third are dropped, so "a,b,c,d" loses "d".
            string[] splitValue = value.Split(delimiter); // Split the value based on the given delimiter
            // Split always returns at least one element; an empty value gives [""]. So the first
            // setter always runs.
            if (splitValue.Length > 0)
                firstPropertySetter(splitValue[0].Trim()); // Assign the first part, trimming any whitespace

            // A missing second or third part is set to "" instead of being skipped. This
            // overwrites values left over from the item previously shown.
            if (splitValue.Length > 1)
                secondPropertySetter(splitValue[1].Trim()); // Assign the second part, trimming any whitespace
            else
                secondPropertySetter("");

            if (splitValue.Length > 2 && thirdPropertySetter != null) // Check if there's a third part and a third property setter
                thirdPropertySetter(splitValue[2].Trim()); // Assign the third part, trimming any whitespace
            else
            {
                if (thirdPropertySetter != null)
                    thirdPropertySetter("");
            }
        }
        public ICommand SaveBankAccount
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ProductInfo temp = SQLiteDatabaseHelper.GetProductInfo();
                    // The locally stored product decides this before anything is sent. The free
                    // identifier skips saving, goes to the packages page and never shows the
                    // loader.
                    if (temp.identifier == "com.weltavik.free")
                    {
                        IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                        return;
                    }
                    ShowLoader();
                    // Only the exact string "Add" creates a new item; any other value edits the
                    // item named by ItemKey.
                    if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add")
                    {
                        AddBankAccount();
                    }
                    else
                    {
                        EditBankAccount();
                    }

                });
            }
        }
        /// <summary>
        /// Clears the form first, so keys missing from FieldsTableList end up empty and PhoneCode
        /// ends up "+1". Each known key maps to a setter. Unknown keys are skipped without being
        /// decrypted. The branch phone setter splits the decrypted "code,number,extension" string
        /// into three properties.
        /// </summary>
        public void FillFields()
        {
            ClearFields();
            var fieldAssignments = new Dictionary<string, Action<string>>
                {
                    { "bank-accounts_title", (value) => Title = value },
                    { "bank-accounts_bank_name", (value) => BankName = value },
                    { "bank-accounts_account_type", (value) => AccountType = value },
                    { "bank-accounts_routing_number", (value) => RoutingNumber = value },
                    { "bank-accounts_account_number", (value) => AccountNumber = value },
                    { "bank-accounts_swift_code", (value) => SWIFTCode = value },
                    { "bank-accounts_iban_number", (value) => IBANNumber = value },
                    { "bank-accounts_pin", (value) => PIN = value },
                    { "bank-accounts_branch_address", (value) => BranchAddress = value },
                    { "bank-accounts_branch_phone", (value) => AssignValuesFromSplit(value, phoneCode => PhoneCode = phoneCode, branchPhone => BranchPhone = branchPhone, phoneExt => PhoneExt = phoneExt, ',')},
                    { "bank-accounts_notes", (value) => Notes = value }
                };

            foreach (var field in FieldsTableList)
            {
                // Decryption runs only for keys the form displays.
                if (fieldAssignments.ContainsKey(field.FieldKey))
                {
                    var decryptValue = EncDec.Decrypt(field.FieldValue);
                    fieldAssignments[field.FieldKey]?.Invoke(decryptValue);
                }
            }
        }

        public async Task AddBankAccount()
        {
            // Null or "" titles are rejected; a title of only spaces passes this check.
            if (Title != null && Title != "")
            {
                // The keys match those FillFields reads, so a saved item reloads into the same
                // properties. The branch phone is joined with commas: "+1", "5550100" and ""
                // become "+1,5550100,", which AssignValuesFromSplit turns back into three parts.
                List<NewItem> itemsAssignments = new List<NewItem>
                {
                    new NewItem { key = "bank-accounts_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "bank-accounts_bank_name", value = EncDec.Encrypt(BankName) },
                    new NewItem { key = "bank-accounts_account_type", value = EncDec.Encrypt(AccountType) },
                    new NewItem { key = "bank-accounts_routing_number", value = EncDec.Encrypt(RoutingNumber) },
                    new NewItem { key = "bank-accounts_account_number", value = EncDec.Encrypt(AccountNumber)} ,
                    new NewItem { key = "bank-accounts_swift_code", value = EncDec.Encrypt(SWIFTCode) },
                    new NewItem { key = "bank-accounts_iban_number", value = EncDec.Encrypt(IBANNumber) },
                    new NewItem { key = "bank-accounts_pin", value = EncDec.Encrypt(PIN) },
                    new NewItem { key = "bank-accounts_branch_address", value = EncDec.Encrypt(BranchAddress) },
                    new NewItem { key = "bank-accounts_branch_phone", value = EncDec.Encrypt(PhoneCode+","+BranchPhone+","+PhoneExt) },
                    new NewItem { key = "bank-accounts_notes", value = EncDec.Encrypt(Notes) },
                };

                // The item is created in the "bank-accounts" vault with the user token from
                // Constants.
                ResponseRoot<Items> response = await IoC.Get<IVaultCRUD>().AddItem(Constants.UserToken, "bank-accounts", itemsAssignments);
                if (response?.Status == true)
                {
                    // Copies the returned item and its fields into a one-element list for
                    // InsertItems. If the response has no fields, fields stays null.
                    List<Items> list = new List<Items>
                    {
                        new Items
                        {
                            key = response.Data.key,
                            item_name  = response.Data.item_name ,
                            vault = response.Data.vault,
                            created_at = response.Data.created_at,
                            user_id = response.Data.user_id,
                            fields = response.Data.fields?.Select(field => new Fields
                            {
                                key = field.key,
                                value = field.value,
                                type = field.type
                            }).ToList()
                        },
                    };
                    SQLiteDatabaseHelper.InsertItems(list);
                    // The loader is hidden, the form cleared and the view returned to the list
                    // only after the local insert.
                    HideLoader();
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("bank-accounts");
                }
                else
                {
                    if (response?.Message == "HTTP Error: 401")
                        GetToLogin401Error();
                    ShowErrorMessage("Failed", response?.Message ?? "Something went wrong. Please try again later.");
                    HideLoader();
                }
            }
            else
            {
                // The loader was shown by SaveBankAccount, so every exit path here hides it.
                ShowErrorMessage("Required!", "Title Field is required");
                HideLoader();
            }
        }
        public async Task EditBankAccount()
        {
            if (Title != null && Title != "")
            {
                List<NewItem> itemsAssignments = new List<NewItem>
                {
                    new NewItem { key = "bank-accounts_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "bank-accounts_bank_name", value = EncDec.Encrypt(BankName) },
                    new NewItem { key = "bank-accounts_account_type", value = EncDec.Encrypt(AccountType) },
                    new NewItem { key = "bank-accounts_routing_number", value = EncDec.Encrypt(RoutingNumber) },
                    new NewItem { key = "bank-accounts_account_number", value = EncDec.Encrypt(AccountNumber)} ,
                    new NewItem { key = "bank-accounts_swift_code", value = EncDec.Encrypt(SWIFTCode) },
                    new NewItem { key = "bank-accounts_iban_number", value = EncDec.Encrypt(IBANNumber) },
                    new NewItem { key = "bank-accounts_pin", value = EncDec.Encrypt(PIN) },
                    new NewItem { key = "bank-accounts_branch_address", value = EncDec.Encrypt(BranchAddress) },
                    new NewItem { key = "bank-accounts_branch_phone", value = EncDec.Encrypt(PhoneCode+","+BranchPhone+","+PhoneExt) },
                    new NewItem { key = "bank-accounts_notes", value = EncDec.Encrypt(Notes) },
                };
                // ItemKey must already name the item being edited; this form only reads it.
                ResponseRoot<Items> response = await IoC.Get<IVaultCRUD>().EditItem(Constants.UserToken, ItemKey, itemsAssignments);

                if (response?.Status == true)
                {
                    // The item row is updated before its fields, and both use the server's
                    // returned data, not the local properties.
                    SQLiteDatabaseHelper.UpdateItemInDatabase(response.Data);
                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(response.Data.key, response.Data.fields);
                    HideLoader();
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("bank-accounts");
                }
                else
                {
                    // A 401 message is sent to the login-expiry handler and then shown as a
                    // failure like any other error.
                    if (response?.Message == "HTTP Error: 401")
                        GetToLogin401Error();
                    ShowErrorMessage("Failed", response?.Message ?? "Something went wrong. Please try again later.");
                    HideLoader();
                }
            }
            else
            {
                // The edit path uses the same Title rule and error as adding.
                ShowErrorMessage("Required!", "Title Field is required");
                HideLoader();
            }
        }

        /// <summary>
        /// Resets only the editable properties. PhoneCode goes back to "+1", while ItemKey and
        /// FieldsTableList keep their values.
        /// </summary>
        public void ClearFields()
        {
            Title = string.Empty;
            BankName = string.Empty;
            AccountType = string.Empty;
            RoutingNumber = string.Empty;
            AccountNumber = string.Empty;
            SWIFTCode = string.Empty;
            IBANNumber = string.Empty;
            PIN = string.Empty;
            BranchAddress = string.Empty;
            PhoneCode = "+1";
            PhoneExt = string.Empty;
            BranchPhone = string.Empty;
            Notes = string.Empty;
        }
        public ICommand CloseForm
        {
            get
            {
                // Discards any edits without saving and returns to the bank-accounts list.
                return new RelayCommand(() =>
                {
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("bank-accounts");
                });
            }
        }
        #endregion Commands

    }
}

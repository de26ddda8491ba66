/*
 * Backs a form for adding or editing an address contact. Each form field is a property that raises
 * a change notification, and the phone, mobile and fax numbers accept digits only. Four popups
 * share one searchable country list. Loading a contact starts when FieldsTableList is assigned:
 * the form is cleared, and each stored field is decrypted into its property, with the comma-joined
 * phone values split into code, number and extension. SaveContact sends free-tier users to the
 * product package view; for others it calls AddContact or EditContact, which require a title,
 * encrypt every field and send them through IVaultCRUD. On success they mirror the returned item
 * into the local SQLite store, clear the form and navigate back.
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
using static WeltaVik.Common.Models.CountryCodeList;

namespace WeltaVik.ViewModel
{
    public class AddContactViewModel : BaseViewModel, IAddContactViewModel
    {
        /// <summary>
        /// Backing fields for the bound properties below. Each setter writes its field and then
        /// raises OnPropertyChanged with the property name as a literal string, so renaming a
        /// property means updating that string too.
        /// </summary>
        private string _PageHeading;
        private string _ItemKey;
        private string _MobileCode;
        private string _PhoneCode;
        private string _FaxCode;
        private string _PhoneExt;
        private List<ItemFieldTable> _FieldsTableList;
        private string _Title;
        private string _Honorific;
        private string _FirstName;
        private string _MiddleName;
        private string _LastName;
        private string _Address1;
        private string _Address2;
        private string _Address3;
        private string _CityTown;
        private string _State;
        private string _Zip;
        private string _Country;
        private string _Company;
        private string _Sex;
        private DateTime? _Birthday;
        private string _EmailAddress;
        private string _Phone;
        private string _MobilePhone;
        private string _Fax;
        private string _Username;
        private string _Notes;
        /// <summary>
        /// Holds the list shown by whichever country or code popup is open. It is replaced with a
        /// new collection each time the search filter changes, never edited in place.
        /// </summary>
        private ObservableCollection<CountryCode> _Countries;
        private bool _CountryPopup;
        private bool _MobileCodePopup;
        private bool _PhoneCodePopup;
        private bool _FaxCodePopup;
        /// <summary>
        /// One search string serves all four popups, so closing any popup resets the list for the
        /// next one.
        /// </summary>
        private string _SearchText;

        /// <summary>
        /// Starts the form with a placeholder country and +1 for all three dialing codes, then
        /// loads the full country list. ClearFields later sets Country to an empty string rather
        /// than back to this placeholder.
        /// </summary>
        public AddContactViewModel(IAddContactView view) : base(view)
        {
            Country = "Select Country";
            MobileCode = "+1";
            FaxCode = "+1";
            PhoneCode = "+1";
            Countries = new ObservableCollection<CountryCode>(GetCountries());
        }

        public string PageHeading
        {
            get { return _PageHeading; }
            set { _PageHeading = value; OnPropertyChanged("PageHeading"); }
        }
        public string ItemKey
        {
            get { return _ItemKey; }
            set { _ItemKey = value; OnPropertyChanged("ItemKey"); }
        }
        public string MobileCode
        {
            get { return _MobileCode; }
            set { _MobileCode = value; OnPropertyChanged("MobileCode"); }
        }
        public string PhoneCode
        {
            get { return _PhoneCode; }
            set { _PhoneCode = value; OnPropertyChanged("PhoneCode"); }
        }
        public string FaxCode
        {
            get { return _FaxCode; }
            set { _FaxCode = value; OnPropertyChanged("FaxCode"); }
        }
        public string PhoneExt
        {
            get { return _PhoneExt; }
            set { _PhoneExt = value; OnPropertyChanged("PhoneExt"); }
        }
        public List<ItemFieldTable> FieldsTableList
        {
            get { return _FieldsTableList; }
            // FillFields runs before the change is raised, so by the time listeners see the new
            // list, the form properties already hold its decrypted values.
            set { _FieldsTableList = value; FillFields(); OnPropertyChanged("FieldsTableList"); }
        }
        public string Title
        {
            get { return _Title; }
            set { _Title = value; OnPropertyChanged("Title"); }
        }
        public string Honorific
        {
            get { return _Honorific; }
            set { _Honorific = value; OnPropertyChanged("Honorific"); }
        }
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; OnPropertyChanged("FirstName"); }
        }
        public string MiddleName
        {
            get { return _MiddleName; }
            set { _MiddleName = value; OnPropertyChanged("MiddleName"); }
        }
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; OnPropertyChanged("LastName"); }
        }
        public string Address1
        {
            get { return _Address1; }
            set { _Address1 = value; OnPropertyChanged("Address1"); }
        }
        public string Address2
        {
            get { return _Address2; }
            set { _Address2 = value; OnPropertyChanged("Address2"); }
        }
        public string Address3
        {
            get { return _Address3; }
            set { _Address3 = value; OnPropertyChanged("Address3"); }
        }
        public string CityTown
        {
            get { return _CityTown; }
            set { _CityTown = value; OnPropertyChanged("CityTown"); }
        }
        public string State
        {
            get { return _State; }
            set { _State = value; OnPropertyChanged("State"); }
        }
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; OnPropertyChanged("Zip"); }
        }
        public string Country
        {
            get { return _Country; }
            set { _Country = value; OnPropertyChanged("Country"); }
        }
        public string Company
        {
            get { return _Company; }
            set { _Company = value; OnPropertyChanged("Company"); }
        }
        public string Sex
        {
            get { return _Sex; }
            set { _Sex = value; OnPropertyChanged("Sex"); }
        }
        public DateTime? Birthday
        {
            get { return _Birthday; }
            set { _Birthday = value; OnPropertyChanged("Birthday"); }
        }
        public string EmailAddress
        {
            get { return _EmailAddress; }
            set { _EmailAddress = value; OnPropertyChanged("EmailAddress"); }
        }
        public string Phone
        {
            get { return _Phone; }
            set
            {
                // A value with any character other than an ASCII digit is dropped without notice:
                // the field keeps its previous value and no change is raised. For example,
                // 555-1234 leaves Phone as it was, while an empty string is accepted and clears
                // it.
                if (OnlyDigits(value))
                {
                    _Phone = value;
                    OnPropertyChanged("Phone");
                }
            }
        }
        public string MobilePhone
        {
            get { return _MobilePhone; }
            set
            {
                // Same digit-only rule as Phone. A rejected number does not affect MobileCode,
                // which is a separate property.
                if (OnlyDigits(value))
                {
                    _MobilePhone = value;
                    OnPropertyChanged("MobilePhone");
                }
            }
        }
        public string Fax
        {
            get { return _Fax; }
            set
            {
                // Same digit-only rule as Phone, applied to the fax number only.
                if (OnlyDigits(value))
                {
                    _Fax = value;
                    OnPropertyChanged("Fax");
                }
            }
        }
        public string Username
        {
            get { return _Username; }
            set { _Username = value; OnPropertyChanged("Username"); }
        }
        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; OnPropertyChanged("Notes"); }
        }
        public ObservableCollection<CountryCode> Countries
        {
            get => _Countries;
            set
            {
                _Countries = value;
                OnPropertyChanged("Countries");
            }
        }
        public bool CountryPopup
        {
            get => _CountryPopup;
            set
            {
                // Closing the popup clears the shared search text, which rebuilds Countries as the
                // full list so the next popup opens unfiltered. Opening it leaves the current
                // filter as it is.
                if (!value)
                {
                    SearchText = "";
                }
                _CountryPopup = value;
                OnPropertyChanged("CountryPopup");
            }
        }
        public bool MobileCodePopup
        {
            get => _MobileCodePopup;
            set
            {
                // Same close-time reset as CountryPopup, so the code popups also reopen with the
                // full list.
                if (!value)
                {
                    SearchText = "";
                }
                _MobileCodePopup = value;
                OnPropertyChanged("MobileCodePopup");
            }
        }
        public bool PhoneCodePopup
        {
            get => _PhoneCodePopup;
            set
            {
                if (!value)
                {
                    SearchText = "";
                }
                _PhoneCodePopup = value;
                OnPropertyChanged("PhoneCodePopup");
            }
        }
        public bool FaxCodePopup
        {
            get => _FaxCodePopup;
            set
            {
                if (!value)
                {
                    SearchText = "";
                }
                _FaxCodePopup = value;
                OnPropertyChanged("FaxCodePopup");
            }
        }
        public string SearchText
        {
            get => _SearchText;
            set
            {
                _SearchText = value;
                // Refilters before notifying, so the Countries change is raised ahead of the
                // SearchText change.
                UpdateCountriesList();
                OnPropertyChanged("SearchText");
            }
        }
        private void UpdateCountriesList()
        {
            // Whitespace-only input is treated the same as no filter.
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                // Reset the collection to the original list if the filter is empty
                Countries = new ObservableCollection<CountryCode>(GetCountries());
            }
            else
            {
                // Keeps entries whose name or ISO code contains the search text as a
                // case-insensitive substring, so typing de keeps every entry with those letters in
                // either value. An entry with a null name or code fails that half of the test,
                // because a lifted comparison with null is false.
                var filteredCountries = GetCountries()
                    .Where(c => (c.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                 c.Iso?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0))
                    .ToList();
                // Assigning a fresh collection means bindings pick up the change through the
                // Countries notification, not through collection item events.
                Countries = new ObservableCollection<CountryCode>(filteredCountries);
            }
        }
        public ICommand SelectCountry
        {
            get
            {
                // Each read of the property builds a new command. Setting the popup to false
                // already clears SearchText, so the extra clear here rebuilds the full list once
                // more.
                return new RelayCommand<CountryCode>((country) =>
                {
                    Country = country.Name;
                    CountryPopup = false;
                    SearchText = "";
                });
            }
        }
        public ICommand SelectMobileCode
        {
            get
            {
                // Stores the dialing code of the chosen entry rather than its name; the phone and
                // fax variants below do the same for their own code.
                return new RelayCommand<CountryCode>((country) =>
                {
                    MobileCode = country.Code;
                    MobileCodePopup = false;
                    SearchText = "";
                });
            }
        }
        public ICommand SelectPhoneCode
        {
            get
            {
                return new RelayCommand<CountryCode>((country) =>
                {
                    PhoneCode = country.Code;
                    PhoneCodePopup = false;
                    SearchText = "";
                });
            }
        }
        public ICommand SelectFaxCode
        {
            get
            {
                return new RelayCommand<CountryCode>((country) =>
                {
                    FaxCode = country.Code;
                    FaxCodePopup = false;
                    SearchText = "";
                });
            }
        }
        public ICommand OpenCountries
        {
            get
            {
                // OpenCountries and ClickOpenCountries behave the same: each only opens the
                // country popup.
                return new RelayCommand(() => CountryPopup = true);
            }
        }
        public ICommand ClickOpenCountries
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CountryPopup = true;
                });
            }
        }
        public ICommand OpenCountryCode
        {
            get
            {
                // The string parameter is ignored and the command only opens the mobile code
                // popup. The phone and fax variants below follow the same pattern.
                return new RelayCommand<string>((textfield) => MobileCodePopup = true);
            }
        }
        public ICommand OpenPhoneCountryCode
        {
            get
            {
                return new RelayCommand<string>((textfield) => PhoneCodePopup = true);
            }
        }
        public ICommand OpenFaxCountryCode
        {
            get
            {
                return new RelayCommand<string>((textfield) => FaxCodePopup = true);
            }
        }
        /// <summary>
        /// Phone and fax numbers take digits only; an empty value clears them.
        /// </summary>
        private static bool OnlyDigits(string value)
        {
            // Because All is true for an empty string, an empty value passes, and null passes
            // through the explicit check. Only ASCII 0 to 9 count, so other Unicode digits and a
            // plus sign are rejected.
            return value == null || value.All(char.IsAsciiDigit);
        }
        /// <summary>
        /// Splits a comma-joined stored value and passes the trimmed parts to the setters in order.
        /// For +44, 2071234567, 12 the setters receive +44, 2071234567 and 12. For +1 alone, the
        /// first setter gets +1 and the second and third get empty strings. Without a third setter,
        /// any third part is ignored.
        /// </summary>
        public void AssignValuesFromSplit(string value,
        Action<string> firstPropertySetter,
        Action<string> secondPropertySetter,
        Action<string> thirdPropertySetter = null,
        char delimiter = ',')
        {
            var parts = value.Split(delimiter);
            // Split returns at least one element, so the first setter runs on every input,
            // including an empty string.
            if (parts.Length >= 1)
            {
                firstPropertySetter(parts[0].Trim());
            }
            if (parts.Length >= 2)
            {
                secondPropertySetter(parts[1].Trim());
            }
            else {
                secondPropertySetter("");
            }
            // Parts after the third are never read.
            if (parts.Length >= 3 && thirdPropertySetter != null)
            {
                thirdPropertySetter(parts[2].Trim());
            }
            else if (thirdPropertySetter != null)
            {
                thirdPropertySetter("");
            }
        }
        public void FillFields()
        {
            // Clearing first means any field absent from FieldsTableList ends up empty (+1 for
            // codes, today for Birthday) rather than keeping the previous contact's value.
            ClearFields();
            // Maps each stored key to the property it fills; the keys match those written by
            // AddContact and EditContact, so a new field must be added in all three places.
            // Country is stored as an ISO code and mapped back to a name by case-insensitive
            // match, leaving Country null when nothing matches. Birthday is parsed by
            // Convert.ToDateTime with its time dropped, and empty gives null. Numbers pass through
            // the digit-only setters, so a stored number with other characters leaves that
            // property empty.
            var actions = new Dictionary<string, Action<string>>()
            {
                {"address_title",   value => Title = value },
                {"address_honorific",   value => Honorific = value },
                {"address_first_name",  value => FirstName = value },
                {"address_middle_name", value => MiddleName = value },
                {"address_last_name",   value => LastName = value },
                {"address_address_1",   value => Address1 = value },
                {"address_address_2",   value => Address2 = value },
                {"address_address_3",   value => Address3 = value },
                {"address_city_town",   value => CityTown = value },
                {"address_state",       value => State = value },
                {"address_zip_postalcode",  value => Zip = value },
                {"address_country", value => Country = GetCountries().FirstOrDefault(c=>c.Iso.Equals(value,StringComparison.OrdinalIgnoreCase))?.Name },
                {"address_company", value => Company = value },
                {"address_gender",  value => Sex = value },
                {"address_birthday",    value => Birthday = string.IsNullOrEmpty(value) ? null : Convert.ToDateTime(value).Date },
                {"address_email_address",   value => EmailAddress = value },
                {"address_phone",   value => AssignValuesFromSplit(value,phoneCode => PhoneCode = phoneCode,phone => Phone = phone,phoneExt => PhoneExt = phoneExt) },
                {"address_mobile_phone",    value => AssignValuesFromSplit(value,mobileCode => MobileCode = mobileCode,mobilePhone => MobilePhone = mobilePhone) },
                {"address_fax",     value => AssignValuesFromSplit(value,faxCode => FaxCode = faxCode,fax => Fax = fax) },
                {"address_username",    value => Username = value },
                {"address_notes",   value => Notes = value }
            };
            // Fields whose key is not in the map are skipped. Each matched value is decrypted
            // before its setter runs, so the properties hold plain text while the stored values
            // stay encrypted.
            foreach (var field in FieldsTableList)
            {
                if (actions.ContainsKey(field.FieldKey))
                {
                    string value = EncDec.Decrypt(field.FieldValue);
                    actions[field.FieldKey]?.Invoke(value);
                }
            }
        }
        public ICommand SaveContact
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Accounts whose product identifier equals the free one never reach the save
                    // path; they are sent to the ProductPackage child view instead.
                    if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
                    {
                        IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                    }
                    else
                    {
                        // The loader is shown here and hidden inside AddContact or EditContact on
                        // each path they reach. Their tasks are not awaited, so the command
                        // returns while the request is still running.
                        ShowLoader();
                        // Any EditOrAdd value other than exactly Add is treated as an edit.
                        if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add")
                            AddContact();
                        else
                            EditContact();
                    }
                });
            }
        }
        public async Task AddContact()
        {
            // A title is the only required field: null or empty fails the check, but whitespace is
            // accepted.
            if (Title != null && Title != "")
            {
                // Sends all 21 fields encrypted on every save. Country becomes the lowercase ISO
                // code of the entry whose name matches, or an empty string if none matches.
                // Birthday is formatted like Mar 05, 1990 under the current culture. Phone values
                // are joined as code,number,extension, so +1, 5551234 and an empty extension give
                // +1,5551234, the same form AssignValuesFromSplit splits back.
                var itemfields = new List<NewItem>()
                {
                    new NewItem() { key = "address_title",       value = EncDec.Encrypt(Title) },
                    new NewItem() { key = "address_honorific",   value = EncDec.Encrypt(Honorific) },
                    new NewItem() { key = "address_first_name",  value = EncDec.Encrypt(FirstName) },
                    new NewItem() { key = "address_middle_name", value = EncDec.Encrypt(MiddleName) },
                    new NewItem() { key = "address_last_name",   value = EncDec.Encrypt(LastName) },
                    new NewItem() { key = "address_address_1",   value = EncDec.Encrypt(Address1) },
                    new NewItem() { key = "address_address_2",   value = EncDec.Encrypt(Address2) },
                    new NewItem() { key = "address_address_3",   value = EncDec.Encrypt(Address3) },
                    new NewItem() { key = "address_city_town",   value = EncDec.Encrypt(CityTown) },
                    new NewItem() { key = "address_state",       value = EncDec.Encrypt(State) },
                    new NewItem() { key = "address_zip_postalcode", value = EncDec.Encrypt(Zip) },
                    new NewItem() { key = "address_country",     value = EncDec.Encrypt(GetCountries().FirstOrDefault(c=>c.Name.Equals(Country,StringComparison.OrdinalIgnoreCase))?.Iso?.ToLower() ?? "") },
                    new NewItem() { key = "address_company",     value = EncDec.Encrypt(Company) },
                    new NewItem() { key = "address_gender",      value = EncDec.Encrypt(Sex) },
                    new NewItem() { key = "address_birthday",    value = EncDec.Encrypt(Birthday?.ToString("MMM dd, yyyy")) },
                    new NewItem() { key = "address_email_address", value = EncDec.Encrypt(EmailAddress) },
                    new NewItem() { key = "address_phone",       value = EncDec.Encrypt(PhoneCode + ","+Phone + ","+PhoneExt) },
                    new NewItem() { key = "address_mobile_phone",value = EncDec.Encrypt(MobileCode + ","+ MobilePhone) },
                    new NewItem() { key = "address_fax",         value = EncDec.Encrypt(FaxCode + ","+Fax) },
                    new NewItem() { key = "address_username",    value = EncDec.Encrypt(Username) },
                    new NewItem() { key = "address_notes",       value = EncDec.Encrypt(Notes) },
                };
                // Passes the user token, the literal address and the encrypted fields. A null
                // response is handled below through the null-conditional checks.
                var response = await IoC.Get<IVaultCRUD>().AddItem(Constants.UserToken, "address", itemfields);
                if (response?.Status == true)
                {
                    // Copies the returned item and its fields into the local model, so the SQLite
                    // copy holds what the server sent back rather than the form values.
                    var AddedItem = new List<Items>();
                    AddedItem.Add(new Items()
                    {
                        key = response.Data.key,
                        item_name = response.Data.item_name,
                        vault = response.Data.vault,
                        created_at = response.Data.created_at,
                        user_id = response.Data.user_id,
                        fields = response.Data.fields?.Select(field => new Fields
                        {
                            key = field.key,
                            value = field.value,
                            type = field.type
                        }).ToList()
                    });
                    // Insert the items into the database
                    SQLiteDatabaseHelper.InsertItems(AddedItem);
                    HideLoader();
                    // Clearing before navigating back leaves the form empty for its next use.
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("address");
                }
                else
                {
                    // On a 401 the user is sent to login, but the failure message is still shown
                    // and the loader hidden afterwards.
                    if (response?.Message== "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    ShowErrorMessage("Failed", response?.Message ?? "Something went wrong. Please try again later.");
                    HideLoader();
                }
            }
            else
            {
                // A missing title ends the save here without any request, and the loader shown by
                // SaveContact is hidden.
                ShowErrorMessage("Required!", "Title Field is required");
                HideLoader();
            }
        }
        /// <summary>
        /// Same validation and payload as AddContact, but sent as an edit of ItemKey, which must
        /// hold the key of the item being edited.
        /// </summary>
        public async Task EditContact()
        {
            if (Title != null && Title != "")
            {
                var itemfields = new List<NewItem>()
                {
                    new NewItem() { key = "address_title",       value = EncDec.Encrypt(Title) },
                    new NewItem() { key = "address_honorific",   value = EncDec.Encrypt(Honorific) },
                    new NewItem() { key = "address_first_name",  value = EncDec.Encrypt(FirstName) },
                    new NewItem() { key = "address_middle_name", value = EncDec.Encrypt(MiddleName) },
                    new NewItem() { key = "address_last_name",   value = EncDec.Encrypt(LastName) },
                    new NewItem() { key = "address_address_1",   value = EncDec.Encrypt(Address1) },
                    new NewItem() { key = "address_address_2",   value = EncDec.Encrypt(Address2) },
                    new NewItem() { key = "address_address_3",   value = EncDec.Encrypt(Address3) },
                    new NewItem() { key = "address_city_town",   value = EncDec.Encrypt(CityTown) },
                    new NewItem() { key = "address_state",       value = EncDec.Encrypt(State) },
                    new NewItem() { key = "address_zip_postalcode", value = EncDec.Encrypt(Zip) },
                    new NewItem() { key = "address_country",     value = EncDec.Encrypt(GetCountries().FirstOrDefault(c=>c.Name.Equals(Country,StringComparison.OrdinalIgnoreCase))?.Iso.ToLower() ?? "") },
                    new NewItem() { key = "address_company",     value = EncDec.Encrypt(Company) },
                    new NewItem() { key = "address_gender",      value = EncDec.Encrypt(Sex) },
                    new NewItem() { key = "address_birthday",    value = EncDec.Encrypt(Birthday?.ToString("MMM dd, yyyy")) },
                    new NewItem() { key = "address_email_address", value = EncDec.Encrypt(EmailAddress) },
                    new NewItem() { key = "address_phone",       value = EncDec.Encrypt(PhoneCode + ","+Phone + ","+PhoneExt) },
                    new NewItem() { key = "address_mobile_phone",value = EncDec.Encrypt(MobileCode + ","+ MobilePhone) },
                    new NewItem() { key = "address_fax",         value = EncDec.Encrypt(FaxCode + ","+Fax) },
                    new NewItem() { key = "address_username",    value = EncDec.Encrypt(Username) },
                    new NewItem() { key = "address_notes",       value = EncDec.Encrypt(Notes) },
                };
                var response = await IoC.Get<IVaultCRUD>().EditItem(Constants.UserToken, ItemKey, itemfields);
                if (response?.Status == true)
                {
                    // Updates the item row and then its fields in the local store from the
                    // server's response, using the returned item key.
                    SQLiteDatabaseHelper.UpdateItemInDatabase(response.Data);
                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(response.Data.key, response.Data.fields);
                    HideLoader();
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("address");
                }
                else
                {
                    // Same failure handling as AddContact: the login redirect on a 401 is followed
                    // by the error message and hiding the loader.
                    if (response?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    ShowErrorMessage("Failed", response?.Message ?? "Something went wrong. Please try again later.");
                    HideLoader();
                }
            }
            else
            {
                ShowErrorMessage("Required!", "Title Field is required");
                HideLoader();
            }
        }
        /// <summary>
        /// Resets every form property: dialing codes go back to +1, Birthday to today's date and
        /// Country to an empty string. ItemKey, PageHeading, FieldsTableList and the popup flags
        /// are left as they were.
        /// </summary>
        public void ClearFields()
        {
            Title = string.Empty;
            Honorific = string.Empty;
            FirstName = string.Empty;
            MiddleName = string.Empty;
            LastName = string.Empty;
            Address1 = string.Empty;
            Address2 = string.Empty;
            Address3 = string.Empty;
            CityTown = string.Empty;
            State = string.Empty;
            Zip = string.Empty;
            Country = string.Empty;
            Company = string.Empty;
            Sex = string.Empty;
            Birthday = DateTime.Today;
            EmailAddress = string.Empty;
            PhoneCode = "+1";
            // An empty string passes OnlyDigits, so these clears of the number fields always take
            // effect.
            Phone = string.Empty;
            PhoneExt = string.Empty;
            MobilePhone = string.Empty;
            MobileCode = "+1";
            Fax = string.Empty;
            FaxCode = "+1";
            Username = string.Empty;
            Notes = string.Empty;
        }
        public ICommand CloseForm
        {
            get
            {
                // Discards what was entered without saving and returns to the address view.
                return new RelayCommand(() =>
                {
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("address");
                });
            }
        }
    }
}

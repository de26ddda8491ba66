/*
 * Backs a form that creates or edits a driver's license record. Assigning FieldsTableList clears
 * the form, then decrypts each recognised keyed field into the matching bound property. Saving
 * goes to the vault service as an add or an edit, chosen by the home view model's EditOrAdd flag.
 * It encrypts every property under the same keys FillFields reads, then copies the server's reply
 * into the local SQLite store before navigating back. A searchable country popup filters the
 * country list by name or ISO code. The form shows a country by name but stores it as a lowercase
 * ISO code.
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
    public class AddDriverLicenseViewModel : BaseViewModel, IAddDriverLicenseViewModel
    {
        private string _PageHeading;
        public string PageHeading
        {
            get => _PageHeading;
            set { _PageHeading = value; OnPropertyChanged(nameof(PageHeading)); }
        }
        private string _ItemKey;
        public string ItemKey
        {
            get => _ItemKey;
            set
            {
                _ItemKey = value;
                OnPropertyChanged(nameof(ItemKey));
            }
        }
        private List<ItemFieldTable> _FieldsTableList;
        public List<ItemFieldTable> FieldsTableList
        {
            get => _FieldsTableList;
            // FillFields runs before the change notification, so the bound properties are already
            // refilled when the list change is raised. The list must not be null, because
            // FillFields iterates it.
            set { _FieldsTableList = value; FillFields(); OnPropertyChanged(nameof(FieldsTableList)); }
        }
        private string _Title;
        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        private string _Number;
        public string Number
        {
            get => _Number;
            set
            {
                _Number = value;
                OnPropertyChanged(nameof(Number));
            }
        }
        /// <summary>
        /// The dates are nullable, but ClearFields sets them to today, so they are only null until
        /// the first clear or fill.
        /// </summary>
        private DateTime? _ExpirationDate;
        public DateTime? ExpirationDate
        {
            get => _ExpirationDate;
            set
            {
                _ExpirationDate = value;
                OnPropertyChanged(nameof(ExpirationDate));
            }
        }
        private string _LicenseClass;
        public string LicenseClass
        {
            get => _LicenseClass;
            set
            {
                _LicenseClass = value;
                OnPropertyChanged(nameof(LicenseClass));
            }
        }
        private string _Name;
        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        private string _Address;
        public string Address
        {
            get => _Address;
            set
            {
                _Address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        private string _CityTown;
        public string CityTown
        {
            get => _CityTown;
            set
            {
                _CityTown = value;
                OnPropertyChanged(nameof(CityTown));
            }
        }
        private string _State;
        public string State
        {
            get => _State;
            set
            {
                _State = value;
                OnPropertyChanged(nameof(State));
            }
        }
        private string _ZIP;
        public string ZIP
        {
            get => _ZIP;
            set
            {
                _ZIP = value;
                OnPropertyChanged(nameof(ZIP));
            }
        }
        /// <summary>
        /// Holds the country's display name, not its code. FillFields maps an ISO code to a name,
        /// and the save methods map the name back to a code.
        /// </summary>
        private string _Country;
        public string Country
        {
            get => _Country;
            set
            {
                _Country = value;
                OnPropertyChanged(nameof(Country));
            }
        }
        private DateTime? _DateOfBirth;
        public DateTime? DateOfBirth
        {
            get => _DateOfBirth;
            set
            {
                _DateOfBirth = value;
                OnPropertyChanged(nameof(DateOfBirth));
            }
        }
        private string _Sex;
        public string Sex
        {
            get => _Sex;
            set
            {
                _Sex = value;
                OnPropertyChanged(nameof(Sex));
            }
        }
        private string _Height;
        public string Height
        {
            get => _Height;
            set
            {
                _Height = value;
                OnPropertyChanged(nameof(Height));
            }
        }
        private string _Notes;
        public string Notes
        {
            get => _Notes;
            set
            {
                _Notes = value;
                OnPropertyChanged(nameof(Notes));
            }
        }

        private ObservableCollection<CountryCode> _Countries;
        public ObservableCollection<CountryCode> Countries
        {
            get { return _Countries; }
            set
            {
                _Countries = value;
                OnPropertyChanged(nameof(Countries));
            }
        }

        /// <summary>
        /// Set true by both open commands and set false by SelectCountry.
        /// </summary>
        private bool _CountryPopup;

        public bool CountryPopup
        {
            get
            {
                return _CountryPopup;
            }
            set
            {
                _CountryPopup = value;
                OnPropertyChanged(nameof(CountryPopup));
            }
        }

        private string _SearchText;

        public string SearchText
        {
            get => _SearchText;
            set
            {
                // Assigned before UpdateCountriesList runs, because the filter reads SearchText
                // back through the property.
                _SearchText = value;
                UpdateCountriesList();
                OnPropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// Rebuilds Countries from the full country list on every keystroke. A blank or whitespace
        /// search restores the whole list. Otherwise a country is kept when its Name or Iso
        /// contains the text, ignoring case. For example, "us" keeps a country whose Iso is "US"
        /// and also a name such as "Australia".
        /// </summary>
        private void UpdateCountriesList()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
                return;
            }

            // If Name or Iso is null, the null-conditional yields null and the ">= 0" test is
            // false, so that entry is skipped instead of throwing.
            var filteredCountries = CountryCodeList.GetCountries()
                .Where(c => (c.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                             c.Iso?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();

            Countries = new ObservableCollection<CountryCode>(filteredCountries);
        }

        public AddDriverLicenseViewModel(IAddDriverLicenseView view) : base(view)
        {
            #region Default_Values

            // This placeholder matches no country name, so saving before a country is picked
            // stores an empty country code.
            Country = "Select Country";

            #endregion Default_Values

            Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
        }

        #region Bind_Commands

        public ICommand SelectCountry
        {
            // A new command is built on each get. Clearing SearchText runs UpdateCountriesList
            // through the setter, so the full list is back the next time the popup opens.
            get { return new RelayCommand<CountryCode>(country => { Country = country.Name; CountryPopup = false; SearchText = ""; }); }
        }

        /// <summary>
        /// OpenCountries and ClickOpenCountries do the same thing: both only open the popup.
        /// </summary>
        public ICommand OpenCountries
        {
            get { return new RelayCommand(() => { CountryPopup = true; }); }
        }

        public ICommand ClickOpenCountries
        {
            get { return new RelayCommand(() => { CountryPopup = true; }); }
        }

        /// <summary>
        /// ClearFields runs first, so a key missing from the list leaves a blank or today's date
        /// rather than a value from the previously loaded item.
        /// </summary>
        public void FillFields()
        {
            ClearFields();
            // Dates are parsed with Convert.ToDateTime using the current culture and cut to the
            // date part, so a time part is dropped. The country entry turns a stored ISO code into
            // a display name, and becomes null when no code matches.
            var fieldMappings = new Dictionary<string, Action<string>>
            {
                { "drivers-license_title", (string value) => this.Title = value },
                { "drivers-license_number", (string value) => this.Number = value},
                { "drivers-license_expiration_date", (string value) => this.ExpirationDate =  Convert.ToDateTime(value).Date},
                { "drivers-license_license_class", (string value) => this.LicenseClass = value},
                { "drivers-license_name", (string value) => this.Name = value},
                { "drivers-license_address", (string value) => this.Address = value},
                { "drivers-license_city_town", (string value) => this.CityTown = value},
                { "drivers-license_state", (string value) => this.State = value},
                { "drivers-license_zip_postalcode", (string value) => this.ZIP = value},
                { "drivers-license_country", (string value) => this.Country = CountryCodeList.GetCountries().FirstOrDefault(c => c.Iso.Equals(value, StringComparison.OrdinalIgnoreCase))?.Name},
                { "drivers-license_date_of_birth", (string value) => this.DateOfBirth =  Convert.ToDateTime(value).Date},
                { "drivers-license_gender", (string value) => this.Sex = value},
                { "drivers-license_height", (string value) => this.Height = value},
                { "drivers-license_notes", (string value) => this.Notes = value}
            };

            foreach (var field in FieldsTableList)
            {
                // Keys not in the mapping are skipped without being decrypted. If a key repeats in
                // the list, its last occurrence wins.
                if (fieldMappings.ContainsKey(field.FieldKey))
                {
                    var value = EncDec.Decrypt(field.FieldValue);
                    fieldMappings[field.FieldKey]?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Free-product users are sent to the product package screen instead of saving.
        /// </summary>
        public ICommand SaveDriverLicense
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
                    {
                        IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                    }
                    else
                    {
                        // The save method is started without being awaited. Both save methods hide
                        // the loader on every path they take.
                        ShowLoader();
                        // Any value other than "Add" takes the edit path, which relies on ItemKey
                        // having been set.
                        if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add")
                        {
                            AddDriverLicense();
                        }
                        else
                        {
                            EditDriverLicense();
                        }
                    }
                });
            }
        }

        public ICommand CloseForm
        {
            // Clears the form before going back, so reopening it does not show stale values.
            get { return new RelayCommand(() => { ClearFields(); IoC.Get<IHomeViewModel>().TakeBack("drivers-license"); }); }
        }

        #endregion Bind_Commands

        #region Methods
        /// <summary>
        /// Sends a new driver's license item to the vault service and, on success, mirrors it into
        /// SQLite. Title is the only required field: a null or empty title stops the save, but
        /// whitespace passes.
        /// </summary>
        public async Task AddDriverLicense()
        {
            if (Title != null && Title != "")
            {
                // A null date passed to Convert.ToDateTime becomes DateTime.MinValue, so an empty
                // date is saved as that value formatted as "MMM dd, yyyy". The country name is
                // matched back to its Iso, lowercased, and an unmatched name such as the
                // placeholder or an empty string is saved as "".
                var newItem = new List<NewItem>() { new NewItem() { key = "drivers-license_title", value = EncDec.Encrypt(Title) },
                            new NewItem() { key = "drivers-license_number", value = EncDec.Encrypt(Number) },
                            new NewItem() { key = "drivers-license_expiration_date", value = EncDec.Encrypt(Convert.ToDateTime(ExpirationDate).ToString("MMM dd, yyyy")) },
                            new NewItem() { key = "drivers-license_license_class", value = EncDec.Encrypt(LicenseClass) },
                            new NewItem() { key = "drivers-license_name", value = EncDec.Encrypt(Name) },
                            new NewItem() { key = "drivers-license_address", value = EncDec.Encrypt(Address) },
                            new NewItem() { key = "drivers-license_city_town", value = EncDec.Encrypt(CityTown) },
                            new NewItem() { key = "drivers-license_state", value = EncDec.Encrypt(State) },
                            new NewItem() { key = "drivers-license_zip_postalcode", value = EncDec.Encrypt(ZIP) },
                            new NewItem() { key = "drivers-license_country", value = EncDec.Encrypt(CountryCodeList.GetCountries().FirstOrDefault(c => c.Name.Equals(Country, StringComparison.OrdinalIgnoreCase))?.Iso.ToLower()??"") },
                            new NewItem() { key = "drivers-license_date_of_birth", value = EncDec.Encrypt(Convert.ToDateTime(DateOfBirth).ToString("MMM dd, yyyy")) },
                            new NewItem() { key = "drivers-license_gender", value = EncDec.Encrypt(Sex) },
                            new NewItem() { key = "drivers-license_height", value = EncDec.Encrypt(Height) },
                            new NewItem() { key = "drivers-license_notes", value = EncDec.Encrypt(Notes) }};
                // The item is filed under the "drivers-license" vault type using the stored user
                // token.
                var responseRoot = await IoC.Get<IVaultCRUD>().AddItem(Constants.UserToken, "drivers-license", newItem);
                if (responseRoot?.Status == true)
                {
                    // Copies the server's returned item and its fields into the local row shape.
                    // If the reply has no fields, the fields list stays null.
                    var itemstable = new List<Items>();
                    itemstable.Add(new Items()
                    {
                        key = responseRoot.Data.key,
                        item_name = responseRoot.Data.item_name,
                        vault = responseRoot.Data.vault,
                        created_at = responseRoot.Data.created_at,
                        user_id = responseRoot.Data.user_id,
                        fields = responseRoot.Data.fields?
                        .Select(field => new Fields
                        {
                            key = field.key,
                            value = field.value,
                            type = field.type
                        }).ToList()
                    });
                    SQLiteDatabaseHelper.InsertItems(itemstable);
                    HideLoader();
                    ClearFields();
                    // Returns to the driver's license list only after the local insert, so the
                    // list can show the new item.
                    IoC.Get<IHomeViewModel>().TakeBack("drivers-license");
                }
                else
                {
                    // A 401 reply also starts the return to login. The error message is still
                    // shown and the loader hidden afterward.
                    if (responseRoot?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    ShowErrorMessage("Failed", responseRoot?.Message ?? "Something went wrong. Please try again later.");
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
        /// Builds the same encrypted payload as AddDriverLicense, but updates the existing item
        /// named by ItemKey. On success it refreshes the local item row and its field rows in two
        /// separate database calls.
        /// </summary>
        public async Task EditDriverLicense()
        {
            if (Title != null && Title != "")
            {
                var newItem = new List<NewItem>() { new NewItem() { key = "drivers-license_title", value = EncDec.Encrypt(Title) },
                            new NewItem() { key = "drivers-license_number", value = EncDec.Encrypt(Number) },
                            new NewItem() { key = "drivers-license_expiration_date", value = EncDec.Encrypt(Convert.ToDateTime(ExpirationDate).ToString("MMM dd, yyyy")) },
                            new NewItem() { key = "drivers-license_license_class", value = EncDec.Encrypt(LicenseClass) },
                            new NewItem() { key = "drivers-license_name", value = EncDec.Encrypt(Name) },
                            new NewItem() { key = "drivers-license_address", value = EncDec.Encrypt(Address) },
                            new NewItem() { key = "drivers-license_city_town", value = EncDec.Encrypt(CityTown) },
                            new NewItem() { key = "drivers-license_state", value = EncDec.Encrypt(State) },
                            new NewItem() { key = "drivers-license_zip_postalcode", value = EncDec.Encrypt(ZIP) },
                            new NewItem() { key = "drivers-license_country", value = EncDec.Encrypt(CountryCodeList.GetCountries().FirstOrDefault(c => c.Name.Equals(Country, StringComparison.OrdinalIgnoreCase))?.Iso.ToLower()??"") },
                            new NewItem() { key = "drivers-license_date_of_birth", value = EncDec.Encrypt(Convert.ToDateTime(DateOfBirth).ToString("MMM dd, yyyy")) },
                            new NewItem() { key = "drivers-license_gender", value = EncDec.Encrypt(Sex) },
                            new NewItem() { key = "drivers-license_height", value = EncDec.Encrypt(Height) },
                            new NewItem() { key = "drivers-license_notes", value = EncDec.Encrypt(Notes) }};
                var responseRoot = await IoC.Get<IVaultCRUD>().EditItem(Constants.UserToken, ItemKey, newItem);
                if (responseRoot?.Status == true)
                {
                    SQLiteDatabaseHelper.UpdateItemInDatabase(responseRoot.Data);
                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(responseRoot.Data.key, responseRoot.Data.fields);
                    HideLoader();
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("drivers-license");
                }
                else
                {
                    if (responseRoot?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    ShowErrorMessage("Failed", responseRoot?.Message ?? "Something went wrong. Please try again later.");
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
        /// Resets the dates to today rather than null, so a cleared form that is saved as is
        /// records today's date. Country becomes empty rather than the constructor's placeholder.
        /// </summary>
        public void ClearFields()
        {
            Title = string.Empty;
            Number = string.Empty;
            ExpirationDate = DateTime.Today;
            LicenseClass = string.Empty;
            Name = string.Empty;
            Address = string.Empty;
            CityTown = string.Empty;
            State = string.Empty;
            ZIP = string.Empty;
            Country = string.Empty;
            DateOfBirth = DateTime.Today;
            Sex = string.Empty;
            Height = string.Empty;
            Notes = string.Empty;
        }
        #endregion Methods
    }
}

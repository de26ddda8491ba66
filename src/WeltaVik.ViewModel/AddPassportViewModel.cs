/*
 * Backs the add/edit form for a passport item, holding each field as a bindable property plus a
 * searchable country picker. An existing item is loaded by assigning FieldsTableList, which
 * decrypts each stored row into its matching property. Saving goes through SavePassport, which
 * routes to AddPassport or EditPassport by the home view model's EditOrAdd value. Country is a
 * display name in the form but is exchanged with storage as a lowercase ISO code, and dates are
 * exchanged as text in the "MMM dd, yyyy" pattern, so load and save conversions must stay in step.
 * Successful saves copy the server's response into the local SQLite store and return to the
 * passports list.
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
    public class AddPassportViewModel : BaseViewModel, IAddPassportViewModel
    {
        private string _PageHeading;
        public string PageHeading
        {
            get { return _PageHeading; }
            set
            {
                _PageHeading = value;
                OnPropertyChanged(nameof(PageHeading));
            }
        }
        private string _ItemKey;
        public string ItemKey
        {
            get { return _ItemKey; }
            set
            {
                _ItemKey = value;
                OnPropertyChanged(nameof(ItemKey));
            }
        }
        /// <summary>
        /// Assigning a list immediately repopulates every field through FillFields. The backing
        /// field is written first because FillFields reads the list through the property, and the
        /// list must not be null because FillFields enumerates it.
        /// </summary>
        private List<ItemFieldTable> _FieldsTableList;
        public List<ItemFieldTable> FieldsTableList
        {
            get { return _FieldsTableList; }
            set
            {
                _FieldsTableList = value;
                FillFields();
                OnPropertyChanged(nameof(FieldsTableList));
            }
        }
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        private string _Type;
        public string Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                OnPropertyChanged(nameof(Type));
            }
        }
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        private string _Country;
        public string Country
        {
            get { return _Country; }
            set
            {
                _Country = value;
                OnPropertyChanged(nameof(Country));
            }
        }
        private string _Number;
        public string Number
        {
            get { return _Number; }
            set
            {
                _Number = value;
                OnPropertyChanged(nameof(Number));
            }
        }
        private string _Sex;
        public string Sex
        {
            get { return _Sex; }
            set
            {
                _Sex = value;
                OnPropertyChanged(nameof(Sex));
            }
        }
        private string _Nationality;
        public string Nationality
        {
            get { return _Nationality; }
            set
            {
                _Nationality = value;
                OnPropertyChanged(nameof(Nationality));
            }
        }
        private string _IssuingAuthority;
        public string IssuingAuthority
        {
            get { return _IssuingAuthority; }
            set
            {
                _IssuingAuthority = value;
                OnPropertyChanged(nameof(IssuingAuthority));
            }
        }
        /// <summary>
        /// Nullable, but ClearFields resets it to today and FillFields overwrites it only when a
        /// stored date row exists.
        /// </summary>
        private DateTime? _DateOfBirth;
        public DateTime? DateOfBirth
        {
            get { return _DateOfBirth; }
            set
            {
                _DateOfBirth = value;
                OnPropertyChanged(nameof(DateOfBirth));
            }
        }
        private DateTime? _IssuedDate;
        public DateTime? IssuedDate
        {
            get { return _IssuedDate; }
            set
            {
                _IssuedDate = value;
                OnPropertyChanged(nameof(IssuedDate));
            }
        }
        private DateTime? _ExpirationDate;
        public DateTime? ExpirationDate
        {
            get { return _ExpirationDate; }
            set
            {
                _ExpirationDate = value;
                OnPropertyChanged(nameof(ExpirationDate));
            }
        }
        private string _Notes;
        public string Notes
        {
            get { return _Notes; }
            set
            {
                _Notes = value;
                OnPropertyChanged(nameof(Notes));
            }
        }
        /// <summary>
        /// The entries the picker shows. Each search replaces the whole collection rather than
        /// editing it in place, so the property change tells bindings to refresh.
        /// </summary>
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
        /// Whether the country picker is open. The two open commands set it, and SelectCountry
        /// clears it.
        /// </summary>
        private bool _CountryPopup;
        public bool CountryPopup
        {
            get { return _CountryPopup; }
            set
            {
                _CountryPopup = value;
                OnPropertyChanged(nameof(CountryPopup));
            }
        }
        /// <summary>
        /// Every assignment refilters Countries before notifying. This includes the reset to empty
        /// in SelectCountry, which restores the full list.
        /// </summary>
        private string _SearchText;
        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                _SearchText = value;
                UpdateCountriesList();
                OnPropertyChanged(nameof(SearchText));
            }
        }
        /// <summary>
        /// Null, empty or whitespace text shows every country. Otherwise an entry stays if its name
        /// or ISO code contains the text anywhere, ignoring case; typing "an", for example, keeps
        /// each entry whose name or code has those two letters together. For a missing name or
        /// code, the null-conditional IndexOf gives null, and null &gt;= 0 is false, so such
        /// entries can match only through the other field.
        /// </summary>
        private void UpdateCountriesList()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
                return;
            }

            var Countriess = CountryCodeList.GetCountries()
                                                .Where(c => c.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                            c.Iso?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
                                                .ToList();
            Countries = new ObservableCollection<CountryCode>(Countriess);
        }

        /// <summary>
        /// Stores the display name, not the code; the code is looked up again from the name at save
        /// time.
        /// </summary>
        public ICommand SelectCountry => new RelayCommand<CountryCode>(country =>
        {
            Country = country.Name;
            CountryPopup = false;
            SearchText = "";
        });
        public ICommand OpenCountries => new RelayCommand(() =>
        {
            CountryPopup = true;
        });
        /// <summary>
        /// Does the same as OpenCountries; both only open the picker.
        /// </summary>
        public ICommand ClickOpenCountries => new RelayCommand(() =>
        {
            CountryPopup = true;
        });

        /// <summary>
        /// Country starts as placeholder text, and Countries starts unfiltered because SearchText
        /// is still null. If the placeholder is still there at save time, no country name matches
        /// it and an empty code is sent.
        /// </summary>
        public AddPassportViewModel(IAddPassportView view) : base(view)
        {
            Country = "Select Country";
            Countries = new ObservableCollection<CountryCode>(CountryCodeList.GetCountries());
        }

        /// <summary>
        /// ClearFields runs first, so any key missing from the stored rows keeps its cleared
        /// default, which for the three dates is today rather than null.
        /// </summary>
        public void FillFields()
        {
            ClearFields();
            // A country row holds an ISO code and is turned back into a name by a case-insensitive
            // match; an unknown code leaves Country null. Date rows are parsed by
            // Convert.ToDateTime under the current culture and cut to midnight, so they must be
            // text that culture can read, such as the pattern the save methods write.
            Dictionary<string, Action<string>> fieldActions = new Dictionary<string, Action<string>> {
                { "passports_title", value => Title = value },
                { "passports_type", value => Type = value },
                { "passports_name", value => Name = value },
                { "passports_country", value => Country = CountryCodeList.GetCountries().FirstOrDefault(c => c.Iso.Equals(value, StringComparison.OrdinalIgnoreCase))?.Name},
                { "passports_number", value => Number = value },
                { "passports_gender", value => Sex = value },
                { "passports_nationality", value => Nationality = value },
                { "passports_issuing_authority", value => IssuingAuthority = value },
                { "passports_date_of_birth", value => DateOfBirth = Convert.ToDateTime(value).Date },
                { "passports_issued_date", value => IssuedDate = Convert.ToDateTime(value).Date },
                { "passports_expiration_date", value => ExpirationDate = Convert.ToDateTime(value).Date },
                { "passports_notes", value => Notes = value }
            };
            // Only keys in the map are decrypted and applied; other rows are skipped. A repeated
            // key leaves the later row's value.
            foreach (var fieldTable in FieldsTableList)
            {
                if (fieldActions.ContainsKey(fieldTable.FieldKey))
                {
                    var decryptedValue = EncDec.Decrypt(fieldTable.FieldValue);
                    fieldActions[fieldTable.FieldKey]?.Invoke(decryptedValue);
                }
            }
        }

        /// <summary>
        /// When the stored product identifier equals the literal below, nothing is saved and the
        /// ProductPackage child is shown instead. Otherwise the loader is shown here, and each save
        /// path must hide it on every outcome. Any EditOrAdd value other than "Add" counts as an
        /// edit.
        /// </summary>
        public ICommand SavePassport => new RelayCommand(() =>
        {
            if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
            {
                IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
            }
            else
            {
                ShowLoader();
                if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add") AddPassport();
                else EditPassport();
            }
        });

        /// <summary>
        /// Only a null or empty Title blocks the save. Every other field is sent as it stands,
        /// including empty strings.
        /// </summary>
        public async Task AddPassport()
        {
            if (Title != null && Title != "")
            {
                // Country is turned from the selected name back into its lowercase ISO code, or
                // into an empty string when no name matches, as with the placeholder or a cleared
                // form. Each date goes through Convert.ToDateTime, which turns a null value into
                // DateTime.MinValue. It is written as abbreviated month, two-digit day and
                // four-digit year, the text FillFields later parses.
                var newItemsList = new List<NewItem>
                    {
                        new NewItem { key = "passports_title", value = EncDec.Encrypt(Title)},

                        new NewItem { key = "passports_type", value = EncDec.Encrypt(Type)},

                        new NewItem { key = "passports_name", value = EncDec.Encrypt(Name)},

                        new NewItem { key = "passports_country", value = EncDec.Encrypt(CountryCodeList.GetCountries().FirstOrDefault(c => c.Name.Equals(Country, StringComparison.OrdinalIgnoreCase))?.Iso.ToLower() ?? "")},

                        new NewItem { key = "passports_number", value = EncDec.Encrypt(Number)},

                        new NewItem { key = "passports_gender", value = EncDec.Encrypt(Sex)},

                        new NewItem { key = "passports_nationality", value = EncDec.Encrypt(Nationality)},

                        new NewItem { key = "passports_issuing_authority", value = EncDec.Encrypt(IssuingAuthority)},

                        new NewItem { key = "passports_date_of_birth", value = EncDec.Encrypt(Convert.ToDateTime(DateOfBirth).ToString("MMM dd, yyyy"))},

                        new NewItem { key = "passports_issued_date", value = EncDec.Encrypt(Convert.ToDateTime(IssuedDate).ToString("MMM dd, yyyy"))},

                        new NewItem { key = "passports_expiration_date", value = EncDec.Encrypt(Convert.ToDateTime(ExpirationDate).ToString("MMM dd, yyyy"))},

                        new NewItem { key = "passports_notes", value = EncDec.Encrypt(Notes)}
                    };
                // The same "passports" string goes to the service here and to TakeBack on success.
                var ResponseModel = await IoC.Get<IVaultCRUD>().AddItem(Constants.UserToken, "passports", newItemsList);
                if (ResponseModel?.Status == true)
                {
                    // The local record is built from the server's returned Data, so stored values
                    // are the service's copy rather than the form's. A null fields list in the
                    // response stays null.
                    var itemList = new List<Items>();
                    itemList.Add(new Items
                    {
                        key = ResponseModel.Data.key,
                        item_name = ResponseModel.Data.item_name,
                        vault = ResponseModel.Data.vault,
                        created_at = ResponseModel.Data.created_at,
                        user_id = ResponseModel.Data.user_id,
                        fields = ResponseModel.Data.fields?.Select(field => new Fields
                        {
                            key = field.key,
                            value = field.value,
                            type = field.type,
                        }).ToList(),
                    });
                    SQLiteDatabaseHelper.InsertItems(itemList);
                    HideLoader();
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("passports");
                }
                else
                {
                    // The 401 check is an exact string match. After the login redirect, the error
                    // message is still shown and the loader hidden.
                    if (ResponseModel?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    ShowErrorMessage("Failed", ResponseModel?.Message ?? "Something went wrong. Please try again later.");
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
        /// Builds the same keys and conversions as AddPassport; the only difference is that the
        /// existing item is addressed by ItemKey, which this class never assigns itself.
        /// </summary>
        public async Task EditPassport()
        {
            if (Title != null && Title != "")
            {
                var newItemsList = new List<NewItem>
                    {
                        new NewItem { key = "passports_title", value = EncDec.Encrypt(Title)},

                        new NewItem { key = "passports_type", value = EncDec.Encrypt(Type)},

                        new NewItem { key = "passports_name", value = EncDec.Encrypt(Name)},

                        new NewItem { key = "passports_country", value = EncDec.Encrypt(CountryCodeList.GetCountries().FirstOrDefault(c => c.Name.Equals(Country, StringComparison.OrdinalIgnoreCase))?.Iso.ToLower() ?? "")},

                        new NewItem { key = "passports_number", value = EncDec.Encrypt(Number)},

                        new NewItem { key = "passports_gender", value = EncDec.Encrypt(Sex)},

                        new NewItem { key = "passports_nationality", value = EncDec.Encrypt(Nationality)},

                        new NewItem { key = "passports_issuing_authority", value = EncDec.Encrypt(IssuingAuthority)},

                        new NewItem { key = "passports_date_of_birth", value = EncDec.Encrypt(Convert.ToDateTime(DateOfBirth).ToString("MMM dd, yyyy"))},

                        new NewItem { key = "passports_issued_date", value = EncDec.Encrypt(Convert.ToDateTime(IssuedDate).ToString("MMM dd, yyyy"))},

                        new NewItem { key = "passports_expiration_date", value = EncDec.Encrypt(Convert.ToDateTime(ExpirationDate).ToString("MMM dd, yyyy"))},

                        new NewItem { key = "passports_notes", value = EncDec.Encrypt(Notes)}
                    };
                var ResponseModel = await IoC.Get<IVaultCRUD>().EditItem(Constants.UserToken, ItemKey, newItemsList);
                if (ResponseModel?.Status == true)
                {
                    // The item row is updated before its fields, and the fields are matched by the
                    // key the server returned.
                    SQLiteDatabaseHelper.UpdateItemInDatabase(ResponseModel.Data);
                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(ResponseModel.Data.key, ResponseModel.Data.fields);
                    HideLoader();
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("passports");
                }
                else
                {
                    if (ResponseModel?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    ShowErrorMessage("Failed", ResponseModel?.Message ?? "Something went wrong. Please try again later.");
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
        /// Country becomes empty here, not the constructor's placeholder, and all three dates
        /// become today. A form cleared and then saved therefore sends an empty country code and
        /// today's date for each date field.
        /// </summary>
        public void ClearFields()
        {
            Title = string.Empty;
            Type = string.Empty;
            Name = string.Empty;
            Country = string.Empty;
            Number = string.Empty;
            Sex = string.Empty;
            Nationality = string.Empty;
            IssuingAuthority = string.Empty;
            DateOfBirth = DateTime.Today;
            IssuedDate = DateTime.Today;
            ExpirationDate = DateTime.Today;
            Notes = string.Empty;
        }

        /// <summary>
        /// Discards the form without any server call and returns to the passports list.
        /// </summary>
        public ICommand CloseForm => new RelayCommand(() =>
        {
            ClearFields();
            IoC.Get<IHomeViewModel>().TakeBack("passports");
        });
    }
}

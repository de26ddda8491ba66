/*
 * Backs the form for adding or editing a WiFi entry: each entry field is a string property that
 * raises a change notification, and a stored item's fields arrive through FieldsTableList, which
 * decrypts every known field key into those properties. SaveWifi chooses AddWifi or EditWifi from
 * the home view model's EditOrAdd value. Both encrypt every property under the same keys
 * FillFields reads, send them through IVaultCRUD, write the server's reply to the local SQLite
 * cache, then clear the form and return to the wifi-password list. ItemKey must be set before an
 * edit save, because EditWifi sends it as the item's identity.
 */
namespace WeltaVik.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using WeltaVik.Common.Helpers;
    using WeltaVik.Common.Interfaces.IDataFetcher;
    using WeltaVik.Common.Interfaces.IViewModels;
    using WeltaVik.Common.Interfaces.IViews;
    using WeltaVik.Common.Models;

    /// <summary>
    /// Add WiFi View Model.
    /// Inherits BaseViewModel class.
    /// </summary>
    public class AddWiFiViewModel : BaseViewModel, IAddWiFiViewModel
    {
        /// <summary>
        /// Heading text for the page; AllEntriesViewModel sets it to "Edit WiFi" when it opens an
        /// existing item.
        /// </summary>
        private string _PageHeading;
        /// <summary>
        /// Server key of the item being edited; EditWifi sends it to EditItem, and AddWifi does not
        /// use it.
        /// </summary>
        private string _ItemKey;
        /// <summary>
        /// Stored field rows of the item being edited, with values still encrypted; FillFields
        /// decrypts them into the string properties below.
        /// </summary>
        private List<ItemFieldTable> _FieldsTableList;
        private string _Title;
        /// <summary>
        /// Plain-text form values, one per field key; AddWifi and EditWifi encrypt each one just
        /// before sending.
        /// </summary>
        private string _SSID;
        private string _Password;
        private string _ConnectionType;
        private string _ConnectionMode;
        private string _Authentication;
        private string _Encryption;
        private string _Use802;
        private string _FIPSMode;
        private string _KeyType;
        private string _Protected;
        private string _KeyIndex;
        private string _Notes;

        /// <summary>
        /// Initializes a new instance of the AddWiFiViewModel class.
        /// </summary>
        /// <param name="view">The view this class is associated with.</param>
        public AddWiFiViewModel(IAddWiFiView view)
            : base(view)
        {
        }

        /// <summary>
        /// Gets and sets name of the PageHeading property.
        /// </summary>
        public string PageHeading
        {
            get
            {
                return this._PageHeading;
            }

            // Every setter in this class stores the value and then raises OnPropertyChanged with
            // the property's own name, so bound controls refresh; the string must match the
            // property name exactly or bindings miss the update.
            set
            {
                this._PageHeading = value;
                this.OnPropertyChanged("PageHeading");
            }
        }

        /// <summary>
        /// Gets and sets name of the ItemKey property.
        /// </summary>
        public string ItemKey
        {
            get
            {
                return this._ItemKey;
            }

            set
            {
                this._ItemKey = value;
                this.OnPropertyChanged("ItemKey");
            }
        }

        /// <summary>
        /// Gets and sets the FieldsTableList property.
        /// </summary>
        public List<ItemFieldTable> FieldsTableList
        {
            get
            {
                return this._FieldsTableList;
            }

            // Assigning a list runs FillFields, so loading an item for edit takes a single
            // assignment. The backing field is stored first because FillFields reads the list
            // through this property, and the list notification comes last, after every form
            // property already holds its decrypted value. The list must not be null, because
            // FillFields iterates it directly.
            set
            {
                this._FieldsTableList = value;
                FillFields();

                this.OnPropertyChanged("FieldsTableList");
            }
        }

        /// <summary>
        /// Gets and sets name of the Title property.
        /// </summary>
        public string Title
        {
            get
            {
                return this._Title;
            }

            set
            {
                this._Title = value;
                this.OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets and sets name of the SSID property.
        /// </summary>
        public string SSID
        {
            get
            {
                return this._SSID;
            }

            set
            {
                this._SSID = value;
                this.OnPropertyChanged("SSID");
            }
        }

        /// <summary>
        /// Gets and sets name of the Password property.
        /// </summary>
        public string Password
        {
            get
            {
                return this._Password;
            }

            set
            {
                this._Password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Gets and sets name of the ConnectionType property.
        /// </summary>
        public string ConnectionType
        {
            get
            {
                return this._ConnectionType;
            }

            set
            {
                this._ConnectionType = value;
                this.OnPropertyChanged("ConnectionType");
            }
        }

        /// <summary>
        /// Gets and sets name of the ConnectionMode property.
        /// </summary>
        public string ConnectionMode
        {
            get
            {
                return this._ConnectionMode;
            }

            set
            {
                this._ConnectionMode = value;
                this.OnPropertyChanged("ConnectionMode");
            }
        }

        /// <summary>
        /// Gets and sets name of the Authentication property.
        /// </summary>
        public string Authentication
        {
            get
            {
                return this._Authentication;
            }

            set
            {
                this._Authentication = value;
                this.OnPropertyChanged("Authentication");
            }
        }

        /// <summary>
        /// Gets and sets name of the Encryption property.
        /// </summary>
        public string Encryption
        {
            get
            {
                return this._Encryption;
            }

            set
            {
                this._Encryption = value;
                this.OnPropertyChanged("Encryption");
            }
        }

        /// <summary>
        /// Gets and sets name of the Use802 property.
        /// </summary>
        public string Use802
        {
            get
            {
                return this._Use802;
            }

            set
            {
                this._Use802 = value;
                this.OnPropertyChanged("Use802");
            }
        }

        /// <summary>
        /// Gets and sets name of the FIPSMode property.
        /// </summary>
        public string FIPSMode
        {
            get
            {
                return this._FIPSMode;
            }

            set
            {
                this._FIPSMode = value;
                this.OnPropertyChanged("FIPSMode");
            }
        }

        /// <summary>
        /// Gets and sets name of the KeyType property.
        /// </summary>
        public string KeyType
        {
            get
            {
                return this._KeyType;
            }

            set
            {
                this._KeyType = value;
                this.OnPropertyChanged("KeyType");
            }
        }

        /// <summary>
        /// Gets and sets name of the Protected property.
        /// </summary>
        public string Protected
        {
            get
            {
                return this._Protected;
            }

            set
            {
                this._Protected = value;
                this.OnPropertyChanged("Protected");
            }
        }

        /// <summary>
        /// Gets and sets name of the KeyIndex property.
        /// </summary>
        public string KeyIndex
        {
            get
            {
                return this._KeyIndex;
            }

            set
            {
                this._KeyIndex = value;
                this.OnPropertyChanged("KeyIndex");
            }
        }

        /// <summary>
        /// Gets and sets name of the Notes property.
        /// </summary>
        public string Notes
        {
            get
            {
                return this._Notes;
            }

            set
            {
                this._Notes = value;
                this.OnPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// This function filled the fields.
        /// </summary>
        public void FillFields()
        {
            // Clearing first means a field key missing from the list leaves its property empty
            // instead of keeping the value from the previously opened item.
            ClearFields();

            // Maps each stored field key to the property it fills; the keys are the same strings
            // AddWifi and EditWifi write, so a saved entry loads back into the same properties.
            var fieldActions = new Dictionary<string, Action<string>>
        {
            { "wifi-password_title", value => Title = value },
            { "wifi-password_ssid", value => SSID = value },
            { "wifi-password_password", value => Password = value },
            { "wifi-password_connection_type", value => ConnectionType = value },
            { "wifi-password_connection_mode", value => ConnectionMode = value },
            { "wifi-password_authentication", value => Authentication = value },
            { "wifi-password_encryption", value => Encryption = value },
            { "wifi-password_use_802_1X", value => Use802 = value },
            { "wifi-password_fips_mode", value => FIPSMode = value },
            { "wifi-password_key_type", value => KeyType = value },
            { "wifi-password_protected", value => Protected = value },
            { "wifi-password_key_index", value => KeyIndex = value },
            { "wifi-password_notes", value => Notes = value }
        };

            // Rows whose keys are not in the map are skipped. If a key appears twice, the later
            // row wins, because each assignment simply overwrites the property.
            foreach (var field in this.FieldsTableList)
            {
                if (fieldActions.ContainsKey(field.FieldKey))
                {
                    // Only rows with known keys are decrypted, so values of unrelated rows never
                    // reach EncDec.Decrypt.
                    var decryptedValue = EncDec.Decrypt(field.FieldValue);
                    fieldActions[field.FieldKey]?.Invoke(decryptedValue);
                }
            }
        }

        /// <summary>
        /// This property in charge of saving a wifi.
        /// </summary>
        public ICommand SaveWifi
        {
            get
            {
                // A new RelayCommand is built on every read of this property; its action holds the
                // whole save decision.
                return new RelayCommand(() =>
                {
                    // When the stored product identifier is the free tier, nothing is saved and
                    // the home view switches to the ProductPackage page instead.
                    if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
                    {
                        IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                    }
                    else
                    {
                        // The loader is shown here and hidden by AddWifi or EditWifi on each of
                        // their paths, including the missing-title case.
                        ShowLoader();

                        // Only the exact string "Add" chooses AddWifi; any other value, including
                        // null, goes to EditWifi. The returned task is not awaited, so the command
                        // returns while the request is still running.
                        if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add")
                        {
                            AddWifi();
                        }
                        else
                        {
                            EditWifi();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// This function is the implementation of add wifi.
        /// </summary>
        public async Task AddWifi()
        {
            // The title is the only required field: null or empty fails, but a title of only
            // spaces passes. The other properties may be empty and are encrypted as they are.
            if (Title != null && Title != "")
            {
                // Every property is sent, empty ones included, each encrypted and paired with the
                // key FillFields expects.
                List<NewItem> newItems = new List<NewItem>
                {
                    new NewItem { key = "wifi-password_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "wifi-password_ssid", value = EncDec.Encrypt(SSID) },
                    new NewItem { key = "wifi-password_password", value = EncDec.Encrypt(Password) },
                    new NewItem { key = "wifi-password_connection_type", value = EncDec.Encrypt(ConnectionType) },
                    new NewItem { key = "wifi-password_connection_mode", value = EncDec.Encrypt(ConnectionMode) },
                    new NewItem { key = "wifi-password_authentication", value = EncDec.Encrypt(Authentication) },
                    new NewItem { key = "wifi-password_encryption", value = EncDec.Encrypt(Encryption) },
                    new NewItem { key = "wifi-password_use_802_1X", value = EncDec.Encrypt(Use802) },
                    new NewItem { key = "wifi-password_fips_mode", value = EncDec.Encrypt(FIPSMode) },
                    new NewItem { key = "wifi-password_key_type", value = EncDec.Encrypt(KeyType) },
                    new NewItem { key = "wifi-password_protected", value = EncDec.Encrypt(Protected) },
                    new NewItem { key = "wifi-password_key_index", value = EncDec.Encrypt(KeyIndex) },
                    new NewItem { key = "wifi-password_notes", value = EncDec.Encrypt(Notes) }
                };

                // Sends the item under the wifi-password vault with the current user token; the
                // reply carries the created item as the server stored it.
                ResponseRoot<Items> response = await IoC.Get<IVaultCRUD>().
                       AddItem(Constants.UserToken, "wifi-password", newItems);

                // A null response and a false Status both take the failure branch.
                if (response?.Status == true)
                {
                    // The server's copy is cached, not the local form values, so the cache holds
                    // the server's key, creation time and field values. A null field list in the
                    // reply stays null instead of becoming an empty list.
                    List<Items> items = new List<Items>
                    {
                        new Items
                        {
                            key = response.Data.key,
                            item_name = response.Data.item_name,
                            vault = response.Data.vault,
                            created_at = response.Data.created_at,
                            user_id = response.Data.user_id,
                            fields = response.Data.fields?
                                .Select(field => new Fields
                                {
                                    key = field.key,
                                    value = field.value,
                                    type = field.type,
                                })
                                .ToList()
                        }
                    };

                    SQLiteDatabaseHelper.InsertItems(items);

                    HideLoader();

                    // Clearing after success leaves an empty form for the next time the page
                    // opens.
                    ClearFields();

                    // Returns the home view to the WiFi list.
                    IoC.Get<IHomeViewModel>().TakeBack("wifi-password");
                }
                else
                {
                    // A rejected token is recognised only by this exact message text;
                    // GetToLogin401Error runs first and the failure message is still shown
                    // afterwards.
                    if (response?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }

                    // Falls back to a generic message when the response itself is null.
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
        /// This function is the implementation of edit Wifi.
        /// </summary>
        public async Task EditWifi()
        {
            // Same title rule as AddWifi: null or empty stops the save, and the loader is hidden
            // on both branches.
            if (Title != null && Title != "")
            {
                // Every field is resent, not only the ones that changed.
                List<NewItem> newItems = new List<NewItem>
                {
                    new NewItem { key = "wifi-password_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "wifi-password_ssid", value = EncDec.Encrypt(SSID) },
                    new NewItem { key = "wifi-password_password", value = EncDec.Encrypt(Password) },
                    new NewItem { key = "wifi-password_connection_type", value = EncDec.Encrypt(ConnectionType) },
                    new NewItem { key = "wifi-password_connection_mode", value = EncDec.Encrypt(ConnectionMode) },
                    new NewItem { key = "wifi-password_authentication", value = EncDec.Encrypt(Authentication) },
                    new NewItem { key = "wifi-password_encryption", value = EncDec.Encrypt(Encryption) },
                    new NewItem { key = "wifi-password_use_802_1X", value = EncDec.Encrypt(Use802) },
                    new NewItem { key = "wifi-password_fips_mode", value = EncDec.Encrypt(FIPSMode) },
                    new NewItem { key = "wifi-password_key_type", value = EncDec.Encrypt(KeyType) },
                    new NewItem { key = "wifi-password_protected", value = EncDec.Encrypt(Protected) },
                    new NewItem { key = "wifi-password_key_index", value = EncDec.Encrypt(KeyIndex) },
                    new NewItem { key = "wifi-password_notes", value = EncDec.Encrypt(Notes) }
                };

                // ItemKey picks the item to edit; it is set when the edit page is opened, so
                // whichever key it holds at this moment is the item that gets updated.
                ResponseRoot<Items> response = await IoC.Get<IVaultCRUD>().
                   EditItem(Constants.UserToken, ItemKey, newItems);

                if (response?.Status == true)
                {
                    // The item row is updated first and then its fields, filed under the key the
                    // server returned; both come from the server's reply, not from the form.
                    SQLiteDatabaseHelper.UpdateItemInDatabase(response.Data);

                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(response.Data.key, response.Data.fields);

                    HideLoader();

                    ClearFields();

                    IoC.Get<IHomeViewModel>().TakeBack("wifi-password");
                }
                else
                {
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
        /// This function clear fields.
        /// </summary>
        public void ClearFields()
        {
            Title = string.Empty;
            SSID = string.Empty;
            Password = string.Empty;
            ConnectionType = string.Empty;
            ConnectionMode = string.Empty;
            Authentication = string.Empty;
            Encryption = string.Empty;
            Use802 = string.Empty;
            FIPSMode = string.Empty;
            KeyType = string.Empty;
            Protected = string.Empty;
            KeyIndex = string.Empty;
            Notes = string.Empty;
        }

        /// <summary>
        /// This property in charge of redirecting to all entries items.
        /// </summary>
        public ICommand CloseForm
        {
            get
            {
                // Discards unsaved input: the form is cleared and the view goes back to the WiFi
                // list without contacting the server.
                return new RelayCommand(() =>
                {
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("wifi-password");
                });
            }
        }
    }
}

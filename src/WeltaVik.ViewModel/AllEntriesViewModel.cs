/*
 * Shows the vault items held in the local SQLite cache and handles opening, deleting and
 * refreshing them. FillVaultList rebuilds ItemTableList from the cache through the virtual
 * IsInList filter, which keeps every item here and lets derived lists narrow it, and sets
 * IsListEmpty from the result. Editing matches the item's vault string, loads its stored fields,
 * heading and key into the matching form view model, then switches the home view to that form.
 * Deleting asks for confirmation, deletes on the server and, on success, removes the item from the
 * cache and rebuilds the list; refreshing replaces the whole cache with the server's current data.
 */
namespace WeltaVik.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using WeltaVik.Common.Helpers;
    using WeltaVik.Common.Interfaces.IDataFetcher;
    using WeltaVik.Common.Interfaces.IViewModels;
    using WeltaVik.Common.Interfaces.IViews;
    using WeltaVik.Common.Models;

    /// <summary>
    /// All Entries View Model.
    /// Inherits BaseViewModel class.
    /// </summary>
    public class AllEntriesViewModel : BaseViewModel, IAllEntriesViewModel
    {
        /// <summary>
        /// Drives both IsListEmpty and the derived IsListNotEmpty; FillVaultList sets it after each
        /// rebuild.
        /// </summary>
        private bool _IsListEmpty;
        /// <summary>
        /// Items currently shown; each FillVaultList call replaces it with a new collection, and
        /// only DeleteItem edits it in place with a single Remove.
        /// </summary>
        private ObservableCollection<ItemTable> _ItemTableList;

        /// <summary>
        /// Vaults.
        /// </summary>
        private class Vaults
        {
            /// <summary>
            /// Password id.
            /// </summary>
            public const string Password = "passwords";

            /// <summary>
            /// BankAccount id.
            /// </summary>
            public const string BankAccount = "bank-accounts";

            /// <summary>
            /// Notes id.
            /// </summary>
            public const string Notes = "notes";

            /// <summary>
            /// Contact id.
            /// </summary>
            public const string Contact = "address";

            /// <summary>
            /// Payment card id.
            /// </summary>
            public const string PaymentCard = "payment-cards";

            /// <summary>
            /// WiFi id.
            /// </summary>
            public const string WiFi = "wifi-password";

            /// <summary>
            /// Driver License id.
            /// </summary>
            public const string DriverLicense = "drivers-license";

            /// <summary>
            /// Passport id.
            /// </summary>
            public const string Passport = "passports";
        }

        /// <summary>
        /// Initializes a new instance of the AllEntriesViewModel class.
        /// </summary>
        /// <param name="view">The view this class is associated with.</param>
        public AllEntriesViewModel(IAllEntriesView view)
            : base(view)
        {
            // FillVaultList contains no await, so this call runs to completion before the
            // constructor returns; the discard only drops the finished task.
            _ = FillVaultList();
        }

        /// <summary>
        /// Gets and sets name of the IsListEmpty property.
        /// </summary>
        public bool IsListEmpty
        {
            get
            {
                return this._IsListEmpty;
            }

            // Also raises IsListNotEmpty, because that property is computed from this one and has
            // no setter of its own to send a notification.
            set
            {
                this._IsListEmpty = value;
                this.OnPropertyChanged("IsListEmpty");
                this.OnPropertyChanged("IsListNotEmpty");
            }
        }

        /// <summary>
        /// Gets and sets name of the ItemTableList property.
        /// </summary>
        public ObservableCollection<ItemTable> ItemTableList
        {
            get
            {
                return this._ItemTableList;
            }

            set
            {
                this._ItemTableList = value;
                this.OnPropertyChanged("ItemTableList");
            }
        }

        /// <summary>
        /// Gets the IsListNotEmpty property.
        /// </summary>
        public bool IsListNotEmpty
        {
            get { return !IsListEmpty; }

        }

        /// <summary>
        /// This function fills/renders out the vault items.
        /// </summary>
        public async Task FillVaultList()
        {
            // Any exception is caught and dropped; if the cache read throws, ItemTableList and
            // IsListEmpty keep their previous values.
            try
            {
                // Reads the whole cache and keeps the items for which IsInList returns true, in
                // the order GetAllDecendingItems returns them.
                ItemTableList = new ObservableCollection<ItemTable>(SQLiteDatabaseHelper.GetAllDecendingItems().Where(IsInList));

                // Example: a cache of three items with a filter that keeps none gives a count of
                // 0, so IsListEmpty becomes true and IsListNotEmpty false.
                if (ItemTableList.Count == 0)
                {
                    IsListEmpty = true;
                }
                else
                {
                    IsListEmpty = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Whether the list shows this item; All Entries shows every item, and the lists built on
        /// this one choose theirs.
        /// </summary>
        protected virtual bool IsInList(ItemTable item)
        {
            // The base case keeps every item; an override that returns false for an item leaves it
            // out of the list and out of the count that sets IsListEmpty.
            return true;
        }

        /// <summary>
        /// This property in charge of redirecting you to different item pages.
        /// </summary>
        public ICommand ShowItems
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // PreviousPage is recorded as Items before the home view switches to the
                    // AddItems page.
                    IoC.Get<IHomeViewModel>().PreviousPage = "Items";
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddItems");
                });
            }
        }

        /// <summary>
        /// This function in charge of redirecting you to different edit pages.
        /// </summary>
        /// <param name="vault">The vault objest.</param>
        public void CallVaultEditForm(ItemTable vault)
        {
            // Matches against the Vaults constants; a vault string with no matching case does
            // nothing, so the view stays where it is.
            switch (vault.Vault)
            {
                case Vaults.Password:
                    // Each case follows the same order: fields first, then heading, then key, then
                    // navigation, so the form is filled before it is shown.
                    IoC.Get<IAddPasswordViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddPasswordViewModel>().PageHeading = "Edit Password";
                    IoC.Get<IAddPasswordViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddPassword");
                    break;
                case Vaults.BankAccount:
                    IoC.Get<IAddBankAccountViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddBankAccountViewModel>().PageHeading = "Edit Bank Account";
                    IoC.Get<IAddBankAccountViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddBankAccount");
                    break;
                case Vaults.Notes:
                    IoC.Get<IAddNotesViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddNotesViewModel>().PageHeading = "Edit Notes";
                    IoC.Get<IAddNotesViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddNotes");
                    break;
                case Vaults.Contact:
                    IoC.Get<IAddContactViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddContactViewModel>().PageHeading = "Edit Contact";
                    IoC.Get<IAddContactViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddContact");
                    break;
                case Vaults.PaymentCard:
                    IoC.Get<IAddPaymentCardViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddPaymentCardViewModel>().PageHeading = "Edit Payment Card";
                    IoC.Get<IAddPaymentCardViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddPaymentCard");
                    break;
                case Vaults.WiFi:
                    // Assigning FieldsTableList on the WiFi view model at once clears its form and
                    // decrypts the stored fields into it, so the WiFi page opens already filled.
                    IoC.Get<IAddWiFiViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddWiFiViewModel>().PageHeading = "Edit WiFi";
                    // This is the key EditWifi later sends to the server, so it must belong to the
                    // item whose fields were just loaded.
                    IoC.Get<IAddWiFiViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddWiFi");
                    break;
                case Vaults.DriverLicense:
                    IoC.Get<IAddDriverLicenseViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddDriverLicenseViewModel>().PageHeading = "Edit Driver's License";
                    IoC.Get<IAddDriverLicenseViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddDriverLicense");
                    break;
                case Vaults.Passport:
                    IoC.Get<IAddPassportViewModel>().FieldsTableList = SQLiteDatabaseHelper.GetItemFields(vault.ItemKey);
                    IoC.Get<IAddPassportViewModel>().PageHeading = "Edit Passport";
                    IoC.Get<IAddPassportViewModel>().ItemKey = vault.ItemKey;
                    IoC.Get<IHomeViewModel>().ChangeChild.Execute("AddPassport");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This property is in charge of the item deletion confirmation.
        /// </summary>
        public virtual ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand<ItemTable>(vaultItem =>
                {
                    // The loader is shown before the confirmation dialog and hidden here only on
                    // No; on Yes, DeleteItem hides it on each of its paths.
                    ShowLoader();

                    if (ShowYesNoMessage("Delete", "Are you sure you want to delete this item?"))
                    {
                        // Not awaited; the command returns while the delete request runs.
                        DeleteItem(vaultItem);
                    }
                    else
                    {
                        HideLoader();
                    }
                });
            }
        }

        /// <summary>
        /// This function in charge of deleting Item Command.
        /// </summary>
        /// <param name="vaultItem">The vaultItm objest.</param>
        private ICommand DeleteItemCommand(ItemTable vaultItem)
        {
            // Deletes without asking for confirmation, unlike DeleteCommand.
            return new RelayCommand(() =>
            {
                ShowLoader();

                DeleteItem(vaultItem);
            });
        }

        /// <summary>
        /// This function is in charge of deleting an item.
        /// <param name="vault">The vault object.</param>
        /// </summary>
        public async Task DeleteItem(ItemTable vault)
        {
            try
            {
                // The server delete comes first and the local cache is touched only after it
                // succeeds, so a failed request leaves the item in the cache and in the list.
                ResponseRoot<object> response = await IoC.Get<IVaultCRUD>().
                    DeleteItem(Constants.UserToken, vault.ItemKey);

                if (response?.Status == true)
                {
                    SQLiteDatabaseHelper.DeleteItemAndFields(vault.ItemKey);

                    // Removes the item by reference; Remove returns false and changes nothing if
                    // that exact instance is not in the collection. FillVaultList then rebuilds
                    // the list from the cache either way.
                    _ = _ItemTableList.Remove(vault);

                    HideLoader();

                    _ = FillVaultList();
                }
                else
                {
                    // Same token handling as the save paths: GetToLogin401Error runs, then the
                    // failure message is still shown.
                    if (response?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }

                    ShowErrorMessage("Failed", response?.Message ?? "Something went wrong. Please try again later.");

                    HideLoader();
                }
            }
            catch (Exception)
            {
                // Exceptions from the request or from the cache calls end here with a generic
                // message and the loader hidden.
                ShowErrorMessage("Failed", "Something went wrong. Please try again later.");

                HideLoader();
            }
        }

        /// <summary>
        /// This property in charge redirecting you to vault edit pages.
        /// </summary>
        public virtual ICommand EditForm
        {
            get
            {
                return new RelayCommand<ItemTable>(vaultItem =>
                {
                    // Marks the shared home view model as editing, so the form's save command
                    // takes its edit path; CallVaultEditForm then loads the item into that form.
                    IoC.Get<IHomeViewModel>().EditOrAdd = "Edit";

                    CallVaultEditForm(vaultItem);
                });
            }
        }

        /// <summary>
        /// This property in charge of refreshing with latest data.
        /// </summary>
        public ICommand Refresh
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ShowLoader();

                    // Runs without being awaited, so the command returns while the server request
                    // is in progress.
                    RefreshItems();
                });
            }
        }

        /// <summary>
        /// This function in charge of refreshing with latest data.
        /// </summary>
        public async Task RefreshItems()
        {
            try
            {
                ResponseRoot<UserData> signInResponse = await IoC.Get<IVaultCRUD>().GetUserAndVaults(Constants.UserToken);

                if (signInResponse?.Status == true)
                {
                    // The cache is wiped only after a successful response, so a failed refresh
                    // keeps the old data; everything below then rebuilds it from the server's
                    // reply.
                    SQLiteDatabaseHelper.DeleteAllRecords();

                    // With no folder list, nothing is inserted and product info is not updated, so
                    // the rebuilt list ends up empty.
                    if (signInResponse.Data?.Folders != null)
                    {
                        foreach (var folder in signInResponse.Data.Folders)
                        {
                            if (folder?.items != null)
                            {
                                // Each folder's items are copied into new Items objects, each with
                                // its own list of Fields, and inserted in one call per folder.
                                SQLiteDatabaseHelper.InsertItems(
                                    folder.items.Select(item => new Items
                                    {
                                        key = item.key,
                                        item_name = item.item_name,
                                        vault = item.vault,
                                        created_at = item.created_at,
                                        user_id = item.user_id,
                                        fields = item.fields.Select(field => new Fields
                                        {
                                            key = field.key,
                                            value = field.value,
                                            type = field.type
                                        }).ToList()
                                    }).ToList());
                            }
                        }

                        // Product info comes from the same response; the name read back from the
                        // cache is copied into Constants and into the account settings view model
                        // so both show the same value.
                        SQLiteDatabaseHelper.InsertProductInfo(signInResponse);

                        Constants.ProductName = SQLiteDatabaseHelper.GetProductInfo().productName;
                        IoC.Get<IAccountSettingViewModel>().ProductName = Constants.ProductName;
                    }

                    // The list is rebuilt from the freshly written cache before the loader is
                    // hidden.
                    _ = FillVaultList();

                    HideLoader();
                }
                else if (signInResponse?.Message == "HTTP Error: 401")
                {
                    // A rejected token goes to GetToLogin401Error without showing the failure
                    // message.
                    GetToLogin401Error();
                }
                else
                {
                    ShowErrorMessage("Failed", signInResponse?.Message ?? "Something went wrong. Please try again later.");

                    HideLoader();
                }
            }
            catch
            {
                ShowErrorMessage("Failed", "Something went wrong. Please try again later.");

                HideLoader();
            }
        }
    }
}

/*
 * Backs the add/edit payment card form. It holds title, name on card, type, number, security code,
 * start and expiration dates and notes, fills them by decrypting a stored item's fields, and saves
 * them encrypted through the vault service. Saving takes the same path as the password form:
 * free-product users are sent to the package page; otherwise a loader is shown and EditOrAdd
 * chooses between adding to the "payment-cards" vault and editing the item at ItemKey. Success
 * writes the returned item into the local SQLite store, clears the form and returns to the
 * payment-cards list. Only the title is required.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class AddPaymentCardViewModel : BaseViewModel, IAddPaymentCardViewModel
    {
        #region Private Variables

        private string _PageHeading;
        /// <summary>
        /// Key of the item being edited; only EditPaymentCard sends it, while AddPaymentCard does
        /// not read it.
        /// </summary>
        private string _ItemKey;
        private List<ItemFieldTable> _FieldsTableList;
        private string _Title;
        private string _NameOnCard;
        private string _Type;
        private string _Number;
        private string _SecurityCode;
        private string _StartDate;
        private string _ExpirationDate;
        private string _Notes;

        #endregion

        #region Constructor

        public AddPaymentCardViewModel(IAddPaymentCardView view) : base(view) { }

        #endregion

        #region Properties

        public string PageHeading
        {
            get => _PageHeading;
            set
            {
                _PageHeading = value;
                OnPropertyChanged(nameof(PageHeading));
            }
        }

        public string ItemKey
        {
            get => _ItemKey;
            set
            {
                _ItemKey = value;
                OnPropertyChanged(nameof(ItemKey));
            }
        }

        /// <summary>
        /// Assigning a list at once refills every card property from it, which is how an existing
        /// card is loaded for editing.
        /// </summary>
        public List<ItemFieldTable> FieldsTableList
        {
            get => _FieldsTableList;
            set
            {
                _FieldsTableList = value;
                // FillFields runs before the change notification, so listeners already see the
                // decrypted values.
                FillFields();
                OnPropertyChanged(nameof(FieldsTableList));
            }
        }

        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string NameOnCard
        {
            get => _NameOnCard;
            set
            {
                _NameOnCard = value;
                OnPropertyChanged(nameof(NameOnCard));
            }
        }

        public string Type
        {
            get => _Type;
            set
            {
                _Type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public string Number
        {
            get => _Number;
            set
            {
                _Number = value;
                OnPropertyChanged(nameof(Number));
            }
        }

        public string SecurityCode
        {
            get => _SecurityCode;
            set
            {
                _SecurityCode = value;
                OnPropertyChanged(nameof(SecurityCode));
            }
        }

        public string StartDate
        {
            get => _StartDate;
            set
            {
                // Null or empty clears the field; the IsNullOrEmpty check comes first because
                // Regex.IsMatch throws on null. Anything else must be at most five digits or
                // slashes: "12/25" is kept, while "12/256" (six characters) or "1a" is rejected,
                // leaving the old value with no change raised.
                if (string.IsNullOrEmpty(value) || Regex.IsMatch(value, @"^[\d/]{0,5}$"))
                {
                    _StartDate = value;
                    OnPropertyChanged(nameof(StartDate));
                }
            }
        }

        public string ExpirationDate
        {
            get => _ExpirationDate;
            set
            {
                // Same rule as StartDate: null, empty, or up to five digits and slashes are
                // accepted, and any other value is ignored.
                if (string.IsNullOrEmpty(value) || Regex.IsMatch(value, @"^[\d/]{0,5}$"))
                {
                    _ExpirationDate = value;
                    OnPropertyChanged(nameof(ExpirationDate));
                }
            }
        }

        public string Notes
        {
            get => _Notes;
            set
            {
                _Notes = value;
                OnPropertyChanged(nameof(Notes));
            }
        }

        /// <summary>
        /// Only the name "StartDate" has an effect, appending a slash through the validating
        /// setter. "12" becomes "12/", a null date becomes "/", and a date already five characters
        /// long stays unchanged because six characters fail the pattern. Any other name, including
        /// "ExpirationDate", does nothing.
        /// </summary>
        public void ManageDateField(string Datebox)
        {
            if (Datebox == "StartDate")
                StartDate += "/";
        }

        public void FillFields()
        {
            // Clears first, so fields missing from the list end up empty instead of keeping a
            // previous card's values.
            ClearFields();
            // Maps each stored field key to its property; entries with other keys are skipped, and
            // a repeated key leaves the later value. Dates pass through their setters, so a
            // decrypted date failing the pattern is dropped and the date stays empty after the
            // clear.
            var FieldMappings = new Dictionary<string, Action<string>>
            {
                { "payment-cards_title", value => Title = value },
                { "payment-cards_name_on_card", value => NameOnCard = value },
                { "payment-cards_type", value => Type = value },
                { "payment-cards_number", value => Number = value },
                { "payment-cards_security_code", value => SecurityCode = value },
                { "payment-cards_start_date", value => StartDate = value },
                { "payment-cards_expiration_date", value => ExpirationDate = value },
                { "payment-cards_notes", value => Notes = value }
            };


            foreach (var f in FieldsTableList)
            {
                if (FieldMappings.ContainsKey(f.FieldKey))
                {
                    // Stored values are encrypted, so each matched value is decrypted before
                    // assignment.
                    var value = EncDec.Decrypt(f.FieldValue);
                    FieldMappings[f.FieldKey]?.Invoke(value);
                }
            }
        }

        #endregion

        #region Actions

        public ICommand SavePaymentCard => new RelayCommand(() =>
        {
            // When the stored product identifier equals the free one, nothing is saved and the
            // home view opens the ProductPackage page instead.
            if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
            {
                IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                return;
            }

            ShowLoader();
            // EditOrAdd equal to "Add" creates a new card; any other value edits the card at
            // ItemKey.
            if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add")
                AddPaymentCard();

            else
                EditPaymentCard();
        });


        public async Task AddPaymentCard()
        {
            // Only the title must be non-null and non-empty; every other card field may be blank.
            if (Title != null && Title != "")
            {

                // Every value is encrypted under the same key FillFields reads it back with.
                var newItem = new List<NewItem>
                {
                    new NewItem { key = "payment-cards_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "payment-cards_name_on_card", value = EncDec.Encrypt(NameOnCard) },
                    new NewItem { key = "payment-cards_type", value = EncDec.Encrypt(Type) },
                    new NewItem { key = "payment-cards_number", value = EncDec.Encrypt(Number) },
                    new NewItem { key = "payment-cards_security_code", value = EncDec.Encrypt(SecurityCode) },
                    new NewItem { key = "payment-cards_start_date", value = EncDec.Encrypt(StartDate) },
                    new NewItem { key = "payment-cards_expiration_date", value = EncDec.Encrypt(ExpirationDate) },
                    new NewItem { key = "payment-cards_notes", value = EncDec.Encrypt(Notes) },
                };

                // Adds the item to the "payment-cards" vault under the current user token.
                var Response = await IoC.Get<IVaultCRUD>().AddItem(Constants.UserToken, "payment-cards", newItem);
                if (Response?.Status == true)
                {

                    // Copies the server's returned item and fields into the local SQLite store;
                    // fields stays null when the response carries none.
                    SQLiteDatabaseHelper.InsertItems(new List<Items>
                    {   new Items
                        {
                            key = Response.Data.key,
                            item_name = Response.Data.item_name,
                            vault = Response.Data.vault,
                            created_at = Response.Data.created_at,
                            user_id = Response.Data.user_id,
                            fields = Response.Data.fields?.Select(field => new Fields
                            {
                                key = field.key,
                                value = field.value,
                                type = field.type
                            }).ToList()
                        }
                    });
                    HideLoader();
                    ClearFields();

                    IoC.Get<IHomeViewModel>().TakeBack("payment-cards");
                }
                else
                {
                    // An exact "HTTP Error: 401" message also sends the user to login; the failure
                    // message is shown afterwards in either case.
                    if (Response?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    // A null response falls back to a generic message.
                    ShowErrorMessage("Failed", Response?.Message ?? "Something went wrong. Please try again later.");
                    HideLoader();
                }
            }
            else
            {
                ShowErrorMessage("Required!", "Title Field is required");
                HideLoader();
            }
        }

        public async Task EditPaymentCard()
        {
            // Same single requirement as adding: a non-empty title.
            if (Title != null && Title != "") 
            {

                var newItem = new List<NewItem>
                {
                    new NewItem { key = "payment-cards_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "payment-cards_name_on_card", value = EncDec.Encrypt(NameOnCard) },
                    new NewItem { key = "payment-cards_type", value = EncDec.Encrypt(Type) },
                    new NewItem { key = "payment-cards_number", value = EncDec.Encrypt(Number) },
                    new NewItem { key = "payment-cards_security_code", value = EncDec.Encrypt(SecurityCode) },
                    new NewItem { key = "payment-cards_start_date", value = EncDec.Encrypt(StartDate) },
                    new NewItem { key = "payment-cards_expiration_date", value = EncDec.Encrypt(ExpirationDate) },
                    new NewItem { key = "payment-cards_notes", value = EncDec.Encrypt(Notes) },
                };

                // Edits the existing card addressed by ItemKey.
                var Response = await IoC.Get<IVaultCRUD>().EditItem(Constants.UserToken, ItemKey, newItem);
                if (Response?.Status == true)
                {
                    // The item row is updated first, then its fields under the key the server
                    // returned.
                    SQLiteDatabaseHelper.UpdateItemInDatabase(Response.Data);
                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(Response.Data.key, Response.Data.fields);
                    HideLoader();
                    ClearFields();

                    IoC.Get<IHomeViewModel>().TakeBack("payment-cards");
                }
                else
                {
                    if (Response?.Message == "HTTP Error: 401")
                    {
                        GetToLogin401Error();
                    }
                    ShowErrorMessage("Failed", Response?.Message ?? "Something went wrong. Please try again later.");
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
        /// Empty strings pass the date setters' IsNullOrEmpty check, so both dates are cleared
        /// along with the other fields.
        /// </summary>
        public void ClearFields()
        {
            Title = string.Empty;
            NameOnCard = string.Empty;
            Type = string.Empty;
            Number = string.Empty;
            SecurityCode = string.Empty;
            StartDate = string.Empty;
            ExpirationDate = string.Empty;
            Notes = string.Empty;
        }

        /// <summary>
        /// Throws away the form input and returns to the payment-cards list without saving.
        /// </summary>
        public ICommand CloseForm => new RelayCommand(() =>
        {
            ClearFields();
            IoC.Get<IHomeViewModel>().TakeBack("payment-cards");
        });

        #endregion
    }
}

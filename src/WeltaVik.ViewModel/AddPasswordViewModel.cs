/*
 * Backs the add/edit password form. It holds the form's title, URL, username, password and notes,
 * fills them by decrypting a stored item's field list, and saves them by encrypting each value and
 * sending it to the vault service. The save command first redirects free-product users to the
 * package page. Otherwise it shows a loader and picks add or edit from the home view model's
 * EditOrAdd value. A successful call is copied into the local SQLite store before the form is
 * cleared and the home view goes back to the passwords list. Failures show an error and hide the
 * loader.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class AddPasswordViewModel : BaseViewModel, IAddPasswordViewModel
    {
        #region Private Variables

        private string _PageHeading;
        /// <summary>
        /// Key of the item being edited; only EditPassword sends it, as the item to change, while
        /// AddPassword does not read it.
        /// </summary>
        private string _ItemKey;
        private List<ItemFieldTable> _FieldsTableList;
        private string _Title;
        private string _URL;
        private string _Username;
        private string _Password;
        private string _Notes;
        /// <summary>
        /// Backing flag for IsPasswordVisible; IsPasswordHidden is computed from it rather than
        /// stored.
        /// </summary>
        private bool isPasswordVisible;

        #endregion

        #region Constructor

        public AddPasswordViewModel(IAddPasswordView view) : base(view) { }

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
        /// Assigning a list at once repopulates every form property from it, which is how an
        /// existing item is loaded into the form.
        /// </summary>
        public List<ItemFieldTable> FieldsTableList
        {
            get => _FieldsTableList;
            set
            {
                _FieldsTableList = value;
                // FillFields runs before the change notification, so listeners of FieldsTableList
                // already see the decrypted form values.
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

        public string URL
        {
            get => _URL;
            set
            {
                _URL = value;
                OnPropertyChanged(nameof(URL));
            }
        }

        public string Username
        {
            get => _Username;
            set
            {
                _Username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        /// <summary>
        /// Every assignment, including those made by FillFields and ClearFields, also calls the
        /// view's SetPassword, so the view's password control is kept in step before the change is
        /// raised.
        /// </summary>
        public string Password
        {
            get => _Password;
            set
            {
                _Password = value;
                (View as IAddPasswordView).SetPassword(_Password);
                OnPropertyChanged(nameof(Password));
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
        /// Clears the view's own password control, then resets the property, whose setter also
        /// pushes the empty string to the view.
        /// </summary>
        private void ClearPassword()
        {
            (View as IAddPasswordView).ClearPassword();
            Password = string.Empty;
        }

        public bool IsPasswordHidden { get { return !IsPasswordVisible; } }
        /// <summary>
        /// Raises both names because IsPasswordHidden has no setter and only changes through this
        /// flag.
        /// </summary>
        public bool IsPasswordVisible { get { return isPasswordVisible; } set { isPasswordVisible = value; OnPropertyChanged("IsPasswordVisible"); OnPropertyChanged("IsPasswordHidden"); } }

        public ICommand TogglePasswordVisibility
        {
            get
            {
                // A new command is built on each get; each execution flips the visibility flag.
                return new RelayCommand(() =>
                {
                    IsPasswordVisible = !IsPasswordVisible;

                });
            }
        }

        public void FillFields()
        {
            // Clears first, so a field missing from the list ends up empty instead of keeping a
            // value from a previously shown item.
            ClearFields();
            // Maps each stored field key to the property it fills; list entries with other keys
            // are skipped, and if a key occurs twice the later entry wins.
            var FieldMappings = new Dictionary<string, Action<string>>
            {
                {"passwords_title",  value => Title = value},
                {"passwords_url",    value => URL = value},
                {"passwords_username", value => Username = value},
                {"passwords_password", value => Password = value},
                {"passwords_notes",  value => Notes = value}
            };

            foreach (var f in FieldsTableList)
            {
                if (FieldMappings.ContainsKey(f.FieldKey))
                {
                    // Stored values are encrypted, so each matched value is decrypted before it
                    // reaches a property.
                    var value = EncDec.Decrypt(f.FieldValue);
                    FieldMappings[f.FieldKey]?.Invoke(value);
                }
            }
        }

        #endregion

        #region Actions

        public ICommand SavePassword => new RelayCommand(() =>
        {
            // When the stored product identifier equals the free one, nothing is saved and the
            // home view switches to the ProductPackage page instead.
            if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
            {
                IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
                return;
            }

            ShowLoader();
            // EditOrAdd equal to "Add" creates a new item; any other value edits the item at
            // ItemKey.
            if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add")
                AddPassword();

            else
                EditPassword();


        });

        public async Task AddPassword()
        {
            // Title and Password must both be non-null and non-empty; URL, username and notes may
            // be blank.
            if (Title != null && Password != null && Title != "" && Password != "")
            {
                // Every value is encrypted and tagged with the same key FillFields later uses to
                // read it back.
                var newItem = new List<NewItem>
                {
                    new NewItem { key = "passwords_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "passwords_url", value = EncDec.Encrypt(URL) },
                    new NewItem { key = "passwords_username", value = EncDec.Encrypt(Username) },
                    new NewItem { key = "passwords_password", value = EncDec.Encrypt(Password) },
                    new NewItem { key = "passwords_notes", value = EncDec.Encrypt(Notes) },
                };

                // Adds the item to the "passwords" vault under the current user token.
                var Response = await IoC.Get<IVaultCRUD>().AddItem(Constants.UserToken, "passwords", newItem);
                if (Response?.Status == true)
                {

                    // Copies the item and fields returned by the server into the local SQLite
                    // store; fields stays null when the response carries none.
                    SQLiteDatabaseHelper.InsertItems(new List<Items>
                    {
                        new Items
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

                    IoC.Get<IHomeViewModel>().TakeBack("passwords");
                }
                else
                {
                    // An exact "HTTP Error: 401" message also sends the user to login; the failure
                    // message below is shown in either case.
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
                ShowErrorMessage("Required!", "Title and Password Field are required");
                HideLoader();
            }
        }


        public async Task EditPassword()
        {
            if (Title != null && Password != null && Title != "" && Password != "")
            {
                var newItem = new List<NewItem>
                {
                    new NewItem { key = "passwords_title", value = EncDec.Encrypt(Title) },
                    new NewItem { key = "passwords_url", value = EncDec.Encrypt(URL) },
                    new NewItem { key = "passwords_username", value = EncDec.Encrypt(Username) },
                    new NewItem { key = "passwords_password", value = EncDec.Encrypt(Password) },
                    new NewItem { key = "passwords_notes", value = EncDec.Encrypt(Notes) },
                };

                // Edits the existing item addressed by ItemKey instead of adding to a vault.
                var Response = await IoC.Get<IVaultCRUD>().EditItem(Constants.UserToken, ItemKey, newItem);
                if (Response?.Status == true)
                {
                    // The item row is updated first, then its fields under the key the server
                    // returned.
                    SQLiteDatabaseHelper.UpdateItemInDatabase(Response.Data);
                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(Response.Data.key, Response.Data.fields);
                    HideLoader();
                    ClearFields();

                    IoC.Get<IHomeViewModel>().TakeBack("passwords");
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
                ShowErrorMessage("Required!", "Title and Password Field are required");
                HideLoader();
            }
        }

        /// <summary>
        /// Each assignment raises its change notification, and the Password assignment also resets
        /// the view's password control.
        /// </summary>
        public void ClearFields()
        {
            Title = string.Empty;
            URL = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
            Notes = string.Empty;
        }

        /// <summary>
        /// Throws away the form input and returns to the passwords list without saving.
        /// </summary>
        public ICommand CloseForm => new RelayCommand(() =>
        {
            ClearFields();
            IoC.Get<IHomeViewModel>().TakeBack("passwords");
        });

        #endregion
    }
}

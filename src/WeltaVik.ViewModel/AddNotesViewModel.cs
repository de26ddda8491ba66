/*
 * Drives the add/edit form for a note item. FillFields decrypts stored field rows into Title and
 * Notes. SaveNotes either switches the home view to its ProductPackage child, or shows a loader
 * and routes to AddNote or EditNote according to the home view model's EditOrAdd value. Both save
 * paths encrypt each field and send it to the vault service with the user token. On success they
 * copy the returned item into the local SQLite store, clear the form and return to the notes list.
 * Assigning FieldsTableList is what loads an existing item; ItemKey must also be set before an
 * edit is saved.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IDataFetcher;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class AddNotesViewModel : BaseViewModel, IAddNotesViewModel
    {
        public AddNotesViewModel(IAddNotesView view) : base(view) { }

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
        /// Assigning a list immediately repopulates Title and Notes through FillFields. The backing
        /// field is written first because FillFields reads the list back through the property, and
        /// the list must not be null because FillFields enumerates it.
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
        /// When the stored product identifier equals the literal below, nothing is saved and the
        /// ProductPackage child is shown instead. Otherwise the loader is shown here, and each save
        /// path must hide it on every outcome. Any EditOrAdd value other than "Add" is treated as
        /// an edit.
        /// </summary>
        public ICommand SaveNotes => new RelayCommand(() =>
        {
            if (SQLiteDatabaseHelper.GetProductInfo().identifier == "com.weltavik.free")
            {
                IoC.Get<IHomeViewModel>().ChangeChild.Execute("ProductPackage");
            }
            else
            {
                ShowLoader();
                if (IoC.Get<IHomeViewModel>().EditOrAdd == "Add") AddNote();
                else EditNote();
            }
        });

        /// <summary>
        /// Clearing first means a key absent from the list leaves its property empty rather than
        /// holding the previous item's value.
        /// </summary>
        public void FillFields()
        {
            ClearFields();
            Dictionary<string, Action<string>> fieldActions = new Dictionary<string, Action<string>> {
                { "notes_title", value => Title = value },
                { "notes_notes", value => Notes = value }
            };
            // Only keys in the map are decrypted and applied; other rows are skipped. If a key
            // appears twice, the later row's value is the one left.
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
        /// Only a null or empty Title blocks the save, so a title made of spaces passes. Notes is
        /// sent even when empty.
        /// </summary>
        public async Task AddNote()
        {
            if(Title != null && Title != "")
            {
                var newItemsList = new List<NewItem>
                {
                    new NewItem { key = "notes_title", value = EncDec.Encrypt(Title)},
                    new NewItem { key = "notes_notes", value = EncDec.Encrypt(Notes)}
                };
                var ResponseModel = await IoC.Get<IVaultCRUD>().AddItem(Constants.UserToken, "notes", newItemsList);
                // Status must be exactly true. A null response falls to the failure branch, where
                // the fallback message is shown.
                if (ResponseModel?.Status == true)
                {
                    // The local row is built from the server's returned Data rather than from the
                    // form, so the stored key, creation time and field values are the service's
                    // copy.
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
                    IoC.Get<IHomeViewModel>().TakeBack("notes");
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
        public async Task EditNote()
        {
            if (Title != null && Title != "")
            {
                var newItemsList = new List<NewItem>
                {
                    new NewItem { key = "notes_title", value = EncDec.Encrypt(Title)},

                    new NewItem { key = "notes_notes", value = EncDec.Encrypt(Notes)}
                };
                // Unlike AddNote, the item is addressed by ItemKey, which this class never assigns
                // itself, so it must be set by whoever opened the edit.
                var ResponseModel = await IoC.Get<IVaultCRUD>().EditItem(Constants.UserToken,ItemKey, newItemsList);
                if (ResponseModel?.Status == true)
                {
                    // The item row is updated before its fields, and the fields are matched by the
                    // key the server returned.
                    SQLiteDatabaseHelper.UpdateItemInDatabase(ResponseModel.Data);
                    SQLiteDatabaseHelper.UpdateFieldsInDatabase(ResponseModel.Data.key,ResponseModel.Data.fields);
                    HideLoader();
                    ClearFields();
                    IoC.Get<IHomeViewModel>().TakeBack("notes");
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

        public void ClearFields()
        {
            Title = string.Empty;
            Notes = string.Empty;
        }

        /// <summary>
        /// Discards the form without any server call and returns to the notes list.
        /// </summary>
        public ICommand CloseForm => new RelayCommand(() =>
        {
            ClearFields();
            IoC.Get<IHomeViewModel>().TakeBack("notes");
        });
    }
}

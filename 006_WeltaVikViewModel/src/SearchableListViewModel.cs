namespace WeltaVik.ViewModel
{
    using System;
    using System.Linq;
    using WeltaVik.Common.Helpers;
    using WeltaVik.Common.Interfaces.IViewModels;
    using WeltaVik.Common.Interfaces.IViews;
    using WeltaVik.Common.Models;

    /// <summary>
    /// The entries whose title holds the search text, ignoring case. Listing, editing and deleting
    /// work as in All Entries.
    /// </summary>
    public class SearchableListViewModel : AllEntriesViewModel, ISearchableListViewModel
    {
        private string searchText;

        public SearchableListViewModel(ISearchableListView view)
            : base(view)
        {
        }

        public void FillSearchVaultList(string searchText)
        {
            this.searchText = searchText;
            _ = FillVaultList();
        }

        /// <summary>
        /// The title is the item's field "&lt;vault&gt;_title", decrypted.
        /// </summary>
        protected override bool IsInList(ItemTable item)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                return false;
            }

            var title = SQLiteDatabaseHelper.GetItemFields(item.ItemKey).FirstOrDefault(field => field.FieldKey == item.Vault + "_title");
            return EncDec.Decrypt(title?.FieldValue).Contains(searchText, StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace WeltaVik.ViewModel
{
    using System;
    using System.Collections.Generic;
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
        private HashSet<string> foundKeys = new HashSet<string>();

        public SearchableListViewModel(ISearchableListView view)
            : base(view)
        {
        }

        /// <summary>
        /// The title is the item's field "&lt;vault&gt;_title", decrypted; all titles are read in
        /// one pass over the store.
        /// </summary>
        public void FillSearchVaultList(string searchText)
        {
            try
            {
                foundKeys = string.IsNullOrEmpty(searchText)
                    ? new HashSet<string>()
                    : SQLiteDatabaseHelper.GetDecryptedAllItems()
                        .Where(item => item.fields.Any(field => field.key == item.vault + "_title" && field.value.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                        .Select(item => item.key)
                        .ToHashSet();
            }
            catch (Exception)
            {
                foundKeys = new HashSet<string>();
            }

            _ = FillVaultList();
        }

        protected override bool IsInList(ItemTable item)
        {
            return foundKeys.Contains(item.ItemKey);
        }
    }
}

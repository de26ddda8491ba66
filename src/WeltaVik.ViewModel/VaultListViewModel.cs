namespace WeltaVik.ViewModel
{
    using WeltaVik.Common.Interfaces.IViewModels;
    using WeltaVik.Common.Interfaces.IViews;
    using WeltaVik.Common.Models;

    /// <summary>
    /// The entries of one vault, newest first. Listing, editing and deleting work as in All
    /// Entries.
    /// </summary>
    public class VaultListViewModel : AllEntriesViewModel, IVaultListViewModel
    {
        private string _VaultName;

        public VaultListViewModel(IVaultListView view)
            : base(view)
        {
        }

        /// <summary>
        /// Gets and sets the vault that the list shows, such as "passwords".
        /// </summary>
        public string VaultName
        {
            get
            {
                return this._VaultName;
            }

            set
            {
                this._VaultName = value;
                this.OnPropertyChanged("VaultName");
            }
        }

        protected override bool IsInList(ItemTable item)
        {
            return item.Vault == VaultName;
        }
    }
}

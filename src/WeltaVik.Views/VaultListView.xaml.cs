/*
 * Loads markup holding a grid with a scroll viewer named PART_ContentHost, and implements
 * IVaultListView with no code-behind logic.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for vaultlistview.xaml
    /// </summary>
    public partial class VaultListView : BaseUserControl, IVaultListView
    {
        public VaultListView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind that only loads a layout holding one scroll viewer and serves as the
 * ISearchableListView implementation.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for SearchableListView.xaml
    /// </summary>
    public partial class SearchableListView : BaseUserControl, ISearchableListView
    {
        public SearchableListView()
        {
            InitializeComponent();
        }

    }
}

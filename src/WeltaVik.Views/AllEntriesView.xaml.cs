/*
 * Code-behind for the all-entries list; the constructor only loads its markup.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;

namespace WeltaVik.Views
{
    public partial class AllEntriesView : BaseUserControl, IAllEntriesView
    {
        public AllEntriesView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the add-item screen; the constructor only loads its markup.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;

namespace WeltaVik.Views
{
    public partial class AddItemView : BaseUserControl, IAddItemView
    {
        public AddItemView()
        {
            InitializeComponent();
        }
    }
}

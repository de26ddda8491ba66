/*
 * Code-behind for the notes screen; the constructor only loads its markup.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;

namespace WeltaVik.Views
{
    public partial class AddNotesView : BaseUserControl, IAddNotesView
    {
        public AddNotesView()
        {
            InitializeComponent();
        }
    }
}

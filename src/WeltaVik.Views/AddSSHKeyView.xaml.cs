/*
 * Code-behind for the SSH key screen; the constructor only loads its markup.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;

namespace WeltaVik.Views
{
    public partial class AddSSHKeyView : BaseUserControl, IAddSSHKeyView
    {
        public AddSSHKeyView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the bank account form; the constructor only loads its markup.
 */
using WeltaVik.Common.Interfaces.IViews;

namespace WeltaVik.Views
{
    public partial class AddBankAccountView : BaseUserControl, IAddBankAccountView
    {
        public AddBankAccountView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the account settings screen; the constructor only loads its markup.
 */
using WeltaVik.Common.Interfaces.IViews;

namespace WeltaVik.Views
{
    public partial class AccountSettingView : BaseUserControl, IAccountSettingView
    {
        public AccountSettingView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the Wi-Fi screen; the constructor only loads its markup.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;

namespace WeltaVik.Views
{
    public partial class AddWiFiView : BaseUserControl, IAddWiFiView
    {
        public AddWiFiView()
        {
            InitializeComponent();
        }
    }
}

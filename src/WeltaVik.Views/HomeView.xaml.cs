/*
 * A user control with a single search text box whose LostFocus event goes to the handler here;
 * otherwise the code-behind only loads the layout.
 */
using WeltaVik.Common.Interfaces.IViews;
using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for HomeView.xaml
    /// </summary>
    public partial class HomeView : BaseUserControl, IHomeView
    {
        public HomeView()
        {
            InitializeComponent();
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}

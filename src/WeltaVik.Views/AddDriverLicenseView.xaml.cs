/*
 * Hosts the driving-licence form and opens the country picker by running the view model's
 * OpenCountries command whenever the country text box takes focus.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    public partial class AddDriverLicenseView : BaseUserControl, IAddDriverLicenseView
    {
        public AddDriverLicenseView()
        {
            InitializeComponent();
        }

        private void FastestTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var viewModel = (this.DataContext as IAddDriverLicenseViewModel);
            if (viewModel != null)
            {
                // CanExecute is checked first so a disabled command never runs; with a null or
                // different DataContext the handler does nothing.
                if (viewModel.OpenCountries.CanExecute(null))
                {
                    viewModel.OpenCountries.Execute(null);
                }
            }
        }

        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void PART_ContentHost_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }
    }
}

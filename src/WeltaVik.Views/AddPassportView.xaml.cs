/*
 * Hosts the passport form and opens the country picker from two actions on the country text box:
 * taking focus and a left-button release. Both handlers run OpenCountries only when DataContext is
 * a passport view model and the command can execute.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;
using System.Windows.Input;

namespace WeltaVik.Views
{
    public partial class AddPassportView : BaseUserControl, IAddPassportView
    {
        public AddPassportView()
        {
            InitializeComponent();
        }

        private void FastestTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var viewModel = (this.DataContext as IAddPassportViewModel);
            if (viewModel != null)
            {
                if (viewModel.OpenCountries.CanExecute(null))
                {
                    viewModel.OpenCountries.Execute(null);
                }
            }
        }

        /// <summary>
        /// GotFocus does not fire again on a box that already has focus, so this handler lets a
        /// later click reopen the picker.
        /// </summary>
        private void FastestTextBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (this.DataContext as IAddPassportViewModel);
            if (viewModel != null)
            {
                if (viewModel.OpenCountries.CanExecute(null))
                {
                    viewModel.OpenCountries.Execute(null);
                }
            }
        }

        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {

        }
    }
}

/*
 * Opens the country picker whenever the contact form's country text box gains focus, by running
 * the view model's OpenCountries command.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;

namespace WeltaVik.Views
{
    public partial class AddContactView : BaseUserControl, IAddContactView
    {
        public AddContactView()
        {
            InitializeComponent();
        }

        private void FastestTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Nothing happens unless DataContext implements the contact view model interface.
            var viewModel = (this.DataContext as IAddContactViewModel);
            if (viewModel != null)
            {
                if (viewModel.OpenCountries.CanExecute(null))
                {
                    viewModel.OpenCountries.Execute(null);
                }
            }
        }
    }
}

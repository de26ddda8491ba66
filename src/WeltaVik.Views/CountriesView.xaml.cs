/*
 * A modal window for picking a country that is attached to an owner, shown as a dialog and closed
 * with a result. When ShowDialog gets selfClose, it schedules a three-second background wait
 * before showing the window, and that wait then closes the window through the dispatcher. The
 * search text is cleared whenever the box loses focus.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViews;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    /// <summary>
    /// Interaction logic for CountriesView.xaml
    /// </summary>
    public partial class CountriesView : BaseWindow, ICountriesView
    {
        public CountriesView()
        {
            InitializeComponent();
        }
        public void SetOwner(IView view)
        {
            // If the view is not a BaseWindow, the cast yields null and the window is left
            // without an owner.
            Owner = view as BaseWindow;
        }

        public bool? ShowDialog(bool selfClose = false)
        {
            if (selfClose)
            {
                // This is scheduled before base.ShowDialog blocks, so the delay counts from when
                // the window opens.
                ApplySelfClose();
            }
            return base.ShowDialog();
        }

        public void Close(bool result)
        {
            // This only works for a window shown modally, and assigning it also ends the modal
            // loop.
            DialogResult = result;
            base.Close();
        }

        void ICountriesView.Hide()
        {
            Hide();

        }
        private void ApplySelfClose()
        {
            TaskHelper.ExecuteAsync(async () =>
            {
                await Task.Delay(3000);
                try
                {
                    // The close is sent back to the UI thread because the delay continues off it,
                    // and any failure is swallowed.
                    Application.Current.Dispatcher.Invoke(Close);
                }
                catch
                {

                }
            });
        }

        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
           // Clearing the text on focus loss means every new search starts from an empty box.
           searchBox.Text = null;
        }
    }
}

/*
 * A modal window for picking a dialing code that a caller attaches to an owner window, shows as a
 * dialog and closes with a true or false result. With selfClose set, ShowDialog first starts a
 * background wait that closes the window on the UI thread after three seconds. Moving focus out of
 * the search box empties it.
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
    /// Interaction logic for CountriesCodeView.xaml
    /// </summary>
    public partial class CountriesCodeView : BaseWindow, ICountriesCodeView
    {
        public CountriesCodeView()
        {
            InitializeComponent();
        }
        public void SetOwner(IView view)
        {
            // A view that is not a BaseWindow gives null, and the window is then left without an
            // owner.
            Owner = view as BaseWindow;
        }

        public bool? ShowDialog(bool selfClose = false)
        {
            if (selfClose)
            {
                // The timer has to start before base.ShowDialog, because that call blocks until
                // the window closes.
                ApplySelfClose();
            }
            return base.ShowDialog();
        }

        public void Close(bool result)
        {
            // DialogResult can only be set on a window opened through ShowDialog, and setting it
            // there already closes the window.
            DialogResult = result;
            base.Close();
        }

        void ICountriesCodeView.Hide()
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
                    // Invoke runs Close on the UI thread, and the empty catch swallows any
                    // exception so the background task ends quietly.
                    Application.Current.Dispatcher.Invoke(Close);
                }
                catch
                {

                }
            });
        }

        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Each time focus leaves the box, its search text is reset to empty.
            searchBox.Text = null;
        }
    }
}

/*
 * A general modal window with an empty grid that a caller can attach to an owner window, show with
 * an optional three-second self-close, hide, or close with a true or false result. The self-close
 * starts a background delay that calls Close on the UI thread.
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
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView : BaseWindow, IDialogView
    {
        public DialogView()
        {
            InitializeComponent();
        }
        public void SetOwner(IView view)
        {
            Owner = view as BaseWindow;
        }

        public bool? ShowDialog(bool selfClose = false)
        {
            // The timer starts before the modal call, which blocks until the window closes.
            if (selfClose)
                ApplySelfClose();
            return base.ShowDialog();
        }

        public void Close(bool result)
        {
            // Setting DialogResult on a window opened through ShowDialog ends the modal call and
            // passes this value back as its return value.
            DialogResult = result;
            base.Close();
        }

        void IDialogView.Hide()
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
                    // Invoke marshals Close onto the dispatcher thread, and the empty catch keeps
                    // any closing failure from escaping the background task.
                    Application.Current.Dispatcher.Invoke(Close);
                }
                catch
                {

                }
            });
        }

    }
}

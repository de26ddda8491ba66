/*
 * Wraps the WPF MessageBox so callers can show information, error and alert messages or a yes/no
 * question through IMessageBoxService. Every call blocks until the user dismisses the box.
 */
using WeltaVik.Common.Interfaces.IViewModels;
using System.Windows;

namespace WeltaVik.Views
{
    /// <summary>
    /// This service is used to pop up messages to the user.
    /// </summary>
    public class MessageBoxService : IMessageBoxService
    {
        public void ShowMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        public bool ShowYesNoMessage(string message, string title)
        {
            // Only a Yes answer returns true; every other result returns false.
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public void ShowErrorMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        /// <summary>
        /// Uses the same OK button and asterisk icon as ShowMessage.
        /// </summary>
        public void ShowAlertMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
    }
}

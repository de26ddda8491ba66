/*
 * Formats the start and expiration date boxes as MM/YY while the user types. The slash is inserted
 * when three characters have no slash and removed when three characters contain one. Then the
 * caret is put back at the adjusted position.
 */
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.CustomControls;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WeltaVik.Views
{
    public partial class AddPaymentCardView : BaseUserControl, IAddPaymentCardView
    {
        public AddPaymentCardView()
        {
            InitializeComponent();
        }

        private void StartDateTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            StartDateTextBox = sender as FastestTextBox;
            int SelectionStart = StartDateTextBox.SelectionStart;
            // Typing 1, 2, 3 gives "123" with the caret at 3; it becomes "12/3" with the caret at
            // 4. If reassigning Text raises this handler again, length 4 matches neither branch.
            if (StartDateTextBox.Text.Length == 3 && !StartDateTextBox.Text.Contains("/"))
            {
                StartDateTextBox.Text = StartDateTextBox.Text.Insert(2, "/");
                SelectionStart += 1;
            }
            else if (StartDateTextBox.Text.Length == 3 && StartDateTextBox.Text.Contains("/"))
            {
                // Deleting the 3 from "12/3" leaves "12/" with the caret at 3; it becomes "12"
                // with the caret at 2.
                StartDateTextBox.Text = StartDateTextBox.Text.Replace("/", "");
                SelectionStart -= 1;
            }
            // Rewriting Text moves the caret, so it is restored here with nothing selected.
            StartDateTextBox.SelectionStart = SelectionStart;
            StartDateTextBox.SelectionLength = 0;
        }

        private void ExpirationDateTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ExpirationDateTextBox = sender as FastestTextBox;
            int SelectionStart = ExpirationDateTextBox.SelectionStart;
            // Same rules as the start date: "089" becomes "08/9", and "08/" becomes "08".
            if (ExpirationDateTextBox.Text.Length == 3 && !ExpirationDateTextBox.Text.Contains("/"))
            {
                ExpirationDateTextBox.Text = ExpirationDateTextBox.Text.Insert(2, "/");
                SelectionStart += 1;
            }
            else if (ExpirationDateTextBox.Text.Length == 3 && ExpirationDateTextBox.Text.Contains("/"))
            {
                ExpirationDateTextBox.Text = ExpirationDateTextBox.Text.Replace("/", "");
                SelectionStart -= 1;
            }
            ExpirationDateTextBox.SelectionStart = SelectionStart;
            ExpirationDateTextBox.SelectionLength = 0;
        }
    }
}

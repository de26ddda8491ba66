/*
 * Runs a general message dialog owned by the main window. Callers fill Title, Header and Body,
 * plus up to two buttons, each a label paired with a command. These properties raise no change
 * notification, so they are set before Show. A button is visible only when its label has
 * non-whitespace text.
 */
using WeltaVik.Common.Helpers;
using WeltaVik.Common.Interfaces.IViewModels;
using WeltaVik.Common.Interfaces.IViews;
using WeltaVik.Common.Models;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    public class DialogViewModel : BaseViewModel, IDialogViewModel
    {
        public string Title { get; set; } = "WeltaVik";

        public DialogViewModel(IDialogView dialogView, IMainViewModel mainViewModel) : base(dialogView)
        {
            dialogView.SetOwner(mainViewModel.View);
        }

        public string Header { get; set; }

        public string Body { get; set; }

        public KeyValuePair<string, ICommand>? Button1 { get; set; }

        public KeyValuePair<string, ICommand>? Button2 { get; set; }

        public string Button1Content => Button1?.Key;

        public string Button2Content => Button2?.Key;

        public ICommand Button1Action => Button1?.Value;

        public ICommand Button2Action => Button2?.Value;

        /// <summary>
        /// A null button, a null label or a blank label such as "  " all hide the button.
        /// </summary>
        public bool IsButton1Visible => !string.IsNullOrEmpty(Button1Content?.Trim());
        public bool IsButton2Visible => !string.IsNullOrEmpty(Button2Content?.Trim());

        public bool Show(bool selfClose = false)
        {
            return (View as IDialogView).ShowDialog(selfClose).GetValueOrDefault();
        }
        public void Close()
        {
            (View as IDialogView).Close();
        }

        public void Hide()
        {
            (View as IDialogView).Hide();
        }

        /// <summary>
        /// The dialog closes before the stored command runs: button 1 closes through Close(true),
        /// and button 2 through plain Close. A button with no command just closes.
        /// </summary>
        public ICommand Button1Click => new RelayCommand(() =>
        {
            (View as IDialogView).Close(true);
            Button1Action?.Execute(null);
        });
        public ICommand Button2Click => new RelayCommand(() =>
        {
            Close();
            Button2Action?.Execute(null);
        });
    }
}

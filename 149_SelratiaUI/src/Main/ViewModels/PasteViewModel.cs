/*
 * Backs a modal dialog that either shows a text for the user to copy or offers an empty field to
 * paste into. Callers pick the mode with InitForCopy or InitForPaste before showing the dialog.
 * Every text assigned to CopyPasteString is also written to the clipboard through the injected
 * helper. SubmitCommand raises OnSubmit so the hosting modal can react.
 */
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;
using System;

namespace Selratia.Ui.Main.ViewModels
{
    public class PasteViewModel: ColibriViewModel, IModalSubmitDialogViewModel
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IClipboardHelper clipboardHelper;

        public PasteViewModel(IClipboardHelper clipboardHelper, IColibriLoggerSingleton logger)
        {
            this.clipboardHelper = clipboardHelper;
            this.logger = logger;
            WatchPropertyChanges = true;
            // Starts with the localized paste label, which InitForPaste and InitForCopy then
            // replace with the caller's label.
            CopyPasteStringLabel = LiteralsResx.DoPaste;
        }

        private string copyPasteString;

        public string CopyPasteString
        {
            get => copyPasteString; 
            set 
            { 
                    SetValue(ref copyPasteString, value);
                    // Runs on every assignment, including the empty string set by InitForPaste, so
                    // the clipboard receives whatever the field now holds.
                    clipboardHelper.WriteToClipboard(copyPasteString);
            }
        }

        private string copyPasteStringLabel;

        public string CopyPasteStringLabel
        {
            get => copyPasteStringLabel;
            set => SetValue(ref copyPasteStringLabel, value);
        }

        private string errorMessage;

        public string ErrorMessage
        {
            get => errorMessage;
            set => SetValue(ref errorMessage, value);
        }

        private bool isPasteCase;

        public bool IsPasteCase
        {
            get => isPasteCase;
            set => SetValue(ref isPasteCase, value);
        }

        /// <summary>
        /// Must be true to display as Modaldialog (otherwise as nomal Userdialog)
        /// </summary>
        public bool ModalModeActive => true;

        public event SubmitEventHandler? OnSubmit;

        [RamphastosCommand]
        public void SubmitCommand()
        {
            try
            {
                // With no subscriber the command does nothing, and any exception thrown by a
                // subscriber is caught below and reported under the Device module.
                if(OnSubmit is null)
                    return;

                OnSubmit(new SubmitEventArgs());
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Device, nameof(SubmitCommand));
            }
        }

        public void InitForPaste(string myLabel)
        {
            // The label and mode are set before the text, and ErrorMessage is cleared, so a reused
            // instance carries nothing over from an earlier copy or paste.
            CopyPasteStringLabel = myLabel;
            IsPasteCase = true;
            CopyPasteString = "";
            ErrorMessage = null;
        }

        public void InitForCopy(string myLabel, string myText)
        {
            CopyPasteStringLabel = myLabel;
            IsPasteCase = false;
            CopyPasteString = myText;
            ErrorMessage = null;
        }

    }
}

/*
 * Shows dialogs that the DRADETEC dispenser requests as application message boxes, and reports the
 * pressed button back to the dispenser. DialogShow and DialogClose re-post themselves onto the
 * first open form's thread when called from another thread, so the set of open dialog ids is only
 * touched there. DialogShow adds its id before showing the box and reports a button only if the id
 * is still in the set afterwards. DialogClose removes the id, so a box the dispenser closes itself
 * sends no button back. ShowMessage is a separate static path for one-off result messages that the
 * user can silence.
 */
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Ui.Message.MessageBoxEx;
using Selratia.Localization.Abstractions;
using log4net;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRADETEC;

namespace Selratia.Dispenser.Driver
{
    /// <summary>
    /// Shows the machine's dialogs as message boxes keyed "DRADETEC-" plus the dialog id, and reports
    /// the pressed button index back to the dispenser.
    /// </summary>
    class Dialogs
    {
        private readonly Dispenser2 dradetecDispenser;
        /// <summary>
        /// Holds the ids of boxes shown by DialogShow that have not yet been answered or closed
        /// through DialogClose.
        /// </summary>
        private readonly ISet<int> openDialogIDs;

        public Dialogs(Dispenser2 dradetecDispenser)
        {
            this.dradetecDispenser = dradetecDispenser;
            this.openDialogIDs = new HashSet<int>();
        }

        internal delegate void DialogCloseDelegate(int dialogId);

        internal void DialogClose(int dialogId)
        {
            Log.Info("DRADETEC DialogClose");
            // BeginInvoke queues the call and returns at once, so the dispenser's thread does not
            // wait. When no form is open, the call runs on the current thread.
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                Application.OpenForms[0].BeginInvoke(new DialogCloseDelegate(DialogClose), new object[] { dialogId });
                return;
            }

            // The id leaves the set before the box is deleted. When DialogShow later checks the
            // set, it finds the id gone and reports no button.
            this.openDialogIDs.Remove(dialogId);
            MessageBoxExManager.DeleteMessageBox("DRADETEC-" + dialogId);
        }

        internal delegate void DialogShowDelegate(int dialogId, int msgId, string msgText, object buttons, TMessageIcon icon);

        internal void DialogShow(int dialogId, int msgId, string msgText, object buttons, TMessageIcon icon)
        {
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                Application.OpenForms[0].BeginInvoke(new DialogShowDelegate(DialogShow),
                    new object[] { dialogId, msgId, msgText, buttons, icon });
                return;
            }

            // The same "DRADETEC-" plus id key is used by DialogClose, so both methods address the
            // same box.
            var msgBox = MessageBoxExManager.GetOrCreateMessageBox("DRADETEC-" + dialogId);
            msgBox.Caption = "DRADETEC - " + msgId;
            msgBox.Text = msgText;

            // A button's result is its index in the array. For buttons {"Yes","No"}, pressing No
            // sends 1 to SetDialogButtonPressed.
            string[] arrayButtons = buttons as string[];
            for (int i = 0; i < arrayButtons.Length; i++)
            {
                MessageBoxExResult result = new MessageBoxExResult(i);
                MessageBoxExButton button = new MessageBoxExButton(arrayButtons[i], result);

                Log.Info("button: " + arrayButtons[i]);
                msgBox.AddButton(button);
            }

            // Icon values other than these four leave the box's icon as it was.
            switch (icon)
            {
                case TMessageIcon.tmiConfirmation:
                    msgBox.Icon = MessageBoxExIcon.Question;
                    break;
                case TMessageIcon.tmiHand:
                    msgBox.Icon = MessageBoxExIcon.Warning;
                    break;
                case TMessageIcon.tmiInformation:
                    msgBox.Icon = MessageBoxExIcon.Information;
                    break;
                case TMessageIcon.tmiExclamation:
                    msgBox.Icon = MessageBoxExIcon.Error;
                    msgBox.PlayAlertSound = true;
                    break;
            }

            this.openDialogIDs.Add(dialogId);
            MessageBoxExResult result2 = msgBox.Show();

            // Dialog is still open, user closed form
            if ((this.dradetecDispenser != null) && this.openDialogIDs.Contains(dialogId))
            {
                Log.Info("DRADETEC dialog pressed button: " + result2.Button);
                this.dradetecDispenser.SetDialogButtonPressed(dialogId, (int)result2.Button);

                this.openDialogIDs.Remove(dialogId);
            }
        }

        internal delegate void ShowMessageDelegate(string actionString, int resultCode, string errorText);

        public static void ShowMessage(string actionString, int resultCode, string errorText)
        {
            // Invoke, unlike the BeginInvoke in the dialog methods, makes the caller wait until
            // the message has been handled on the UI thread.
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                Application.OpenForms[0].Invoke(new ShowMessageDelegate(ShowMessage), new object[] { actionString, resultCode, errorText });
                return;
            }
            // Silencing applies to each pair of action and result code. For example, action "Init"
            // with code 3 gives the key "Init-3", and other codes for "Init" still show.
            string messageHash = actionString + "-" + resultCode;

            Log.Info("DRADETEC Dispenser " + actionString + ", " + resultCode + ", " + errorText);
            if (!UserSettings.Instance.IsMessageActive(messageHash))
                return;

            // An empty or null error text is only logged. Code 0 gets an information icon, and any
            // other code a warning.
            if (!string.IsNullOrEmpty(errorText))
            {
                var msgBox = MessageBoxExManager.GetOrCreateMessageBox();
                msgBox.Caption = actionString;
                msgBox.Text = errorText;
                msgBox.AddButton(MessageBoxExButtons.Ok);
                msgBox.Icon = (resultCode == 0) ? MessageBoxExIcon.Information : MessageBoxExIcon.Warning;
                msgBox.SaveResponseText = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("DONT_TELL_ME_AGAIN");
                msgBox.AllowSaveResponse = true;
                msgBox.Show();

                // Ticking the save-response box switches the key off, so later calls with the same
                // action and code stop at the IsMessageActive check.
                if (msgBox.SaveResponse)
                {
                    UserSettings.Instance.SetMessageState(messageHash, false);
                }
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(Dialogs));
    }
}

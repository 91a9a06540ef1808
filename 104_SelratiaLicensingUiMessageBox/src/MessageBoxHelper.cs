/*
 * Shows the licensing UI's modal message boxes (error, warning, information and several kinds of
 * question) through DevExpress XtraMessageBox or the custom MessageBoxEx dialog, and shows a
 * separate form for fatal errors. A lazily created singleton holds the main form used by the
 * fatal-error path and installs a DevExpress localizer, while the dialog-building *Message methods
 * are static and share the OmitDialog switch. Public wrappers fix a caption and pack optional
 * placeholders into an array, then call a *Message method. That method checks OmitDialog, usually
 * re-runs itself on the UI thread through Control.Invoke, formats the text with string.Format and
 * shows the dialog. Question methods return a DialogResult or a MessageBoxExResult; the latter
 * also carries the "don't ask again" choice and an edited name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Localization;
using Selratia.Licensing.Logging;
using Selratia.Licensing.Ui.ConcreteImplementation;
using Selratia.Licensing.Ui.MessageBox.DevExpressTranslation;
using Selratia.Licensing.Ui.MessageBox.MessageBoxEx;
using DevExpress.Utils.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Extensions.Logging;

namespace Selratia.Licensing.Ui.MessageBox
{
    public class MessageBoxHelper
    {
        private static readonly ILogger Log = LicensingLogging.CreateLogger<MessageBoxHelper>();
        /// <summary>
        /// Static switch read by every *Message method below (ShowFatalErrorForm does not read it):
        /// when true no box appears, the text is at most logged, and question methods return a
        /// fixed result instead of asking.
        /// </summary>
        public static bool OmitDialog;
        /// <summary>
        /// Backing field for Instance; stays null until Instance is first read.
        /// </summary>
        private static MessageBoxHelper instance;
        /// <summary>
        /// Owner of the fatal-error form and the control used for BeginInvoke from background
        /// threads; null until a caller sets ApplicationMainForm.
        /// </summary>
        private System.Windows.Forms.Form applicationMainForm;

        /// <summary>
        /// Replaces the global DevExpress localizer with a Translator, so DevExpress editor strings
        /// come from it from then on. The static message methods never touch Instance, so calling
        /// them alone does not install it.
        /// </summary>
        private MessageBoxHelper()
        {
            Localizer.Active =
                (XtraLocalizer<StringId>)new Translator();
        }

        /// <summary>
        /// Creates the helper on the first read and returns that same object on later reads; that
        /// first read is what runs the constructor's localizer setup.
        /// </summary>
        public static MessageBoxHelper Instance => instance ?? (instance = new MessageBoxHelper());

        public Form ApplicationMainForm
        {
            [DebuggerStepThrough]
            get => applicationMainForm;
            [DebuggerStepThrough]
            set => applicationMainForm = value;
        }

        /// <summary>
        /// Logs the exception at error level, then shows the fatal-error UI unless it is a
        /// ThreadAbortException, which is logged only.
        /// </summary>
        public void FatalError(Exception? ex, IColibriVersionProvider versionProvider, ILicenseManager licenseManager)
        {                        
            Log.LogError(ex, "Fatal");
            if (ex is not ThreadAbortException) NewErrorMessage(ex, versionProvider, licenseManager);
        }

        /// <summary>
        /// Chooses how to show the fatal error from the calling thread. A background thread hands
        /// the form to the main form's thread when possible and otherwise falls back to the generic
        /// error box. Any other thread shows the form itself.
        /// </summary>
        private void NewErrorMessage(Exception ex, IColibriVersionProvider versionProvider, ILicenseManager licenseManager)
        {
            try
            {
                if (Thread.CurrentThread.IsBackground)
                {
                    if (applicationMainForm != null && applicationMainForm.InvokeRequired)
                    {
                        // Order must match ShowFatalErrorForm's parameters; the leading null fills
                        // its unused sender slot.
                        var param = new object [] { null, new ExceptionEventArgs(ex), versionProvider, licenseManager };
                        // BeginInvoke queues the form on the main form's thread and returns at
                        // once, so the background thread does not wait. Anything the form throws
                        // later is not caught by this try.
                        applicationMainForm.BeginInvoke(new ExceptionEventHandler(ShowFatalErrorForm),param);
                    }
                    else
                    {
                        // No main form to marshal to, so only the fixed fatal text is shown,
                        // without exception details; ErrorMessage does its own marshalling through
                        // the first open form.
                        ErrorMessage(Literals.FATAL_ERROR_TEXT, Literals.FATAL_ERROR_CAPTION, null);
                    }
                }
                else
                {
                    // Not a background thread: the form is shown directly on the calling thread.
                    ShowFatalErrorForm(null, new ExceptionEventArgs(ex), versionProvider, licenseManager);
                }
            }
            catch (Exception)
            {
                ErrorMessage(Literals.FATAL_ERROR_TEXT, Literals.FATAL_ERROR_CAPTION, null);
            }
        }

        /// <summary>
        /// Fills a new FatalErrorForm with the version provider, license manager and exception,
        /// then shows it modally, owned by the main form when one is set. The form is disposed once
        /// the dialog closes.
        /// </summary>
        private void ShowFatalErrorForm(object sender, ExceptionEventArgs exceptionEventArgs, IColibriVersionProvider versionProvider, ILicenseManager licenseManager)
        {
            var fatalErrorForm = new FatalErrorForm();           
            fatalErrorForm.VersionProvider = versionProvider;
            fatalErrorForm.LicenseManager = licenseManager;
            fatalErrorForm.Exception = exceptionEventArgs.Exception;
            
            if (applicationMainForm != null)
            {
                fatalErrorForm.ShowDialog(applicationMainForm);
            }
            else
            {
                fatalErrorForm.ShowDialog();
            }
            fatalErrorForm.Dispose();
        }

        /// <summary>
        /// Shows an error box with the standard error title and no placeholders.
        /// </summary>
        public void Error(string message)
        {
            ErrorMessage(message, Literals.ERROR_TITLE, null);
        }

        public void ErrorWithCaption(string message, string caption)
        {
            ErrorMessage(message, caption, null);
        }

        public void Warning(string message)
        {
            WarningMessage(message, Literals.WARNING, null);
        }

        public void WarningWithCaption(string message, string caption)
        {
            WarningMessage(message, caption, null);
        }

        /// <summary>
        /// Placeholders fill {0}, {1}, ... through string.Format; for example, "File {0} missing"
        /// with "a.txt" shows "File a.txt missing".
        /// </summary>
        public void Warning(string message, string placeHolder0)
        {
            WarningMessage(message, Literals.WARNING, new object[] {placeHolder0});
        }

        public void Warning(string message, string placeHolder0, string placeHolder1)
        {
            WarningMessage(message, Literals.WARNING, new object[] {placeHolder0, placeHolder1});
        }

        public void Warning(string message, string placeHolder0, string placeHolder1, string placeHolder2)
        {
            WarningMessage(message, Literals.WARNING, new object[] {placeHolder0, placeHolder1, placeHolder2});
        }

        /// <summary>
        /// The two nulls bind to the two-placeholder string overload, so the text always goes
        /// through string.Format with two null arguments: {0} and {1} become empty, and any other
        /// brace in the message is read as format syntax.
        /// </summary>
        public void Information(string message)
        {
            Information(message, null, null);
        }

        /// <summary>
        /// The box is owned by parent; InfoMessage also invokes on parent's thread when needed.
        /// </summary>
        public void Information(string message, Form parent)
        {
            InfoMessage(message, Literals.INFORMATION, null, parent);
        }

        public void InformationWithCaption(string message, string caption)
        {
            InfoMessage(message, caption, null, null);
        }

        public void Information(string message, string placeHolder0)
        {
            InfoMessage(message, Literals.INFORMATION, new object[] { placeHolder0 }, null);
        }

        public void Information(string message, string placeHolder0, string placeHolder1)
        {
            InfoMessage(message, Literals.INFORMATION, new object[] {placeHolder0, placeHolder1}, null);
        }

        /// <summary>
        /// The array is passed as is; null or empty means the text is shown unformatted.
        /// </summary>
        public void Information(string message, object[] placeHolders)
        {
            InfoMessage(message, Literals.INFORMATION, placeHolders, null);
        }

        /// <summary>
        /// Shows an OK box with a "don't show again" check box. The result's SaveAnswer is true
        /// when the box was ticked.
        /// </summary>
        public MessageBoxExResult InformationShowAgain(string message, Form parent)
        {
            return InfoShowAgainMessage(message, Literals.INFORMATION, null);
        }

        /// <summary>
        /// Asks with OK and Cancel under the standard question caption. When OmitDialog is set, the
        /// answer is DialogResult.OK without asking.
        /// </summary>
        public DialogResult OkCancelQuestion(string message)
        {          
            return OkCancelQuestionMessage(message, Literals.QUESTION, null);
        }

        public DialogResult OkCancelQuestion(string message, string placeHolder0)
        {           
            return OkCancelQuestionMessage(message, Literals.QUESTION, new object[] { placeHolder0 });
        }

        public DialogResult OkCancelQuestionWithCaption(string message, string caption)
        {           
            return OkCancelQuestionMessage(message, caption, null);
        }

        /// <summary>
        /// Same question, with the box owned by parent; marshalling still goes through the first
        /// open form.
        /// </summary>
        public DialogResult OkCancelQuestionWithCaption(string message, string caption, Form parent)
        {
            return OkCancelQuestionMessage(message, caption, null, parent);         
        }

        /// <summary>
        /// Matches YesNoQuestion(string) so that method can be passed to Control.Invoke.
        /// </summary>
        public delegate DialogResult YesNoQuestionDelegate(string message);

        /// <summary>
        /// Asks a yes/no question on the thread that owns mainThreadControl and returns the answer
        /// to the calling thread.
        /// </summary>
        public DialogResult YesNoQuestionInvoked(Control mainThreadControl, string message)
        {
            DialogResult returnValue;
            if (mainThreadControl.InvokeRequired)
            {
                // Invoke blocks this thread until the user answers, then returns the result boxed
                // as object, which is unboxed here.
                returnValue = (DialogResult)mainThreadControl.Invoke(new YesNoQuestionDelegate(YesNoQuestion), new object[] { message });
            }
            else
            {
                // Already on the control's thread, so the question is asked directly.
                returnValue = YesNoQuestionMessage(message, Literals.QUESTION, null);
            }
            return returnValue;
        }
        public DialogResult YesNoQuestion(string message)
        {
            return YesNoQuestionMessage(message, Literals.QUESTION, null);
        }

        public delegate MessageBoxExResult YesAllYesNoQuestionDelegate(string message);

        /// <summary>
        /// Same pattern as YesNoQuestionInvoked, for the yes/no question with a "don't ask me
        /// again" box.
        /// </summary>
        public MessageBoxExResult YesAllYesNoQuestionInvoked(Control mainThreadControl, string message)
        {
            MessageBoxExResult returnValue;
            if (mainThreadControl.InvokeRequired)
            {
                returnValue = (MessageBoxExResult)mainThreadControl.Invoke(new YesAllYesNoQuestionDelegate(YesAllYesNoQuestion), new object[] { message });
            }
            else
            {
                returnValue = YesAllYesNoQuestion(message);
            }
            return returnValue;
        }
        public MessageBoxExResult YesAllYesNoQuestion(string message)
        {
            return YesAllYesNoQuestionMessage(message, Literals.QUESTION, null);
        }

        /// <summary>
        /// Asks with Cancel and Rename buttons and a text box pre-filled with name; the edited name
        /// comes back in Renamed.
        /// </summary>
        public MessageBoxExResult CancelAllCancelRenameQuestion(string message, string name)
        {
            return CancelAllCancelRenameQuestionMessage(message, Literals.QUESTION, null, name);
        }

        /// <summary>
        /// Like CancelAllCancelRenameQuestion, but the check-box state is returned for either
        /// button.
        /// </summary>
        public MessageBoxExResult CancelAllCancelRenameAllRenameQuestion(string message, string name)
        {
            return CancelAllCancelRenameAllRenameQuestionMessage(message, Literals.QUESTION, null, name);
        }

        /// <summary>
        /// Asks with Yes, No and Cancel; OmitDialog makes it return DialogResult.OK.
        /// </summary>
        public DialogResult YesNoCancelQuestionWithCaption(string message, string caption)
        {
            return YesNoCancelQuestionMessage(message, caption, null);
        }


        /// <summary>
        /// A single string argument binds to this overload rather than the params one.
        /// </summary>
        public DialogResult YesNoQuestion(string message, string placeHolder0)
        {        
            return YesNoQuestionMessage(message, Literals.QUESTION, new object[] { placeHolder0 });
        }

        /// <summary>
        /// Takes any number of placeholders, for example YesNoQuestion("Delete {0} of {1}?", 3,
        /// 10).
        /// </summary>
        public DialogResult YesNoQuestion(string message, params object[] placeHolders)
        {
            return YesNoQuestionMessage(message, Literals.QUESTION, placeHolders);
        }        

        /// <summary>
        /// Joins the items with a '\n' after each one, the last included, so ["a", "b"] gives
        /// "a\nb\n".
        /// </summary>
        public static string CreateString(IEnumerable<string> strings)
        {
            var stringBuilder = new StringBuilder();
            foreach (var item in strings)
            {
                stringBuilder.Append(item);
                stringBuilder.Append('\n');
            }

            // Null only when the sequence yields no items; a sequence of empty strings still gives
            // newlines.
            if (stringBuilder.Length != 0)
            {
                return stringBuilder.ToString();
            }

            return null;            
        }

        /// <summary>
        /// Shows an OK warning box, or only logs the text when OmitDialog is set.
        /// </summary>
        private static void WarningMessage(string warningText, string caption, object[] placeHolders)
        {
            if (OmitDialog)
            {
                Log.LogWarning("MessageBoxHelper.WarningMessage not showing because OMIT_DIALOG! {Text}", warningText);
                return;
            }
            // Only the first open form is checked. When it belongs to another thread, the call is
            // re-run there.
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                Log.LogInformation("MessageBoxHelper.WarningMessage not main thread -> Invoke()");

                var param = new object[] {warningText, caption, placeHolders};
                // Invoke is synchronous. On the UI thread the re-run finds InvokeRequired false
                // and takes the else branch.
                Application.OpenForms[0].Invoke(new WarningMessageDelegate(WarningMessage), param);
            }
            else
            {
                // Formatting happens only when there are placeholders; otherwise braces in the
                // text are shown literally.
                if (placeHolders != null && placeHolders.Length > 0)
                {
                    warningText = string.Format(warningText, placeHolders);
                }

                Log.LogInformation("WarningMessage: {Text}", warningText);
                XtraMessageBox.Show(warningText, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Public and static, and unlike the other question methods it does not marshal to the UI
        /// thread. When OmitDialog is set it returns DialogResult.OK, which is neither Yes nor No,
        /// so a caller testing for Yes sees a "not yes" answer.
        /// </summary>
        public static DialogResult YesNoQuestionMessage(string questionText, string caption, object[] placeHolders)
        {
            if (OmitDialog)
            {
                Log.LogInformation("MessageBoxHelper.YesNoQuestionMessage not showing because OMIT_DIALOG! {Text}", questionText);
                return DialogResult.OK;
            }

            if (placeHolders != null && placeHolders.Length > 0)
            {
                questionText = string.Format(questionText, placeHolders);
            }

            Log.LogInformation("YesNoQuestionMessage: {Text}", questionText);
            // Sounds a beep through MessageBoxExForm before the box opens.
            MessageBoxExForm.MessageBeep(0x00000020);
            var returnValue = XtraMessageBox.Show(questionText, caption, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            Log.LogInformation("YesNoQuestionMessage: -> {Text}", returnValue);
            return returnValue;
        }

        /// <summary>
        /// Asks yes/no with a "don't ask me again" check box. The button comes back in the
        /// MessageBoxExResult, and SaveAnswer is true when the box was ticked.
        /// </summary>
        private static MessageBoxExResult YesAllYesNoQuestionMessage(string questionText, string caption, object[] placeHolders)
        {
            if (OmitDialog)
            {
                Log.LogInformation("MessageBoxHelper.YesAllYesNoQuestionMessage not showing because OMIT_DIALOG! {Text}", questionText);
                // Suppressed dialogs answer with the Ok button value, not Yes or No.
                return new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Ok);
            }
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                // Re-runs on the first open form's thread and returns that call's result.
                return (MessageBoxExResult)Application.OpenForms[0].Invoke(new YesAllYesNoQuestionMessageDelegate(YesAllYesNoQuestionMessage), new object[] { questionText, caption, placeHolders });
            }

            if (placeHolders != null && placeHolders.Length > 0)
            {
                questionText = string.Format(questionText, placeHolders);
            }

            // The check box is shown only because AllowSaveResponse is set, with SaveResponseText
            // as its label.
            MessageBoxEx.MessageBoxEx messageEx = new MessageBoxEx.MessageBoxEx();
            messageEx.Caption = caption;
            messageEx.Text = questionText;
            messageEx.AddButtons(MessageBoxButtons.YesNo);
            messageEx.Icon = MessageBoxExIcon.Question;
            messageEx.SaveResponseText = Literals.DONT_ASK_ME_AGAIN;
            messageEx.AllowSaveResponse = true;

            Log.LogInformation("YesAllYesNoQuestionMessage: {Text}", questionText);
            MessageBoxExResult returnValue = messageEx.Show();
            // SaveAnswer is only ever set to true here; when the box is unticked it keeps whatever
            // value Show returned.
            if (messageEx.SaveResponse)
                returnValue.SaveAnswer = true;

            Log.LogInformation("YesAllYesNoQuestionMessage: -> {Button}", returnValue.Button);
            return returnValue;
        }

        /// <summary>
        /// Asks with Cancel and Rename buttons plus a rename text box. When OmitDialog is set it
        /// returns Cancel without logging.
        /// </summary>
        private static MessageBoxExResult CancelAllCancelRenameQuestionMessage(string questionText, string caption, object[] placeHolders, string name)
        {
            if (OmitDialog)
            {
                return new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Cancel);
            }
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                return (MessageBoxExResult)Application.OpenForms[0].Invoke(new CancelAllCancelRenameQuestionMessageDelegate(CancelAllCancelRenameQuestionMessage), new object[] { questionText, caption, placeHolders, name });
            }

            if (placeHolders != null && placeHolders.Length > 0)
            {
                questionText = string.Format(questionText, placeHolders);
            }

            MessageBoxEx.MessageBoxEx messageEx = new MessageBoxEx.MessageBoxEx();
            messageEx.Caption = caption;
            messageEx.Text = questionText;
            // Cancel maps to MessageBoxExResult.Cancel and Rename to Userdef1; callers tell the
            // buttons apart by these values.
            MessageBoxExButton cancelButton = new MessageBoxExButton(Literals.CANCEL, MessageBoxExResult.Cancel);
            messageEx.AddButton(cancelButton);
            MessageBoxExButton renameButton = new MessageBoxExButton(Literals.RENAME, MessageBoxExResult.Userdef1);
            messageEx.AddButton(renameButton);
            messageEx.Icon = MessageBoxExIcon.Question;
            messageEx.SaveResponseText = Literals.DONT_ASK_ME_AGAIN;
            messageEx.AllowSaveResponse = true;

            // The text box starts with the current name, so the user edits it rather than typing
            // from scratch.
            TextEdit renameTextEdit = new TextEdit();
            renameTextEdit.Text = name;
            messageEx.AddRenameTextEdit(renameTextEdit);
            MessageBoxExResult returnValue = messageEx.Show();
            // The ticked box counts only together with Cancel; a Rename answer always gets
            // SaveAnswer false, even when the box was ticked.
            if (messageEx.SaveResponse && Equals(returnValue, MessageBoxExResult.Cancel))
            {
                returnValue.SaveAnswer = true;
            }
            else
            {
                returnValue.SaveAnswer = false;
            }
            // The edited name is copied only for the Rename button; after Cancel, Renamed is left
            // as Show returned it.
            if (Equals(returnValue, MessageBoxExResult.Userdef1))
            {
                returnValue.Renamed = messageEx.Renamed;
            }
            return returnValue;
        }

        /// <summary>
        /// Same dialog as CancelAllCancelRenameQuestionMessage, differing only in how SaveAnswer is
        /// set.
        /// </summary>
        private static MessageBoxExResult CancelAllCancelRenameAllRenameQuestionMessage(string questionText, string caption, object[] placeHolders, string name)
        {
            if (OmitDialog)
            {
                return new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Cancel);
            }
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                return (MessageBoxExResult)Application.OpenForms[0].Invoke(new CancelAllCancelRenameAllRenameQuestionMessageDelegate(CancelAllCancelRenameAllRenameQuestionMessage), new object[] { questionText, caption, placeHolders, name });
            }

            if (placeHolders != null && placeHolders.Length > 0)
            {
                questionText = string.Format(questionText, placeHolders);
            }

            MessageBoxEx.MessageBoxEx messageEx = new MessageBoxEx.MessageBoxEx();
            messageEx.Caption = caption;
            messageEx.Text = questionText;
            MessageBoxExButton cancelButton = new MessageBoxExButton(Literals.CANCEL, MessageBoxExResult.Cancel);
            messageEx.AddButton(cancelButton);
            MessageBoxExButton renameButton = new MessageBoxExButton(Literals.RENAME, MessageBoxExResult.Userdef1);
            messageEx.AddButton(renameButton);
            messageEx.Icon = MessageBoxExIcon.Question;
            messageEx.SaveResponseText = Literals.DONT_ASK_ME_AGAIN;
            messageEx.AllowSaveResponse = true;

            TextEdit renameTextEdit = new TextEdit();
            renameTextEdit.Text = name;
            messageEx.AddRenameTextEdit(renameTextEdit);
            MessageBoxExResult returnValue = messageEx.Show();
            // Here the check box is reported for both buttons, so Rename with the box ticked comes
            // back as SaveAnswer true.
            returnValue.SaveAnswer = messageEx.SaveResponse;
            if (Equals(returnValue, MessageBoxExResult.Userdef1))
            {
                returnValue.Renamed = messageEx.Renamed;
            }
            return returnValue;
        }

        /// <summary>
        /// Shows Yes, No and Cancel on the calling thread; when OmitDialog is set it returns
        /// DialogResult.OK.
        /// </summary>
        private static DialogResult YesNoCancelQuestionMessage(string questionText, string caption, object[] placeHolders)
        {
            if (OmitDialog)
            {
                return DialogResult.OK;
            }

            if (placeHolders != null && placeHolders.Length > 0)
            {
                questionText = string.Format(questionText, placeHolders);
            }

            var returnValue = XtraMessageBox.Show(questionText, caption, MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            return returnValue;
        }


        /// <summary>
        /// Unowned variant: forwards with a null parent.
        /// </summary>
        private static DialogResult OkCancelQuestionMessage(string questionText, string caption, object[] placeHolders)
        {
            return OkCancelQuestionMessage(questionText, caption, placeHolders, null);
        }

        /// <summary>
        /// Shows an OK/Cancel question owned by parent, re-running on the first open form's thread
        /// first when that form needs Invoke.
        /// </summary>
        private static DialogResult OkCancelQuestionMessage(string questionText, string caption, object[] placeHolders, Form parent)
        {                                    
            if (OmitDialog)
            {
                return DialogResult.OK;
            }
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                return (DialogResult)Application.OpenForms[0].Invoke(new OkCancelQuestionMessageDelegate(OkCancelQuestionMessage), new object[] { questionText, caption, placeHolders, parent });
            }

            if (placeHolders != null && placeHolders.Length > 0)
            {
                questionText = string.Format(questionText, placeHolders);
            }

            var returnValue = XtraMessageBox.Show(parent, questionText, caption, MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            
            return returnValue;
        }

        /// <summary>
        /// Shows an OK information box. checkInvokeRequired is true for outside callers and false
        /// only for the re-run this method queues on the UI thread.
        /// </summary>
        private static void InfoMessage(string infoText, string caption, object[] placeHolders, Form parent,
            bool checkInvokeRequired = true)
        {
            if (OmitDialog)
            {
                Log.LogWarning("MessageBoxHelper.InfoMessage not showing because OMIT_DIALOG! {Text}", infoText);
                return;
            }
            // Without an explicit owner, the first open form becomes both the owner and the
            // marshalling target.
            if (parent == null && Application.OpenForms.Count > 0)
            {
                parent = Application.OpenForms[0];
            }
            if (parent != null && parent.InvokeRequired && checkInvokeRequired)
            {
                // Passing false as the last argument makes the UI-thread run skip the
                // InvokeRequired check and show the box straight away.
                var param = new object [] {infoText, caption, placeHolders, parent, false};
                parent.Invoke(new InfoMessageDelegate(InfoMessage), param);
            }
            else
            {
                if (placeHolders != null && placeHolders.Length > 0)
                {
                    infoText = string.Format(infoText, placeHolders);
                }

                Log.LogInformation("InfoMessage: {Text}", infoText);
                XtraMessageBox.Show(parent, infoText, caption, MessageBoxButtons.OK, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// OK box with a "don't show again" check box. Marshals and formats like the other
        /// MessageBoxEx questions and reports the tick through SaveAnswer.
        /// </summary>
        private static MessageBoxExResult InfoShowAgainMessage(string questionText, string caption, object[] placeHolders)
        {
            if (OmitDialog)
            {
                Log.LogInformation("MessageBoxHelper.InfoShowAgainMessage not showing because OMIT_DIALOG! {Text}", questionText);
                // Suppressed dialogs return Ok, and SaveAnswer is not set here.
                return new MessageBoxExResult(MessageBoxExResult.ButtonEnum.Ok);
            }
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                return (MessageBoxExResult)Application.OpenForms[0].Invoke(new InfoShowAgainMessageDelegate(InfoShowAgainMessage), new object [] { questionText, caption, placeHolders });
            }

            if (placeHolders != null && placeHolders.Length > 0)
            {
                questionText = string.Format(questionText, placeHolders);
            }

            MessageBoxEx.MessageBoxEx messageEx = new MessageBoxEx.MessageBoxEx();
            messageEx.Caption = caption;
            messageEx.Text = questionText;
            messageEx.AddButtons(MessageBoxButtons.OK);
            messageEx.Icon = MessageBoxExIcon.Question;
            messageEx.SaveResponseText = Literals.DontShowAgain;
            messageEx.AllowSaveResponse = true;
            Log.LogInformation("InfoShowAgainMessage: {Text}", questionText);
            MessageBoxExResult returnValue = messageEx.Show();
            if (messageEx.SaveResponse)
                returnValue.SaveAnswer = true;

            Log.LogInformation("InfoShowAgainMessage: -> {Button}", returnValue.Button);
            return returnValue;
        }

        /// <summary>
        /// Shows an OK error box, or only logs a warning when OmitDialog is set. It also serves as
        /// the fallback for the fatal-error path.
        /// </summary>
        private static void ErrorMessage(string errorText, string caption, object[] placeHolders)
        {
            if (OmitDialog)
            {
                Log.LogWarning("MessageBoxHelper.ErrorMessage not showing because OMIT_DIALOG! {Text}", errorText);
                return;
            }
            if (Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                Log.LogInformation("MessageBoxHelper.ErrorMessage not main thread -> Invoke()");

                var param = new object[] {errorText, caption, placeHolders};
                // Invoke blocks the calling thread until the user closes the box on the UI thread.
                Application.OpenForms[0].Invoke(new ErrorMessageDelegate(ErrorMessage), param);
            }
            else
            {
                if (placeHolders != null && placeHolders.Length > 0)
                {
                    errorText = string.Format(errorText, placeHolders);
                }

                Log.LogInformation("ErrorMessage: {Text}", errorText);
                XtraMessageBox.Show(errorText, caption, MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The delegates below mirror the *Message signatures so those methods can be re-run
        /// through Control.Invoke with their arguments packed in an object array.
        /// </summary>
        public delegate MessageBoxExResult CancelAllCancelRenameAllRenameQuestionMessageDelegate(string questionText, string caption, object[] placeHolders, string name);

        public delegate MessageBoxExResult CancelAllCancelRenameQuestionMessageDelegate(string questionText, string caption, object[] placeHolders, string name);

        private delegate void ErrorMessageDelegate(string errorText, string caption, object[] placeHolders);

        /// <summary>
        /// The default value has no effect through Invoke, because InfoMessage always passes all
        /// five arguments.
        /// </summary>
        private delegate void InfoMessageDelegate(string infoText, string caption, object[] placeHolders, Form parent, bool checkInvokeRequired = true);

        private delegate MessageBoxExResult InfoShowAgainMessageDelegate(string questionText, string caption, object[] placeHolders);

        private delegate DialogResult OkCancelQuestionMessageDelegate(string questionText, string caption, object[] placeHolders, Form parent);

        private delegate void WarningMessageDelegate(string warningText, string caption, object[] placeHolders);

        private delegate MessageBoxExResult YesAllYesNoQuestionMessageDelegate(string questionText, string caption, object[] placeHolders);
    }
}

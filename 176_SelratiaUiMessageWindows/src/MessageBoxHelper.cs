/*
 * Shows the application's modal dialogs: warnings, information, errors, several question boxes and
 * a fatal-error form, built on DevExpress XtraMessageBox or the MessageBoxEx wrapper. Public
 * instance methods take literal keys, resolve text and caption through Literals, and pass them to
 * private static workers. The workers apply string.Format placeholders, pick an owner form, log
 * the text and the chosen button, and show the box. Most workers first check whether
 * Application.OpenForms[0] needs Invoke and, if so, re-enter themselves on that form's thread. The
 * shared state is the lazily created singleton, the ApplicationMainForm set from outside for fatal
 * errors, and the static logger.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selratia.Domain.Abstractions;
using Factory = Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Message.MessageBoxEx;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Ui.Message.Windows
{
	public class MessageBoxHelper
	{
		/// <summary>
		/// Each delegate matches the signature of the worker it re-enters, so Control.Invoke can
		/// call that worker again on the UI thread with the same arguments.
		/// </summary>
		private delegate void WarningMessageDelegate(string warningText, string caption, object[] placeHolders, Form parent);
		private delegate void InfoMessageDelegate(string infoText, string caption, object[] placeHolders, Form parent, bool checkInvokeRequired = true);
		private delegate DialogResult OKCancelQuestionMessageDelegate(string questionText, string caption, object[] placeHolders, Form parent);
		private delegate void ErrorMessageDelegate(string errorText, string caption, object[] placeHolders);
		private delegate MessageBoxExResult YesNoCustomWarningMessageDelegate(string questionText, string caption, string customAction, object[] placeHolders);
		private delegate MessageBoxExResult InfoShowAgainMessageDelegate(string questionText, string caption, object[] placeHolders);
		private delegate MessageBoxExResult YesAllYesNoQuestionMessageDelegate(string questionText, string caption, object[] placeHolders);
		private delegate MessageBoxExResult CancelAllCancelRenameQuestionMessageDelegate(string questionText, string caption, object[] placeHolders, string name);
		private delegate MessageBoxExResult CancelAllCancelRenameAllRenameQuestionMessageDelegate(string questionText, string caption, object[] placeHolders, string name);
		private delegate MessageBoxExResult YesNoCheckboxQuestionMessageMessageDelegate(string questionText, string caption, string checkboxText);
		private delegate DialogResult YesNoQuestionDelegate(string message);
		private delegate MessageBoxExResult YesAllYesNoQuestionDelegate(string message);

		#region Singleton

		/// <summary>
		/// Created on the first read of Instance and reused by every caller afterwards.
		/// </summary>
		private static MessageBoxHelper instance;

		/// <summary>
		/// Setting Localizer.Active here changes a static property, so it happens once, when the
		/// singleton is first built. The logger is null when no object factory exists at this
		/// point.
		/// </summary>
		private MessageBoxHelper()
		{
			Localizer.Active = new Translator();
			loggerHelper = Factory.ServiceLocator.ObjectFactory?.Create<ILoggerHelper>();
			literals = Literals.Instance;
		}

		public static MessageBoxHelper Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new MessageBoxHelper();
				}
				return instance;
			}
		}

		#endregion

		/// <summary>
		/// Used only by the fatal-error path, as the Invoke target for background threads and as
		/// the owner of the fatal form. It stays null until a caller sets ApplicationMainForm, and
		/// until then that path falls back to plain error boxes.
		/// </summary>
		private Form applicationMainForm;

		public Form ApplicationMainForm
		{
			set
			{
				applicationMainForm = value;
			}
		}

		private readonly ILoggerHelper loggerHelper;
		private readonly Literals literals;

		/// <summary>
		/// Logs first so the exception is recorded even if showing a window fails. Logging is
		/// skipped when loggerHelper is null, which happens when no object factory was set at construction.
		/// </summary>
		public void FatalError(Exception ex)
		{
			// ThreadAbortException is still logged but shows no window.
			loggerHelper?.LogException(log, "Fatal", ex);
			if(ex is not ThreadAbortException)
			{
				NewErrorMessage(ex);
			}
		}

		/// <summary>
		/// Picks how to show a fatal error from the calling thread. A background thread with a main
		/// form that needs Invoke queues the fatal form asynchronously on the UI thread. A
		/// background thread without that option gets a plain error box. A foreground thread opens
		/// the fatal form directly. Any exception thrown while doing this falls back to the generic
		/// fatal text.
		/// </summary>
		private void NewErrorMessage(Exception ex)
		{
			try
			{
				if(Thread.CurrentThread.IsBackground)
				{
					if(applicationMainForm != null && applicationMainForm.InvokeRequired)
					{
						// The null first element fills the sender parameter of ShowFatalErrorForm,
						// so the array matches the ExceptionEventHandler signature.
						var args = new object[] { null, new ExceptionEventArgs(ex) };
						// BeginInvoke does not wait, so the background thread continues before the
						// form has closed.
						applicationMainForm.BeginInvoke(new ExceptionEventHandler(ShowFatalErrorForm), args);
					}
					else
					{
						// A UserFriendlyException shows its own Reason under the resource ERROR
						// caption instead of the generic fatal text.
						if(ex is UserFriendlyException userFriendlyException)
						{
							ErrorMessage(userFriendlyException.Reason, LiteralsResx.ERROR, null);
							return;
						}
						ErrorMessage(literals.GetLiteral("FATAL_ERROR_TEXT"), literals.GetLiteral("FATAL_ERROR_CAPTION"), null);
					}
				}
				else
				{
					ShowFatalErrorForm(null, new ExceptionEventArgs(ex));
				}
			}
			catch(Exception)
			{
				ErrorMessage(literals.GetLiteral("FATAL_ERROR_TEXT"), literals.GetLiteral("FATAL_ERROR_CAPTION"), null);
			}
		}

		/// <summary>
		/// Its parameters match ExceptionEventHandler so BeginInvoke can target it. The main form
		/// becomes the owner only while it is visible, because a hidden owner is not used. The form
		/// is disposed after the modal call returns.
		/// </summary>
		private void ShowFatalErrorForm(object e, ExceptionEventArgs exceptionEventArgs)
		{
			var fatal = new FatalErrorForm();
			fatal.Exception = exceptionEventArgs.Exception;
			fatal.TopMost = true;
			if(applicationMainForm != null && applicationMainForm.Visible)
			{
				fatal.ShowDialog(applicationMainForm);
			}
			else
			{
				fatal.ShowDialog();
			}
			fatal.Dispose();
		}

		public void Error(string message)
		{
			ErrorMessage(literals.GetLiteral(message), literals.GetLiteral("ERROR_TITLE"), null);
		}

		public void ErrorWithCaption(string message, string caption)
		{
			ErrorMessage(literals.GetLiteral(message), literals.GetLiteral(caption), null);
		}

		public void Warning(string message)
		{
			WarningMessage(literals.GetLiteral(message), literals.GetLiteral("WARNING"), null, null);
		}

		public void Warning(string message, Form parent)
		{
			WarningMessage(literals.GetLiteral(message), literals.GetLiteral("WARNING"), null, parent);
		}

		public void WarningWithCaption(string message, string caption)
		{
			WarningMessage(literals.GetLiteral(message), literals.GetLiteral(caption), null, null);
		}

		public void Warning(string message, string placeHolder0)
		{
			WarningMessage(literals.GetLiteral(message), literals.GetLiteral("WARNING"), new object[] { placeHolder0 }, null);
		}

		/// <summary>
		/// Passes two null placeholders, so the text still goes through string.Format, where a {0}
		/// or {1} in it becomes empty.
		/// </summary>
		public void Information(string message)
		{
			Information(message, (string)null, (string)null);
		}

		/// <summary>
		/// Array layout depends on its length. One element is a text key. Two elements are a text
		/// key plus placeholder {0}, under the INFORMATION caption. Three or more are text key,
		/// caption key, then placeholders. For example, {"K","x"} shows K with {0}="x" captioned
		/// INFORMATION, while {"K","C","a","b"} shows K captioned C with {0}="a" and {1}="b".
		/// </summary>
		public void Information(string[] message)
		{
			Check.ArgumentNullCheck(message, "message", "Information");
			switch(message.Length)
			{
				case 0:
					throw new ArgumentException("empty message");
				case 1:
					Information(message[0], (string)null, (string)null);
					return;
				case 2:
					Information(message[0], message[1], (string)null);
					return;
				default:
					var m1 = literals.GetLiteral(message[0]);
					var m2 = literals.GetLiteral(message[1]);
					// Placeholders are passed as given and are not looked up as literal keys.
					var placeholders = message.Skip(2).Cast<object>().ToArray();
					InfoMessage(m1, m2, placeholders, null);
					return;
			}
		}

		public void Information(string message, Form parent)
		{
			InfoMessage(literals.GetLiteral(message), literals.GetLiteral("INFORMATION"), null, parent);
		}

		public void InformationWithCaption(string message, string caption)
		{
			InfoMessage(literals.GetLiteral(message), literals.GetLiteral(caption), null, null);
		}

		public void Information(string message, string placeHolder0)
		{
			InfoMessage(literals.GetLiteral(message), literals.GetLiteral("INFORMATION"), new object[] { placeHolder0 }, null);
		}

		public void Information(string message, string placeHolder0, string placeHolder1)
		{
			InfoMessage(literals.GetLiteral(message), literals.GetLiteral("INFORMATION"), new object[] { placeHolder0, placeHolder1 }, null);
		}

		public void Information(string message, object[] placeHolders)
		{
			InfoMessage(literals.GetLiteral(message), literals.GetLiteral("INFORMATION"), placeHolders, null);
		}

		public MessageBoxExResult InformationShowAgain(string message)
		{
			return InfoShowAgainMessage(literals.GetLiteral(message), literals.GetLiteral("INFORMATION"), null);
		}

		public DialogResult OKCancelQuestion(string message)
		{
			return OKCancelQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), null);
		}

		/// <summary>
		/// Marshals through the supplied control rather than the first open form. Both branches end
		/// in YesNoQuestionMessage with the QUESTION caption.
		/// </summary>
		public DialogResult YesNoQuestionInvoked(Control mainThreadControl, string message)
		{
			DialogResult result;
		
			if(mainThreadControl.InvokeRequired)
			{
				// The delegate binds to YesNoQuestion(string), which does its own literal lookup
				// on the UI thread.
				result = (DialogResult)mainThreadControl.Invoke(new YesNoQuestionDelegate(YesNoQuestion), message);
			}
			else
			{
				result = YesNoQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), null);
			}
			return result;
		}

		public DialogResult YesNoQuestion(string message)
		{
			return YesNoQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), null);
		}

		public DialogResult YesNoQuestionWithCaption(string message, string caption)
		{
			return YesNoQuestionMessage(literals.GetLiteral(message), literals.GetLiteral(caption), null);
		}

		public MessageBoxExResult YesNoQuestionMessageBoxExResult(string message)
		{
			return DialogResultToMessageBoxExResult(YesNoQuestion(message));
		}

		/// <summary>
		/// Because placeholders is an object[], this resolves to the params YesNoQuestion overload
		/// rather than the single-placeholder one.
		/// </summary>
		public MessageBoxExResult YesNoQuestionMessageBoxExResult(string message, params object[] placeholders)
		{
			return DialogResultToMessageBoxExResult(YesNoQuestion(message, placeholders));
		}

		/// <summary>
		/// Only Yes maps to YES. No, Cancel or None all map to NO.
		/// </summary>
		private static MessageBoxExResult DialogResultToMessageBoxExResult(DialogResult dialogResult)
		{
			return dialogResult == DialogResult.Yes ? MessageBoxExResult.YES : MessageBoxExResult.NO;
		}

		/// <summary>
		/// Takes already resolved text, unlike the public instance methods. SaveAnswer is set to
		/// true only when the checkbox was ticked. Otherwise it is left as Show returned it.
		/// </summary>
		public static MessageBoxExResult YesNoCheckboxQuestionMessage(string questionText, string caption, string checkboxText)
		{
			// A non-null form is checked as well because the helper can return false with a null
			// form when no form is open.
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				return (MessageBoxExResult)firstOpenForm.Invoke(new YesNoCheckboxQuestionMessageMessageDelegate(YesNoCheckboxQuestionMessage), questionText, caption, checkboxText);
			}
			var messageBoxEx = new MessageBoxEx.MessageBoxEx();
			messageBoxEx.Caption = caption;
			messageBoxEx.Text = questionText;
			messageBoxEx.AddButtons(MessageBoxButtons.YesNo);
			messageBoxEx.Icon = MessageBoxEx.MessageBoxExIcon.Question;
			messageBoxEx.SaveResponseText = checkboxText;
			messageBoxEx.AllowSaveResponse = true;
			log?.Info("YesNoCheckboxQuestionMessage: " + questionText);
			var result = messageBoxEx.Show();
			if(messageBoxEx.SaveResponse)
			{
				result.SaveAnswer = true;
			}
			log?.Info($"YesNoCheckboxQuestionMessage: -> {result.Button}");
			return result;
		}

		/// <summary>
		/// Marshals through the supplied control. On the calling thread the message is passed to
		/// YesAllYesNoQuestion, which calls GetLiteral on it again.
		/// </summary>
		public MessageBoxExResult YesAllYesNoQuestionInvoked(Control mainThreadControl, string message)
		{
			MessageBoxExResult result;

			if(mainThreadControl.InvokeRequired)
			{
				result = (MessageBoxExResult)mainThreadControl.Invoke(new YesAllYesNoQuestionDelegate(YesAllYesNoQuestion), message);
			}
			else
			{
				result = YesAllYesNoQuestion(literals.GetLiteral(message));
			}

			return result;
		}

		public MessageBoxExResult YesAllYesNoQuestion(string message)
		{
			return YesAllYesNoQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), null);
		}

		public MessageBoxExResult CancelAllCancelRenameQuestion(string message, string name)
		{
			return CancelAllCancelRenameQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), null, name);
		}

		public MessageBoxExResult CancelAllCancelRenameAllRenameQuestion(string message, string name)
		{
			return CancelAllCancelRenameAllRenameQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), null, name);
		}

		public DialogResult YesNoCancelQuestionWithCaption(string message, string caption)
		{
			return YesNoCancelQuestionMessage(literals.GetLiteral(message), literals.GetLiteral(caption), null);
		}

		public DialogResult YesNoQuestion(string message, string placeHolder0)
		{
			return YesNoQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), new object[] { placeHolder0 });
		}

		/// <summary>
		/// The caption is QUESTION while the box shows a warning icon. When customAction is null,
		/// only Yes and No appear.
		/// </summary>
		public MessageBoxExResult YesNoCustomWarning(string message, string customAction, params object[] placeHolders)
		{
			return YesNoCustomWarningMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), customAction, placeHolders);
		}

		public DialogResult YesNoQuestion(string message, params object[] placeHolders)
		{
			return YesNoQuestionMessage(literals.GetLiteral(message), literals.GetLiteral("QUESTION"), placeHolders);
		}

		/// <summary>
		/// Created during type initialization. It is null when no object factory exists, which is
		/// why every log call uses the null-conditional operator.
		/// </summary>
		private static readonly IColibriLogger log = Factory.ServiceLocator.ObjectFactory?.CreateLogger(typeof(MessageBoxHelper));

		/// <summary>
		/// Tries two ways to reach the UI thread, in order. First it uses the caller's parent when
		/// that parent needs Invoke. Then it uses the first open form, passing a null parent so the
		/// owner is chosen again on the UI thread.
		/// </summary>
		private static void WarningMessage(string warningText, string caption, object[] placeHolders, Form parent)
		{
			if(parent is not null && parent.InvokeRequired)
			{
				log?.Info("MessageBoxHelper.WarningMessage not main thread -> Invoke()");
				parent.Invoke(new WarningMessageDelegate(WarningMessage), warningText, caption, placeHolders, parent);
				return;
			}

			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				log?.Info("MessageBoxHelper.WarningMessage not main thread -> Invoke()");
				firstOpenForm.Invoke(new WarningMessageDelegate(WarningMessage), warningText, caption, placeHolders, null);
				return;
			}

			SetParentIfNull(ref parent);

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				// Formatting runs only for a non-empty array, so text with literal braces and no
				// placeholders is shown unchanged.
				warningText = string.Format(warningText, placeHolders);
			}
			log?.Info($"WarningMessage: {warningText}");
			XtraMessageBox.Show(parent, warningText,
				caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Runs on the calling thread, with no Invoke step, and always picks its owner through
		/// SetParentIfNull.
		/// </summary>
		public static DialogResult YesNoQuestionMessage(string questionText, string caption, object[] placeHolders)
		{
			Form parent = null;

			SetParentIfNull(ref parent);

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			log?.Info("YesNoQuestionMessage: " + questionText);
			MessageBoxExForm.MessageBeep(0x20);
			var result = XtraMessageBox.Show(parent, questionText, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			log?.Info("YesNoQuestionMessage: -> " + result.ToString());
			return result;
		}

		private static MessageBoxExResult YesNoCustomWarningMessage(string questionText, string caption, string customAction, object[] placeHolders)
		{
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				return (MessageBoxExResult)firstOpenForm.Invoke(new YesNoCustomWarningMessageDelegate(YesNoCustomWarningMessage), questionText, caption, customAction, placeHolders);
			}

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			var mb = new MessageBoxEx.MessageBoxEx();
			mb.Caption = caption;
			mb.Text = questionText;
			mb.AddButtons(MessageBoxButtons.YesNo);
			// The extra button returns USERDEF1 and becomes the default button.
			if(customAction is not null)
			{
				var custom = new MessageBoxExButton(customAction, MessageBoxExResult.USERDEF1);
				mb.AddButton(custom);
				mb.CustomDefaultButton = custom;
			}

			mb.Icon = MessageBoxExIcon.Warning;
			log?.Info("YesNoCustomWarningMessage: " + questionText);
			var result = mb.Show();
			log?.Info($"YesNoCustomWarningMessage: -> {result.Button}");
			return result;
		}

		private static MessageBoxExResult YesAllYesNoQuestionMessage(string questionText, string caption, object[] placeHolders)
		{
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				return (MessageBoxExResult)firstOpenForm.Invoke(new YesAllYesNoQuestionMessageDelegate(YesAllYesNoQuestionMessage), questionText, caption, placeHolders);
			}

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			var messageBoxEx = new MessageBoxEx.MessageBoxEx();
			messageBoxEx.Caption = caption;
			messageBoxEx.Text = questionText;
			messageBoxEx.AddButtons(MessageBoxButtons.YesNo);
			messageBoxEx.Icon = MessageBoxEx.MessageBoxExIcon.Question;
			// The checkbox text comes from the DONT_ASK_ME_AGAIN literal, and SaveAnswer is set
			// when that box is ticked.
			messageBoxEx.SaveResponseText = Literals.Instance.GetLiteral("DONT_ASK_ME_AGAIN");
			messageBoxEx.AllowSaveResponse = true;
			log?.Info("YesAllYesNoQuestionMessage: " + questionText);
			var result = messageBoxEx.Show();
			if(messageBoxEx.SaveResponse)
			{
				result.SaveAnswer = true;
			}
			log?.Info($"YesAllYesNoQuestionMessage: -> {result.Button}");
			return result;
		}

		/// <summary>
		/// Shows Cancel and Rename buttons plus a text box filled with name.
		/// </summary>
		private static MessageBoxExResult CancelAllCancelRenameQuestionMessage(string questionText, string caption, object[] placeHolders, string name)
		{
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				return (MessageBoxExResult)firstOpenForm.Invoke(new CancelAllCancelRenameQuestionMessageDelegate(CancelAllCancelRenameQuestionMessage), questionText, caption, placeHolders, name);
			}

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			var messageBoxEx = new MessageBoxEx.MessageBoxEx();
			messageBoxEx.Caption = caption;
			messageBoxEx.Text = questionText;

			var btnCancel = new MessageBoxExButton(Literals.Instance.GetLiteral("CANCEL"), MessageBoxExResult.CANCEL);
			messageBoxEx.AddButton(btnCancel);
			var btnRename = new MessageBoxExButton(Literals.Instance.GetLiteral("RENAME"), MessageBoxExResult.USERDEF1);

			messageBoxEx.AddButton(btnRename);
			messageBoxEx.Icon = MessageBoxEx.MessageBoxExIcon.Question;
			messageBoxEx.SaveResponseText = Literals.Instance.GetLiteral("DONT_ASK_ME_AGAIN");
			messageBoxEx.AllowSaveResponse = true;
			var textEdit = new TextEdit();
			textEdit.Text = name;
			messageBoxEx.AddRenameTextEdit(textEdit);
			var result = messageBoxEx.Show();
			// The saved answer is kept only for Cancel. A ticked checkbox with Rename still yields
			// SaveAnswer false.
			if(messageBoxEx.SaveResponse && Equals(result, MessageBoxExResult.CANCEL))
			{
				result.SaveAnswer = true;
			}
			else
			{
				result.SaveAnswer = false;
			}
			// The edited name is copied only when Rename (USERDEF1) was chosen.
			if(Equals(result, MessageBoxExResult.USERDEF1))
			{
				result.Renamed = messageBoxEx.Renamed;
			}
			return result;
		}

		private static MessageBoxExResult CancelAllCancelRenameAllRenameQuestionMessage(string questionText, string caption, object[] placeHolders, string name)
		{
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				return (MessageBoxExResult)firstOpenForm.Invoke(new CancelAllCancelRenameAllRenameQuestionMessageDelegate(CancelAllCancelRenameAllRenameQuestionMessage), questionText, caption, placeHolders, name);
			}

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			var messageBoxEx = new MessageBoxEx.MessageBoxEx();
			messageBoxEx.Caption = caption;
			messageBoxEx.Text = questionText;

			var btnCancel = new MessageBoxExButton(Literals.Instance.GetLiteral("CANCEL"), MessageBoxExResult.CANCEL);
			messageBoxEx.AddButton(btnCancel);
			var btnRename = new MessageBoxExButton(Literals.Instance.GetLiteral("RENAME"), MessageBoxExResult.USERDEF1);

			messageBoxEx.AddButton(btnRename);
			messageBoxEx.Icon = MessageBoxEx.MessageBoxExIcon.Question;
			messageBoxEx.SaveResponseText = Literals.Instance.GetLiteral("DONT_ASK_ME_AGAIN");
			messageBoxEx.AllowSaveResponse = true;
			var textEdit = new TextEdit();
			textEdit.Text = name;
			messageBoxEx.AddRenameTextEdit(textEdit);
			var result = messageBoxEx.Show();
			// Unlike the single-rename variant, SaveAnswer mirrors the checkbox whichever button
			// was pressed.
			if(messageBoxEx.SaveResponse)
			{
				result.SaveAnswer = true;
			}
			else
			{
				result.SaveAnswer = false;
			}
			if(Equals(result, MessageBoxExResult.USERDEF1))
			{
				result.Renamed = messageBoxEx.Renamed;
			}
			return result;
		}

		/// <summary>
		/// Formats, picks an owner and shows the box on the calling thread, with no Invoke step.
		/// </summary>
		private static DialogResult YesNoCancelQuestionMessage(string questionText, string caption, object[] placeHolders)
		{
			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			Form parent = null;
			SetParentIfNull(ref parent);
			var result = XtraMessageBox.Show(parent, questionText, caption,
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			return result;
		}

		/// <summary>
		/// The caller's parent, null by default, is carried through the Invoke so the UI-thread
		/// call keeps the same owner.
		/// </summary>
		private static DialogResult OKCancelQuestionMessage(string questionText, string caption, object[] placeHolders, Form parent = null)
		{
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				return (DialogResult)firstOpenForm.Invoke(new OKCancelQuestionMessageDelegate(OKCancelQuestionMessage), questionText, caption, placeHolders, parent);
			}

			SetParentIfNull(ref parent);

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			var result = XtraMessageBox.Show(parent, questionText, caption,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			return result;
		}

		/// <summary>
		/// Keeps a non-null parent. Otherwise it takes the open TopMost form with the largest Top.
		/// Failing that, it takes any open form with the largest Top. It leaves parent null when no
		/// form is open.
		/// </summary>
		private static void SetParentIfNull(ref Form parent)
		{
			if(parent is not null)
			{
				return;
			}

			//Top Most Form
			var form = Application.OpenForms.Cast<Form>()
			                      .Where(f => f is not null)
			                      .Where(i => i.TopMost)
			                      .OrderByDescending(i => i.Top)
			                      .FirstOrDefault();

			if(form is not null)
			{
				parent = form;
				return;
			}

			//First Form
			var firstForm = Application.OpenForms.Cast<Form>()
			                           .Where(f => f is not null)
			                           .OrderByDescending(i => i.Top)
			                           .FirstOrDefault();
			parent = firstForm;
		}

		/// <summary>
		/// Chooses the owner before checking threads, so the chosen form, when it needs Invoke, is
		/// used to marshal the call.
		/// </summary>
		private static void InfoMessage(string infoText, string caption, object[] placeHolders, Form parent, bool checkInvokeRequired = true)
		{
			SetParentIfNull(ref parent);
			
			if(parent is not null && parent.InvokeRequired)
			{
				// The parent is already resolved, so the call on the UI thread keeps the same
				// owner.
				parent.Invoke(new InfoMessageDelegate(InfoMessage), infoText, caption, placeHolders, parent, false);
				return;
			}

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				infoText = string.Format(infoText, placeHolders);
			}
			// Turns the two-character sequence backslash-n in the text into CRLF, so literals
			// stored with escaped newlines show as line breaks.
			infoText = infoText.Replace(@"\n","\r\n");
			log?.Info($"InfoMessage: {infoText}");
			XtraMessageBox.Show(parent, infoText,
				caption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}

		private static MessageBoxExResult InfoShowAgainMessage(string questionText, string caption, object[] placeHolders)
		{
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				return (MessageBoxExResult)firstOpenForm.Invoke(new InfoShowAgainMessageDelegate(InfoShowAgainMessage), questionText, caption, placeHolders);
			}

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				questionText = string.Format(questionText, placeHolders);
			}
			var messageBoxEx = new MessageBoxEx.MessageBoxEx();
			messageBoxEx.Caption = caption;
			messageBoxEx.Text = questionText;
			messageBoxEx.AddButtons(MessageBoxButtons.OK);
			messageBoxEx.Icon = MessageBoxEx.MessageBoxExIcon.Question;
			// The checkbox text comes from resources (LiteralsResx) rather than from Literals.
			messageBoxEx.SaveResponseText = LiteralsResx.DontShowAgain;
			messageBoxEx.AllowSaveResponse = true;
			log?.Info("InfoShowAgainMessage: " + questionText);
			var result = messageBoxEx.Show();
			if(messageBoxEx.SaveResponse)
			{
				result.SaveAnswer = true;
			}
			log?.Info($"InfoShowAgainMessage: -> {result.Button}");
			return result;
		}

		private static void ErrorMessage(string errorText, string caption, object[] placeHolders)
		{
			if(IsFirstOpenFormInvokeRequired(out var firstOpenForm) && firstOpenForm is not null)
			{
				log?.Info("MessageBoxHelper.ErrorMessage not main thread -> Invoke()");
				firstOpenForm.Invoke(new ErrorMessageDelegate(ErrorMessage), errorText, caption, placeHolders);
				return;
			}

			if(placeHolders is not null && placeHolders.Length > 0)
			{
				errorText = string.Format(errorText, placeHolders);
			}
			Form parent = null;
			SetParentIfNull(ref parent);
			log?.InfoFormat("ErrorMessage: '{0}'", errorText);
			XtraMessageBox.Show(parent, errorText,
				caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Only OpenForms[0] is checked. It returns false when no form is open or that form is
		/// null. The out value is set even when the result is false.
		/// </summary>
		private static bool IsFirstOpenFormInvokeRequired(out Form firstOpenForm)
		{
			if(Application.OpenForms.Count > 0)
			{
				firstOpenForm = Application.OpenForms[0];
				if(firstOpenForm is not null)
				{
					return firstOpenForm.InvokeRequired;
				}
			}
			firstOpenForm = null;
			return false;
		}
	}
}

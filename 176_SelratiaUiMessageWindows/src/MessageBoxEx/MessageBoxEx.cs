using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Message.MessageBoxEx
{
	/// <summary>
	/// A message box with buttons of the caller's choice, an optional "don't ask again" check box
	/// and an optional text box for a new name. Show opens it modally and returns the result of the
	/// button pressed (CANCEL when the box is closed otherwise), as a new result object.
	/// </summary>
	public class MessageBoxEx
	{
		private readonly List<MessageBoxExButton> buttons = new List<MessageBoxExButton>();
		private TextEdit renameTextEdit;

		public string Caption { get; set; }

		public string Text { get; set; }

		public MessageBoxExIcon Icon { get; set; }

		/// <summary>Text of the check box shown when AllowSaveResponse is set.</summary>
		public string SaveResponseText { get; set; }

		public bool AllowSaveResponse { get; set; }

		/// <summary>Plays the system's exclamation sound when the box is shown.</summary>
		public bool PlayAlertSound { get; set; }

		/// <summary>Whether the check box was ticked when the box closed.</summary>
		public bool SaveResponse { get; private set; }

		/// <summary>The button that is focused and pressed by Enter; else the first one.</summary>
		public MessageBoxExButton CustomDefaultButton { get; set; }

		/// <summary>The name in the rename text box when the box closed.</summary>
		public string Renamed { get; private set; }

		public void AddButton(MessageBoxExButton button)
		{
			buttons.Add(button);
		}

		/// <summary>
		/// Adds one standard button, captioned from the literals.
		/// </summary>
		public void AddButton(MessageBoxExButtons button)
		{
			switch (button)
			{
				case MessageBoxExButtons.Ok: AddStandard("OK", MessageBoxExResult.OK); break;
				case MessageBoxExButtons.Cancel: AddStandard("CANCEL", MessageBoxExResult.CANCEL); break;
				case MessageBoxExButtons.Yes: AddStandard("YES", MessageBoxExResult.YES); break;
				case MessageBoxExButtons.No: AddStandard("NO", MessageBoxExResult.NO); break;
				case MessageBoxExButtons.Abort: AddStandard("ABORT", MessageBoxExResult.ABORT); break;
				case MessageBoxExButtons.Retry: AddStandard("RETRY", MessageBoxExResult.RETRY); break;
				case MessageBoxExButtons.Ignore: AddStandard("IGNORE", MessageBoxExResult.IGNORE); break;
			}
		}

		/// <summary>
		/// Makes the already added button with the given standard result the default one; a result no
		/// added button has leaves the default unchanged.
		/// </summary>
		public void SetCustomDefaultButton(MessageBoxExButtons button)
		{
			MessageBoxExResult.ButtonEnum wanted;
			switch (button)
			{
				case MessageBoxExButtons.Ok: wanted = MessageBoxExResult.ButtonEnum.Ok; break;
				case MessageBoxExButtons.Cancel: wanted = MessageBoxExResult.ButtonEnum.Cancel; break;
				case MessageBoxExButtons.Yes: wanted = MessageBoxExResult.ButtonEnum.Yes; break;
				case MessageBoxExButtons.No: wanted = MessageBoxExResult.ButtonEnum.No; break;
				case MessageBoxExButtons.Abort: wanted = MessageBoxExResult.ButtonEnum.Abort; break;
				case MessageBoxExButtons.Retry: wanted = MessageBoxExResult.ButtonEnum.Retry; break;
				case MessageBoxExButtons.Ignore: wanted = MessageBoxExResult.ButtonEnum.Ignore; break;
				default: return;
			}
			foreach (var added in buttons)
			{
				if (added.Value != null && added.Value.Button == wanted)
				{
					CustomDefaultButton = added;
					return;
				}
			}
		}

		/// <summary>Adds the standard buttons of the given set, captioned from the literals.</summary>
		public void AddButtons(MessageBoxButtons messageBoxButtons)
		{
			switch(messageBoxButtons)
			{
				case MessageBoxButtons.OK:
					AddStandard("OK", MessageBoxExResult.OK);
					break;
				case MessageBoxButtons.OKCancel:
					AddStandard("OK", MessageBoxExResult.OK);
					AddStandard("CANCEL", MessageBoxExResult.CANCEL);
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					AddStandard("ABORT", MessageBoxExResult.ABORT);
					AddStandard("RETRY", MessageBoxExResult.RETRY);
					AddStandard("IGNORE", MessageBoxExResult.IGNORE);
					break;
				case MessageBoxButtons.YesNoCancel:
					AddStandard("YES", MessageBoxExResult.YES);
					AddStandard("NO", MessageBoxExResult.NO);
					AddStandard("CANCEL", MessageBoxExResult.CANCEL);
					break;
				case MessageBoxButtons.YesNo:
					AddStandard("YES", MessageBoxExResult.YES);
					AddStandard("NO", MessageBoxExResult.NO);
					break;
				case MessageBoxButtons.RetryCancel:
					AddStandard("RETRY", MessageBoxExResult.RETRY);
					AddStandard("CANCEL", MessageBoxExResult.CANCEL);
					break;
			}
		}

		/// <summary>Shows the given text box, prefilled with the current name, above the buttons.</summary>
		public void AddRenameTextEdit(TextEdit textEdit)
		{
			renameTextEdit = textEdit;
		}

		public MessageBoxExResult Show()
		{
			using(var form = new MessageBoxExForm(Caption, Text, Icon, buttons, CustomDefaultButton, AllowSaveResponse ? SaveResponseText : null, renameTextEdit))
			{
				if (PlayAlertSound) MessageBoxExForm.MessageBeep(0x30);
				form.ShowDialog();
				SaveResponse = form.SaveResponse;
				Renamed = renameTextEdit?.Text;
				// A copy, so setting SaveAnswer or Renamed on the answer leaves the shared results alone.
				return new MessageBoxExResult((form.Result ?? MessageBoxExResult.CANCEL).Button);
			}
		}

		private void AddStandard(string literal, MessageBoxExResult result)
		{
			buttons.Add(new MessageBoxExButton(Literals.Instance.GetLiteral(literal), result));
		}
	}
}

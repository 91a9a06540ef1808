/*
 * Builds a non-resizable, auto-sizing dialog from the given icon, text, optional rename box,
 * optional check box and buttons, all placed in one two-column table. The caller shows the form
 * and afterwards reads Result and SaveResponse; MessageBeep is a separate static helper.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.Ui.Message.MessageBoxEx
{
	/// <summary>
	/// The window behind MessageBoxEx: icon, text, optional rename box and check box, and one button
	/// per MessageBoxExButton. Result holds the pressed button's value (null when closed otherwise).
	/// </summary>
	public class MessageBoxExForm : Form
	{
		/// <summary>
		/// Created only when saveResponseText is given; otherwise it stays null and SaveResponse
		/// reports false.
		/// </summary>
		private readonly CheckBox saveResponseCheckBox;

		public MessageBoxExForm(string caption, string text, MessageBoxExIcon icon, IList<MessageBoxExButton> buttons,
			MessageBoxExButton defaultButton, string saveResponseText, TextEdit renameTextEdit)
		{
			Text = caption ?? string.Empty;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(10);

			// Column 0 holds only the icon; text, rename box and check box go into column 1, one
			// row each, and the buttons take the next free row across both columns.
			var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
			var iconImage = IconFor(icon);
			if(iconImage != null)
			{
				layout.Controls.Add(new PictureBox { Image = iconImage.ToBitmap(), Size = new Size(32, 32) }, 0, 0);
			}
			layout.Controls.Add(new Label { Text = text ?? string.Empty, AutoSize = true, MaximumSize = new Size(480, 0), Padding = new Padding(6) }, 1, 0);
			var row = 1;
			if(renameTextEdit != null)
			{
				// The caller's own TextEdit is placed in the form, so the caller reads the entered
				// name from it after the dialog closes.
				renameTextEdit.Width = 300;
				layout.Controls.Add(renameTextEdit, 1, row++);
			}
			if(saveResponseText != null)
			{
				saveResponseCheckBox = new CheckBox { Text = saveResponseText, AutoSize = true };
				layout.Controls.Add(saveResponseCheckBox, 1, row++);
			}

			// Buttons are added from last to first into a right-to-left flow, so they appear in
			// list order: for Yes, No, Cancel, Cancel is added first and sits at the right edge.
			var buttonPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			Button defaultControl = null;
			for(var i = buttons.Count - 1; i >= 0; i--)
			{
				var exButton = buttons[i];
				var button = new Button { Text = exButton.Text, AutoSize = true };
				if(!string.IsNullOrEmpty(exButton.HelpText))
				{
					new ToolTip().SetToolTip(button, exButton.HelpText);
				}
				button.Click += (s, e) =>
				{
					Result = exButton.Value;
					Close();
				};
				if(exButton.IsCancelButton)
				{
					// If several buttons are cancel buttons, the one with the lowest index wins,
					// since the descending loop assigns it last.
					CancelButton = button;
				}
				// Without a given default button the first button in the list becomes the default.
				if(exButton == defaultButton || (defaultButton == null && i == 0))
				{
					defaultControl = button;
				}
				buttonPanel.Controls.Add(button);
			}
			layout.Controls.Add(buttonPanel, 0, row);
			layout.SetColumnSpan(buttonPanel, 2);
			Controls.Add(layout);
			if(defaultControl != null)
			{
				// The default button answers Enter and holds the focus when the dialog opens.
				AcceptButton = defaultControl;
				ActiveControl = defaultControl;
			}
		}

		public MessageBoxExResult Result { get; private set; }

		public bool SaveResponse => saveResponseCheckBox?.Checked ?? false;

		/// <summary>
		/// Plays the system sound for a message box type (the Win32 MB_ICON... values: 0x10 hand,
		/// 0x20 question, 0x30 exclamation, 0x40 asterisk; anything else the default beep).
		/// </summary>
		public static void MessageBeep(int type)
		{
			switch(type)
			{
				case 0x10:
					SystemSounds.Hand.Play();
					break;
				case 0x20:
					SystemSounds.Question.Play();
					break;
				case 0x30:
					SystemSounds.Exclamation.Play();
					break;
				case 0x40:
					SystemSounds.Asterisk.Play();
					break;
				default:
					SystemSounds.Beep.Play();
					break;
			}
		}

		private static Icon IconFor(MessageBoxExIcon icon)
		{
			switch(icon)
			{
				case MessageBoxExIcon.Asterisk:
				case MessageBoxExIcon.Information:
					return SystemIcons.Information;
				case MessageBoxExIcon.Error:
				case MessageBoxExIcon.Hand:
				case MessageBoxExIcon.Stop:
					return SystemIcons.Error;
				case MessageBoxExIcon.Exclamation:
				case MessageBoxExIcon.Warning:
					return SystemIcons.Warning;
				case MessageBoxExIcon.Question:
					return SystemIcons.Question;
				default:
					// Other values show no picture, and the text still sits in column 1.
					return null;
			}
		}
	}
}

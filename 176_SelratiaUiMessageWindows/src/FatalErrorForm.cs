using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Message.Windows
{
	/// <summary>
	/// Dialog for an error the program could not handle: the fatal-error text, and below it the
	/// exception's type, message and stack trace (inner exceptions included) to read or copy.
	/// </summary>
	public class FatalErrorForm : Form
	{
		private readonly TextBox detailsTextBox;

		public FatalErrorForm()
		{
			var literals = Literals.Instance;
			Text = literals.GetLiteral("FATAL_ERROR_CAPTION");
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(560, 360);
			MinimizeBox = false;
			MaximizeBox = false;

			var messageLabel = new Label { Dock = DockStyle.Top, Height = 60, Padding = new Padding(8), Text = literals.GetLiteral("FATAL_ERROR_TEXT") };
			detailsTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
			var okButton = new Button { Text = literals.GetLiteral("OK"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
			var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
			okButton.Location = new Point(buttonPanel.Width - okButton.Width - 8, 8);
			buttonPanel.Controls.Add(okButton);

			Controls.Add(detailsTextBox);
			Controls.Add(buttonPanel);
			Controls.Add(messageLabel);
			AcceptButton = okButton;
		}

		private Exception exception;

		/// <summary>
		/// The exception shown in the details box.
		/// </summary>
		public Exception Exception
		{
			get => exception;
			set
			{
				exception = value;
				detailsTextBox.Text = value?.ToString().Replace("\r\n", "\n").Replace("\n", Environment.NewLine) ?? string.Empty;
			}
		}
	}
}

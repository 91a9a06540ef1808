/*
 * Read-only memo log. Append adds a line, optionally with a local time prefix, and scrolls to the
 * end. ReplaceLast overwrites the final line.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace Selratia.DataImport
{
	public class ProtocolControl : XtraUserControl
	{
		bool withTimeStamp;
		MemoEdit textBox;
		
		#region Constructors
		
		public ProtocolControl()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			
			InitializeComponent();
			
		}
		
		#endregion Constructors
		
		
		[DefaultValue(false)]
		public bool WithTimeStamp { get => withTimeStamp; set => withTimeStamp = value; }
		
		public void Clear()
		{
			textBox.Text = "";
		}
		
		/// <summary>
		/// Uses the current culture, e.g. "14:03:22 Saving".
		/// </summary>
		string PrependTimestamp(string text)
		{
			if (withTimeStamp) { text = DateTime.Now.ToLongTimeString() + " " + text; }
			return text;
		}
		
		public void Append(string text)
		{
			text = PrependTimestamp(text);
			
			// access the inner TextBox to be able to modify the scroll position without affecting focus
			TextBox innerTextBox = GetInnerTextBox(textBox);
			if (innerTextBox == null) return;
			
			// The CRLF separator goes before the new text only when lines exist, so the log never
			// starts with a blank line.
			if (!IsEmpty()) { innerTextBox.AppendText("\r\n"); }
			innerTextBox.AppendText(text);
			ScrollToEnd();
		}

		/// <summary>
		/// Returns the first TextBox child, or null; Append then drops the text.
		/// </summary>
		TextBox GetInnerTextBox(TextEdit editor)
		{
			if (editor == null) return null;
			foreach (Control ctrl in editor.Controls)
			{
				TextBox tb = ctrl as TextBox;
				if (tb != null) { return tb; }
			}
			return null;
		}

		void ScrollToEnd()
		{
			// Selecting the last character and scrolling to the caret brings the end into view,
			// then the caret moves past it; this also takes focus.
			if (textBox.Text.Length > 2)
			{

				textBox.Focus();
				textBox.SelectionStart = textBox.Text.Length - 1;
				textBox.SelectionLength = 1;
				textBox.ScrollToCaret();
				textBox.SelectionStart = textBox.Text.Length;
			}
		}
		
		/// <summary>
		/// Replaces the last line without a timestamp.
		/// </summary>
		public void ReplaceLast(string text)
		{
			if(IsEmpty()) { Append(text); }
			else
			{
				// this is only suitable for debug messages
				string[] lines = textBox.Lines;
				lines[lines.Length - 1] = text;
				textBox.Lines = lines;
			}
			
			ScrollToEnd();
		}
		
		public bool IsEmpty()
		{
			return (textBox.Lines.Length == 0);
		}

		void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ProtocolControl));
			textBox = new MemoEdit();
			((ISupportInitialize)textBox.Properties).BeginInit();
			SuspendLayout();
			// 
			// textBox
			// 
			resources.ApplyResources(textBox, "textBox");
			textBox.Name = "textBox";
			textBox.Properties.Appearance.BackColor = System.Drawing.SystemColors.Window;
			textBox.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			textBox.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
			textBox.Properties.ReadOnly = true;
			// 
			// ProtocolControl
			// 
			Controls.Add(textBox);
			Name = "ProtocolControl";
			resources.ApplyResources(this, "$this");
			((ISupportInitialize)textBox.Properties).EndInit();
			ResumeLayout(false);
		}
	}
}

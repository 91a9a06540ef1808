/*
 * Rich text box without scroll bars whose window gets the transparent extended style, so controls
 * behind it can show through.
 */
using System.Windows.Forms;

namespace Selratia.Controls.UI
{
	/// <summary>
	/// Summary description for TransparentRichTextBox.
	/// </summary>
	public class TransparentRichTextBox : RichTextBox
	{
		public TransparentRichTextBox()
		{
			ScrollBars = RichTextBoxScrollBars.None;
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override CreateParams CreateParams 
		{
			get 
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
				return cp;
			}
		}
	}
}

/*
 * Control base that paints itself, double-buffered, and accepts a transparent BackColor.
 */
using System.Windows.Forms;

namespace Selratia.Controls.UI
{
	/// <summary>
	/// Summary description for TransparentControl.
	/// </summary>
	public class TransparentControl : System.Windows.Forms.Control
	{
		public TransparentControl()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.UserPaint, true);
		}
	}
}

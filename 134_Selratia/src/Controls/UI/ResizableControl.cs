using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Controls.UI
{
	/// <summary>
	/// A control that the user moves inside its parent by dragging it with the left mouse button,
	/// and resizes by dragging its lower right corner. While Locked it stays where it is.
	/// </summary>
	public class ResizableControl : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>Size in pixels of the corner area that resizes instead of moving.</summary>
		private const int GripSize = 8;
		private const int MinimumExtent = GripSize;

		private bool locked;
		private bool moving;
		private bool resizing;
		private Point dragStartScreen;
		private Point startLocation;
		private Size startSize;

		[Category("Behavior"), DefaultValue(false)]
		public bool Locked
		{
			get => locked;
			set
			{
				locked = value;
				if (locked)
				{
					moving = resizing = false;
					Cursor = Cursors.Default;
				}
			}
		}

		private bool InGrip(Point clientPoint)
		{
			return clientPoint.X >= Width - GripSize && clientPoint.Y >= Height - GripSize;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!locked && e.Button == MouseButtons.Left)
			{
				dragStartScreen = Control.MousePosition;
				startLocation = Location;
				startSize = Size;
				resizing = InGrip(e.Location);
				moving = !resizing;
				Capture = true;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!locked)
			{
				Point screen = Control.MousePosition;
				int dx = screen.X - dragStartScreen.X;
				int dy = screen.Y - dragStartScreen.Y;
				if (moving)
				{
					Location = new Point(startLocation.X + dx, startLocation.Y + dy);
				}
				else if (resizing)
				{
					Size = new Size(System.Math.Max(MinimumExtent, startSize.Width + dx), System.Math.Max(MinimumExtent, startSize.Height + dy));
				}
				else
				{
					Cursor = InGrip(e.Location) ? Cursors.SizeNWSE : Cursors.Default;
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (moving || resizing)
			{
				moving = resizing = false;
				Capture = false;
			}
			base.OnMouseUp(e);
		}
	}
}

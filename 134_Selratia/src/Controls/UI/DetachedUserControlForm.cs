/*
 * Hosts a DetachableUserControl in a separate tool window and later puts it back where it was.
 * Assigning DetachedControl calls Detach, which records the control's parent, dock, size, location
 * and child index, moves it into this form and, when FillGap is set, leaves the replacement button
 * in its old slot. A user close or Escape runs Attach, which reverses those steps; if the old
 * parent is disposed, the form just closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.Controls.UI
{
	public partial class DetachedUserControlForm : RootForm2
	{
		private DetachableUserControl detachedControl;
		private Control previousParent;
		private DockStyle previousDockStyle;
		private int previousChildIndex;
		private System.Drawing.Size previousSize;
		private System.Drawing.Point previousLocation;
		/// <summary>
		/// Unadjusted location, used for the button; previousLocation may instead be
		/// scroll-adjusted.
		/// </summary>
		private System.Drawing.Point replacementLocation;
		private DevExpress.XtraEditors.SimpleButton replacementControl;

		public DetachedUserControlForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DetachableUserControl DetachedControl
		{
			set
			{
				detachedControl = value;
				Detach();
			}
			get
			{
				return detachedControl;
			}
		}

		private void Detach()
		{
			// The designer places the button on this form; it is taken out so it can go into the
			// old parent or be discarded.
			Controls.Remove(replacementControl);
			if (!detachedControl.FillGap)
			{
				replacementControl.Dispose();
				replacementControl = null;
			}
			detachedControl.ShowDetacher = false;
			// Sizes the client area to the control so it keeps its dimensions once docked to Fill.
			this.ClientSize = detachedControl.Size;
			if (detachedControl.Text.Length > 0)
			{
				this.Text = detachedControl.Text;
			}
			if (detachedControl.Name != null && detachedControl.Name.Length > 0)
			{
				this.Name += detachedControl.Name;
			}
			this.Icon = detachedControl.FindForm().Icon;
			previousParent = detachedControl.Parent;
			previousParent.Disposed += new EventHandler(PreviousParent_Disposed);
			previousDockStyle = detachedControl.Dock;
			previousSize = detachedControl.Size;
			replacementLocation = detachedControl.Location;
			System.Windows.Forms.ScrollableControl scrollableParentControl = previousParent as System.Windows.Forms.ScrollableControl;
			if (scrollableParentControl == null)
			{
				previousLocation = detachedControl.Location;
			}
			else
			{
				// For a scrollable parent, stores the position relative to the scrolled content:
				// with Top 300 and DisplayRectangle.Top -100, Y becomes 400, so Attach can add
				// whatever offset applies at that time.
				previousLocation = new Point(detachedControl.Left - scrollableParentControl.DisplayRectangle.Left, detachedControl.Top - scrollableParentControl.DisplayRectangle.Top);
			}
			// Read before removal so the button and, later, the control re-enter at the same
			// z-order and docking order.
			previousChildIndex = previousParent.Controls.GetChildIndex(detachedControl);
			previousParent.Controls.Remove(detachedControl);
			detachedControl.Dock = DockStyle.Fill;
			Controls.Add(detachedControl);
			if (replacementControl != null)
			{
				previousParent.Controls.Add(replacementControl);
				previousParent.Controls.SetChildIndex(replacementControl, previousChildIndex);
				replacementControl.Dock = previousDockStyle;
				replacementControl.Size = previousSize;
				replacementControl.Location = replacementLocation;
			}
		}

		private void Attach()
		{
			if (!this.IsDisposed)
			{
				// The button comes back into this form so it is disposed together with the form.
				if (replacementControl != null && !replacementControl.IsDisposed)
				{
					previousParent.Controls.Remove(replacementControl);
					Controls.Add(replacementControl);
				}
				if (!detachedControl.IsDisposed)
				{
					Controls.Remove(detachedControl);
					detachedControl.Dock = previousDockStyle;
					detachedControl.Size = previousSize;
					System.Windows.Forms.ScrollableControl scrollableParentControl = previousParent as System.Windows.Forms.ScrollableControl;
					if (scrollableParentControl == null)
					{
						detachedControl.Location = previousLocation;
					}
					else
					{
						detachedControl.Location = new Point(previousLocation.X + scrollableParentControl.DisplayRectangle.Left, previousLocation.Y + scrollableParentControl.DisplayRectangle.Top);
					}
					previousParent.Controls.Add(detachedControl);
					previousParent.Controls.SetChildIndex(detachedControl, previousChildIndex);
					detachedControl.ShowDetacher = true;
					// A new delegate with the same target and method still removes the earlier
					// subscription.
					previousParent.Disposed -= new EventHandler(PreviousParent_Disposed);
				}
			}
		}

		private void PreviousParent_Disposed(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void DetachedUserControlForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs formClosingEventArgs)
		{
			// Reattaches only on a user close while the old parent is still alive.
			if ((formClosingEventArgs.CloseReason == CloseReason.UserClosing) && !previousParent.IsDisposed)
			{
				Attach();
			}
		}

		private void replacementControl_Click(object sender, System.EventArgs e)
		{
			this.BringToFront();
			this.Activate();
		}

		private void DetachedUserControlForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs keyPressEventArgs)
		{
			// Escape character; KeyPreview lets the form see it before the focused child.
			if (keyPressEventArgs.KeyChar == '\x1b')
			{
				keyPressEventArgs.Handled = true;
				this.Close();
			}
		}
	}
}

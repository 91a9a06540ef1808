/*
 * Base user control that carries a small see-through corner button; clicking it moves the control
 * into its own DetachedUserControlForm, which hides the button while detached and shows it again
 * on reattach. The button image is loaded once and shared by all instances, and the button becomes
 * more opaque while the mouse is over it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Selratia.Controls.UI
{
	public partial class DetachableUserControl: DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Shared by every instance and loaded from an embedded resource on first construction.
		/// </summary>
		static private Bitmap activeImage = null;

		private TransparentPanel panelControl;
        private bool showDetacher = true;
        private bool fillGap = true;

		public DetachableUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			if (activeImage == null)
			{
				// Double-checked lock so concurrent constructors load the bitmap only once.
				lock(typeof(DetachableUserControl))
				{
					if (activeImage == null)
					{
						activeImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Selratia.Controls.UI.UpIcon.png"));
					}
				}
			}
			this.panelControl.BackgroundImage = activeImage;
			this.panelControl.Transparency = 0.2F;
		}

		private void panelControlDetacher_Click(object sender, System.EventArgs e)
		{
			DetachedUserControlForm formDetachedControl = new DetachedUserControlForm();
			// The DetachedControl setter performs the detach immediately, before the form is
			// shown.
			formDetachedControl.DetachedControl = this;
			formDetachedControl.Show();
		}

		private void panelControlDetacher_MouseEnter(object sender, System.EventArgs e)
		{
			panelControl.Transparency = 0.8F;
			panelControl.Invalidate();
		}

		private void panelControlDetacher_MouseLeave(object sender, System.EventArgs e)
		{
			panelControl.Transparency = 0.2F;
			// Repaints the parent and its children at once so the fainter image is not drawn over
			// stale, brighter pixels left behind the see-through panel.
			panelControl.Parent.Invalidate(true);
			panelControl.Parent.Update();
		}

        /// <summary>
        /// Show or hide the detacher
        /// </summary>
        [Category("DetachableUserControl"), DefaultValue(true)]
        public bool ShowDetacher
        {
            set
            {
                showDetacher = value;
                panelControl.Visible = value;
                panelControl.BringToFront();
            }
            get
            {
                return showDetacher;
            }
        }

        /// <summary>
        /// Control detchable and prevent the form get smaller when detaches
        /// </summary>
        [Category("DetachableUserControl"), DefaultValue(true)]
        public bool FillGap
        {
            get { return fillGap; }
            set { fillGap = value; }
        }


		private void DetachableUserControl_Load(object sender, EventArgs e)
		{
			// Raises the button above child controls added after InitializeComponent, such as
			// those of derived controls.
			panelControl.BringToFront();
		}

	}
}

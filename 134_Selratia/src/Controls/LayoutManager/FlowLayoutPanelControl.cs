/*
 * Arranges child controls during layout in one of two styles, then resizes the panel's height to
 * fit them. In flow style, children go left to right in collection order with HorizontalGap
 * between them. A new row starts once the next child would reach the parent's width, or the
 * panel's own width if there is no parent. Rows are VerticalGap apart and as tall as their tallest
 * child. In vertical style, each child is stacked at the left edge below the previous one.
 * Arranging runs only once the window handle exists and outside design mode; otherwise only the
 * base layout runs.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Selratia.Localization;

namespace Selratia.Controls.LayoutManager
{
	/// <summary>
	/// Summary description for FlowLayoutPanelControl.
	/// </summary>
	public class FlowLayoutPanelControl : DevExpress.XtraEditors.PanelControl
	{
		private System.ComponentModel.IContainer components;

		public FlowLayoutPanelControl()
		{
			InitializeComponent();
		}

		LayoutStyle layoutStyle = LayoutStyle.FlowLayout;
		[Category("FlowLayoutPanelControl")]
		[DefaultValue(LayoutStyle.FlowLayout)]
		public LayoutStyle LayoutStyle
		{
			get
			{
				return this.layoutStyle;
			}
			set
			{
				this.layoutStyle = value;
			}
		}
		
		int horizontalGap = 2;
		[Category("FlowLayoutPanelControl")]
		[DefaultValue(2)]
		public int HorizontalGap
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return horizontalGap;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				horizontalGap = value;
			}
		}

		int verticalGap = 2;
		[Category("FlowLayoutPanelControl")]
		[DefaultValue(2)]
		public int VerticalGap
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return verticalGap;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				verticalGap = value;
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (this.LayoutStyle == LayoutStyle.FlowLayout &&
				this.IsHandleCreated && !this.DesignMode)
			{
				int top = 0;
				// left starts one gap to the left so the first child's gap cancels out and it
				// lands at 0. For example, with width 100, gap 2 and three 40-wide children: the
				// first goes to left 0, the second to 42, and the third wraps (42+40+40+2 = 124 >=
				// 100).
				int left = -horizontalGap;
				int yTop = 0;
				int lastWidth = 0;
				int width = this.Parent != null ? this.Parent.Width : this.Width;
                foreach (Control c in Controls)
                {
                    // The test uses >=, so a child that would end exactly at the available width
                    // also wraps; a child wider than the width starts a row of its own.
                    if (left + lastWidth +  c.Width + horizontalGap >= width)
                    {
                        top+= yTop + verticalGap;
                        left = 0;
                        yTop = 0;
                    }
                    else
                    {
                        left += lastWidth + horizontalGap;
                    }
                    c.Top = top;
                    c.Left = left;
                    lastWidth = c.Width;
                    if (c.Height > yTop)
                        yTop = c.Height;

                }

				// After the loop, top holds the last row's start and yTop that row's height; in
				// the example above that gives 12 + 10 = 22 for 10-high children.
				this.Height = top + yTop;
				this.AutoScrollPosition = new Point(0,0);
			}
			else if (this.LayoutStyle == LayoutStyle.VerticalLayout &&
 				this.IsHandleCreated && !this.DesignMode)
			{
				int top = 0;
				int left = -horizontalGap;
				int lastHeight = 0;
				foreach (Control c in Controls)
				{
					// Because lastHeight starts at 0, the first child is placed at verticalGap
					// rather than 0, and each later child sits one gap below the previous one's
					// bottom.
					top += lastHeight + verticalGap;
					left = 0;
					lastHeight = 0;

					c.Top = top;
					c.Left = left;
					if (c.Height > lastHeight)
						lastHeight = c.Height;

				}
				this.Height = top + lastHeight;
				AutoScrollPosition = new Point(0,0);
			}
			base.OnLayout (levent);
		}

		#region Designer code
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlowLayoutPanelControl));
			this.SuspendLayout();
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "FlowLayoutPanelControl";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}

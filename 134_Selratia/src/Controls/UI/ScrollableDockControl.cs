/*
 * Docked container that wraps a DevExpress scrollable control around one inner panel. It keeps the
 * panel sized to the visible area minus any shown scroll bar, so controls placed in ScrollableArea
 * scroll only when the panel's minimum size exceeds that area. Layout runs on each Layout event of
 * the scrollable control, is deferred between BeginInit and EndInit, and reapplies the horizontal
 * scroll setting each time. The designer class lets child controls be dropped into the panel at
 * design time.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;

namespace Selratia.Controls.UI
{
  [Designer(typeof(ScrollableDockControlDesigner))]
  public class ScrollableDockControl : XtraUserControl, ISupportInitialize
  {
    /// <summary>
    /// Width of the current skin's scroll shaft image, used as the scroll bar thickness. It stays 0
    /// when that skin element has no image.
    /// </summary>
    int scrollbarSize;
    bool inInit;

    private System.ComponentModel.IContainer components = null;
    private XtraScrollableControl xtraScrollableControl;
    public PanelControl scrollableArea;

    public ScrollableDockControl()
    {
      InitializeComponent();
      Skin skin = CommonSkins.GetSkin(this.xtraScrollableControl.LookAndFeel);
      string skinname = CommonSkins.SkinScrollShaft;
      SkinElement element = skin[skinname];
      if (element.Image != null)
        scrollbarSize = element.Image.Image.Size.Width;
    }

	/// <summary>
	/// A beállítható minimális scrollozócsúszka méret.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Size MinimumScrollSize
	{
		// WinForms clamps the panel's size to at least this minimum, so a smaller viewport has to
		// scroll to show the rest.
		get { return this.scrollableArea.MinimumSize; }
		set { this.scrollableArea.MinimumSize = value; }
	}

	bool showHorizontalScroll = true;

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool ShowHorizontalScroll
	{
		set
		{	xtraScrollableControl.HorizontalScroll.Enabled = value;
			xtraScrollableControl.HorizontalScroll.Visible = value;
			this.showHorizontalScroll = value;
		}
	}

    public int ScrollableAreaWidth
    {
      get
      {
        // Example: Width 300 with the vertical bar visible and scrollbarSize 17 gives 283.
        int w = Width;
        if (xtraScrollableControl.VerticalScroll.Visible)
            w -= scrollbarSize;
        return w;
      }
    }

    public int ScrollableAreaHeight
    {
      get
      {
        int h = Height;
        if (xtraScrollableControl.HorizontalScroll.Visible)
            h -= scrollbarSize;
        return h;
      }
    }

    private void xtraScrollableControl_Layout(object sender, LayoutEventArgs e)
    {
      DoLayout();
    }

    private void DoLayout()
    {
      if (inInit) return;
      int width = this.ScrollableAreaWidth;
      int height = this.ScrollableAreaHeight;
      // Resizing only on change avoids setting an identical size on every layout pass.
      if (width != this.scrollableArea.Width || height != this.scrollableArea.Height)
        this.scrollableArea.Size = new Size(width, height);
      // Felülírjuk a scroll settings-et
      xtraScrollableControl.HorizontalScroll.Enabled = showHorizontalScroll;
      xtraScrollableControl.HorizontalScroll.Visible = showHorizontalScroll;
	}

    #region ISupportInitialize Members

    public void BeginInit()
    {
      inInit = true;
    }

    public void EndInit()
    {
      // Runs the layout that was skipped while inInit was true.
      inInit = false;
      DoLayout();
    }

    #endregion

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public PanelControl ScrollableArea
    {
      get
      {
        return scrollableArea;
      }
    }

    #region Component Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.xtraScrollableControl = new DevExpress.XtraEditors.XtraScrollableControl();
      this.scrollableArea = new DevExpress.XtraEditors.PanelControl();
      this.xtraScrollableControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
      this.SuspendLayout();
      // 
      // xtraScrollableControl
      // 
      this.xtraScrollableControl.Controls.Add(this.scrollableArea);
      this.xtraScrollableControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xtraScrollableControl.Location = new System.Drawing.Point(0, 0);
      this.xtraScrollableControl.Margin = new System.Windows.Forms.Padding(0);
      this.xtraScrollableControl.Name = "xtraScrollableControl";
      this.xtraScrollableControl.Size = new System.Drawing.Size(150, 150);
      this.xtraScrollableControl.TabIndex = 0;
      this.xtraScrollableControl.Layout += new System.Windows.Forms.LayoutEventHandler(this.xtraScrollableControl_Layout);
      // 
      // scrollableArea
      // 
      this.scrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.scrollableArea.Location = new System.Drawing.Point(0, 0);
      this.scrollableArea.Margin = new System.Windows.Forms.Padding(0);
      this.scrollableArea.Name = "scrollableArea";
      this.scrollableArea.Size = new System.Drawing.Size(150, 150);
      this.scrollableArea.TabIndex = 0;
      // 
      // ScrollableDockControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.xtraScrollableControl);
      this.Name = "ScrollableDockControl";
      this.xtraScrollableControl.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }

  public class ScrollableDockControlDesigner : ParentControlDesigner
  {

 
    public override void Initialize(System.ComponentModel.IComponent component)
    {
      base.Initialize(component);
      ScrollableDockControl scrollableDockControl = this.Control as ScrollableDockControl;
      if (scrollableDockControl != null)
      {
       
        // Registers the inner panel with the designer as a nested design surface named
        // ScrollableArea, so controls dropped in the designer land inside the panel rather than on
        // the outer control.
        this.EnableDesignMode(scrollableDockControl.ScrollableArea, "ScrollableArea");
      }
    }
  }
}

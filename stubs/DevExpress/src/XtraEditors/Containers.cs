// Stand-in written for this project for DevExpress (DevExpress.XtraEditors): labels, buttons,
// panels, group boxes, split containers and list boxes, each built on its Windows Forms
// counterpart.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors;

public enum ImageLocation { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

public enum SplitFixedPanel { None, Panel1, Panel2 }

public enum SplitPanelVisibility { Both, Panel1, Panel2 }

/// <summary>A label whose appearance sets its font, colours and text alignment.</summary>
public class LabelControl : Label
{
    private LabelAutoSizeMode autoSizeMode;
    private static readonly ToolTip toolTips = new ToolTip();
    private string toolTip;

    public LabelControl()
    {
        AutoSize = true;
        Appearance.Changed += (s, e) =>
        {
            // Unlike DevExpress, this stub never renders HTML tags in the text when
            // AllowHtmlString is set, and it ignores ImageOptions, StyleController and
            // ToolTipController.
            Appearance.ApplyTo(this);
            if (Appearance.Options.UseTextOptions) TextAlign = Appearance.TextOptions.ToContentAlignment();
            if (Appearance.Image != null) Image = Appearance.Image;
        };
    }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public LabelAutoSizeMode AutoSizeMode
    {
        get => autoSizeMode;
        set
        {
            autoSizeMode = value;
            AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
            if (value == LabelAutoSizeMode.Vertical) MaximumSize = new Size(Width, 0);
        }
    }

    public bool AllowHtmlString { get; set; }

    public object StyleController { get; set; }

    public ToolTipController ToolTipController { get; set; }

    public string ToolTip { get => toolTip; set { toolTip = value; toolTips.SetToolTip(this, value); } }

    public LabelControlImageOptions ImageOptions { get; } = new LabelControlImageOptions();

    /// <summary>
    /// This stub never applies LookAndFeel or skins to any control in this file, unlike DevExpress,
    /// where they change how the control is painted.
    /// </summary>
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    private BorderStyles borderStyle;

    /// <summary>
    /// The label's border as DevExpress names it; Default and NoBorder draw none, as a label has
    /// by default.
    /// </summary>
    public new BorderStyles BorderStyle
    {
        get => borderStyle;
        set
        {
            borderStyle = value;
            base.BorderStyle = value switch { BorderStyles.Default or BorderStyles.NoBorder => System.Windows.Forms.BorderStyle.None, BorderStyles.Style3D => System.Windows.Forms.BorderStyle.Fixed3D, _ => System.Windows.Forms.BorderStyle.FixedSingle };
        }
    }
}

/// <summary>The image of a label.</summary>
public class LabelControlImageOptions
{
    public Image Image { get; set; }

    public ContentAlignment Alignment { get; set; }
}

/// <summary>The image of a button and where it lies.</summary>
public class SimpleButtonImageOptions
{
    private readonly SimpleButton owner;
    private ImageLocation location;

    internal SimpleButtonImageOptions(SimpleButton owner) { this.owner = owner; }

    public Image Image { get => owner.Image; set => owner.Image = value; }

    public int ImageIndex { get => owner.ImageIndex; set => owner.ImageIndex = value; }

    public ImageList ImageList { get => owner.ImageList; set => owner.ImageList = value; }

    public ImageLocation Location { get => location; set { location = value; owner.PlaceImage(value); } }

    /// <summary>
    /// Unlike DevExpress, this stub never draws SvgImage or SvgImageSize.
    /// </summary>
    public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }

    public Size SvgImageSize { get; set; }

    public ContentAlignment Alignment { get; set; }
}

/// <summary>A push button whose appearance sets its font and colours.</summary>
public class SimpleButton : Button
{
    private static readonly ToolTip toolTips = new ToolTip();
    private string toolTip;
    private ImageLocation imageLocation;
    private BorderStyles buttonStyle;

    public SimpleButton()
    {
        ImageOptions = new SimpleButtonImageOptions(this);
        Appearance.Changed += (s, e) =>
        {
            Appearance.ApplyTo(this);
            if (Appearance.Options.UseTextOptions) TextAlign = Appearance.TextOptions.ToContentAlignment();
        };
        UseVisualStyleBackColor = true;
    }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public SimpleButtonImageOptions ImageOptions { get; }

    public BorderStyles ButtonStyle
    {
        get => buttonStyle;
        set
        {
            buttonStyle = value;
            FlatStyle = value switch { BorderStyles.NoBorder or BorderStyles.Flat or BorderStyles.UltraFlat or BorderStyles.HotFlat => FlatStyle.Flat, BorderStyles.Style3D => FlatStyle.Standard, _ => FlatStyle.Standard };
            if (value == BorderStyles.NoBorder) FlatAppearance.BorderSize = 0;
        }
    }

    public ImageLocation ImageLocation { get => imageLocation; set { imageLocation = value; PlaceImage(value); } }

    public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }

    public bool AllowHtmlDraw { get; set; }

    public object StyleController { get; set; }

    public string ToolTip { get => toolTip; set { toolTip = value; toolTips.SetToolTip(this, value); } }

    public ToolTipController ToolTipController { get; set; }

    public SuperToolTip SuperTip { get; set; }

    internal void PlaceImage(ImageLocation location)
    {
        // Default and the other locations not listed here leave TextImageRelation unchanged in
        // this stub.
        switch (location)
        {
            case ImageLocation.TopLeft: case ImageLocation.TopCenter: case ImageLocation.TopRight:
                TextImageRelation = TextImageRelation.ImageAboveText; break;
            case ImageLocation.BottomLeft: case ImageLocation.BottomCenter: case ImageLocation.BottomRight:
                TextImageRelation = TextImageRelation.TextAboveImage; break;
            case ImageLocation.MiddleRight:
                TextImageRelation = TextImageRelation.TextBeforeImage; break;
            case ImageLocation.MiddleCenter:
                TextImageRelation = TextImageRelation.Overlay; ImageAlign = ContentAlignment.MiddleCenter; break;
            case ImageLocation.MiddleLeft:
                TextImageRelation = TextImageRelation.ImageBeforeText; break;
        }
    }
}

/// <summary>A button with a drop-down menu, opened from its arrow side.</summary>
public class DropDownButton : SimpleButton
{
    public object DropDownControl { get; set; }

    public bool ShowArrowButton { get; set; } = true;

    public event EventHandler ArrowButtonClick;

    protected override void OnClick(EventArgs e)
    {
        var pt = PointToClient(Cursor.Position);
        // The stub has no drawn arrow part. Instead, a click within 18 pixels of the right edge,
        // or any click when no Click handler is attached, opens the drop-down. ShowArrowButton is
        // ignored.
        if (DropDownControl != null && (pt.X >= Width - 18 || !HasClickHandler))
        {
            ArrowButtonClick?.Invoke(this, EventArgs.Empty);
            ShowDropDown();
            return;
        }
        base.OnClick(e);
    }

    private bool HasClickHandler => Events[ClickEventKey] != null;

    private static readonly object ClickEventKey = typeof(Control).GetField("EventClick", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.GetValue(null);

    public void ShowDropDown()
    {
        switch (DropDownControl)
        {
            case Utils.Menu.DXPopupMenu m: m.ShowPopup(this, new Point(0, Height)); break;
            case XtraBars.PopupMenu p: p.ShowPopup(PointToScreen(new Point(0, Height))); break;
            case ContextMenuStrip c: c.Show(this, new Point(0, Height)); break;
        }
    }
}

/// <summary>A toggle button: each click flips Checked. Buttons sharing a GroupIndex behave as a group.</summary>
public class CheckButton : SimpleButton
{
    private bool isChecked;

    public event EventHandler CheckedChanged;

    public int GroupIndex { get; set; } = -1;

    public bool AllowAllUnchecked { get; set; }

    public bool Checked
    {
        get => isChecked;
        set
        {
            if (isChecked == value) return;
            isChecked = value;
            // Unlike DevExpress, which paints a pressed look, this stub shows the checked state
            // only by switching to a flat style.
            FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
            if (value && GroupIndex >= 0 && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c is CheckButton other && other != this && other.GroupIndex == GroupIndex) other.Checked = false;
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    protected override void OnClick(EventArgs e)
    {
        if (!(GroupIndex >= 0 && isChecked && !AllowAllUnchecked)) Checked = !Checked;
        base.OnClick(e);
    }
}

/// <summary>A panel whose appearance sets its colours; its border follows BorderStyle.</summary>
public class PanelControl : Panel, ISupportInitialize
{
    private BorderStyles borderStyle;

    public PanelControl()
    {
        Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        BorderStyle = BorderStyles.Default;
    }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public new BorderStyles BorderStyle
    {
        get => borderStyle;
        set
        {
            borderStyle = value;
            base.BorderStyle = value switch { BorderStyles.NoBorder => System.Windows.Forms.BorderStyle.None, BorderStyles.Style3D => System.Windows.Forms.BorderStyle.Fixed3D, _ => System.Windows.Forms.BorderStyle.FixedSingle };
        }
    }

    public Image ContentImage { get => BackgroundImage; set => BackgroundImage = value; }

    public ContentAlignment ContentImageAlignment
    {
        get => BackgroundImageLayout == ImageLayout.Center ? ContentAlignment.MiddleCenter : ContentAlignment.TopLeft;
        set => BackgroundImageLayout = value == ContentAlignment.TopLeft ? ImageLayout.None : ImageLayout.Center;
    }

    /// <summary>
    /// This stub ignores AllowTouchScroll.
    /// </summary>
    public bool AllowTouchScroll { get; set; }

    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();
}

/// <summary>A group box with a caption; its appearance sets its colours.</summary>
public class GroupControl : GroupBox, ISupportInitialize
{
    private bool showCaption = true;
    private string caption = string.Empty;

    public GroupControl()
    {
        Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        AppearanceCaption.Changed += (s, e) => { if (AppearanceCaption.Options.UseFont) Font = AppearanceCaption.Font; };
    }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    /// <summary>
    /// Unlike DevExpress, this stub ignores BorderStyle, CaptionImage, CaptionImageLocation,
    /// CaptionImagePadding and CaptionLocation. The caption is always the group box's own text at
    /// the top.
    /// </summary>
    public BorderStyles BorderStyle { get; set; }

    public Image CaptionImage { get; set; }

    public GroupElementLocation CaptionImageLocation { get; set; }

    public Padding CaptionImagePadding { get; set; }

    public Locations CaptionLocation { get; set; }

    public bool ShowCaption
    {
        get => showCaption;
        set { showCaption = value; base.Text = value ? caption : string.Empty; }
    }

    public override string Text
    {
        get => caption;
        set { caption = value ?? string.Empty; base.Text = showCaption ? caption : string.Empty; }
    }

    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();
}

public enum Locations { Default, Top, Bottom, Left, Right }

/// <summary>One side of a split container.</summary>
public class SplitGroupPanel : Panel, ISupportInitialize
{
    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();

    private int minSize = 25;

    internal SplitContainerControl Owner { get; set; }

    public int MinSize { get => minSize; set { minSize = value; Owner?.UpdateLayout(); } }

    /// <summary>
    /// This stub ignores ShowCaption; the panel never shows a caption.
    /// </summary>
    public bool ShowCaption { get; set; }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    private BorderStyles borderStyle = BorderStyles.Default;

    /// <summary>As PanelControl's: NoBorder draws none, Style3D a sunken one, the rest a single line.</summary>
    public new BorderStyles BorderStyle
    {
        get => borderStyle;
        set
        {
            borderStyle = value;
            base.BorderStyle = value switch { BorderStyles.NoBorder => System.Windows.Forms.BorderStyle.None, BorderStyles.Style3D => System.Windows.Forms.BorderStyle.Fixed3D, _ => System.Windows.Forms.BorderStyle.FixedSingle };
        }
    }
}

/// <summary>
/// Two panels with a splitter between them, side by side when Horizontal, else one above the
/// other. SplitterPosition is the size of the fixed panel (Panel1 unless FixedPanel says Panel2).
/// </summary>
public class SplitContainerControl : Panel, ISupportInitialize
{
    private readonly Splitter splitter = new Splitter();
    private bool horizontal = true;
    private int splitterPosition = 100;
    private SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;
    private SplitPanelVisibility panelVisibility;

    public SplitContainerControl()
    {
        Panel1 = new SplitGroupPanel { Owner = this };
        Panel2 = new SplitGroupPanel { Owner = this, Dock = DockStyle.Fill };
        Controls.Add(Panel2);
        Controls.Add(splitter);
        Controls.Add(Panel1);
        splitter.SplitterMoved += (s, e) =>
        {
            var fixedSide = fixedPanel == SplitFixedPanel.Panel2 ? Panel2 : Panel1;
            splitterPosition = horizontal ? fixedSide.Width : fixedSide.Height;
            SplitterPositionChanged?.Invoke(this, EventArgs.Empty);
        };
        UpdateLayout();
    }

    public event EventHandler SplitterPositionChanged;

    public SplitGroupPanel Panel1 { get; }

    public SplitGroupPanel Panel2 { get; }

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public new BorderStyles BorderStyle
    {
        get => borderStyle;
        set
        {
            borderStyle = value;
            base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    private BorderStyles borderStyle = BorderStyles.NoBorder;

    public bool Horizontal { get => horizontal; set { horizontal = value; UpdateLayout(); } }

    public int SplitterPosition { get => splitterPosition; set { splitterPosition = value; UpdateLayout(); } }

    public SplitFixedPanel FixedPanel { get => fixedPanel; set { fixedPanel = value; UpdateLayout(); } }

    public SplitPanelVisibility PanelVisibility { get => panelVisibility; set { panelVisibility = value; UpdateLayout(); } }

    public bool IsSplitterFixed { get => !splitter.Enabled; set => splitter.Enabled = !value; }

    /// <summary>
    /// Unlike DevExpress, where Collapsed hides a panel, this stub only stores it.
    /// </summary>
    public bool Collapsed { get; set; }

    internal void UpdateLayout()
    {
        if (Panel1 == null || Panel2 == null) return;
        SuspendLayout();
        var fixedSide = fixedPanel == SplitFixedPanel.Panel2 ? Panel2 : Panel1;
        var fillSide = fixedSide == Panel1 ? Panel2 : Panel1;
        fixedSide.Dock = horizontal ? (fixedSide == Panel1 ? DockStyle.Left : DockStyle.Right) : (fixedSide == Panel1 ? DockStyle.Top : DockStyle.Bottom);
        fillSide.Dock = DockStyle.Fill;
        splitter.Dock = fixedSide.Dock;
        if (horizontal) fixedSide.Width = splitterPosition; else fixedSide.Height = splitterPosition;
        splitter.MinSize = fixedSide.MinSize;
        splitter.MinExtra = fillSide.MinSize;
        Panel1.Visible = panelVisibility != SplitPanelVisibility.Panel2;
        Panel2.Visible = panelVisibility != SplitPanelVisibility.Panel1;
        splitter.Visible = panelVisibility == SplitPanelVisibility.Both;
        if (panelVisibility != SplitPanelVisibility.Both)
            (panelVisibility == SplitPanelVisibility.Panel1 ? Panel1 : Panel2).Dock = DockStyle.Fill;
        Controls.SetChildIndex(fillSide, 0);
        Controls.SetChildIndex(splitter, 1);
        Controls.SetChildIndex(fixedSide, 2);
        ResumeLayout();
    }

    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();
}

/// <summary>A splitter that resizes the docked control before it.</summary>
public class SplitterControl : Splitter
{
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
}

/// <summary>A list box whose appearance sets its font and colours.</summary>
public class ListBoxControl : ListBox, ISupportInitialize
{
    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();

    public ListBoxControl()
    {
        Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
    }

    public new BorderStyles BorderStyle
    {
        get => borderStyle;
        set
        {
            borderStyle = value;
            base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    private BorderStyles borderStyle;

    // The list kept in ascending order of its items' texts
    // (ListBox sorts ascending only; None leaves the order as added).
    public System.Windows.Forms.SortOrder SortOrder
    {
        get => sortOrder;
        set
        {
            sortOrder = value;
            Sorted = value == System.Windows.Forms.SortOrder.Ascending;
        }
    }

    private System.Windows.Forms.SortOrder sortOrder;

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    /// <summary>
    /// This stub ignores HotTrackItems and never highlights the item under the mouse.
    /// </summary>
    public bool HotTrackItems { get; set; }

    /// <summary>Runs each time the list is bound to its data anew.</summary>
    protected virtual void UpdateBindingManager() { }

    protected override void OnDataSourceChanged(EventArgs e)
    {
        base.OnDataSourceChanged(e);
        UpdateBindingManager();
    }
}

/// <summary>
/// A list of check boxes. ItemChecking may refuse a change; ItemCheck then tells the new state.
/// </summary>
public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
{
    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();

    public CheckedListBoxControl()
    {
        CheckOnClick = true;
        Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
    }

    public new BorderStyles BorderStyle
    {
        get => borderStyle;
        set
        {
            borderStyle = value;
            base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    private BorderStyles borderStyle;

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public event ItemCheckingEventHandler ItemChecking;

    public new event Controls.ItemCheckEventHandler ItemCheck;

    public int CheckedItemsCount => CheckedIndices.Count;

    public void CheckAll() { for (int i = 0; i < Items.Count; i++) SetItemChecked(i, true); }

    public void UnCheckAll() { for (int i = 0; i < Items.Count; i++) SetItemChecked(i, false); }

    protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
    {
        var checking = new ItemCheckingEventArgs(ice.Index, ice.NewValue, ice.CurrentValue);
        ItemChecking?.Invoke(this, checking);
        if (checking.Cancel)
        {
            ice.NewValue = ice.CurrentValue;
            return;
        }
        ice.NewValue = checking.NewValue;
        base.OnItemCheck(ice);
        ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
    }
}

/// <summary>Arguments of a list item that a handler may draw itself.</summary>
public class ListBoxDrawItemEventArgs : EventArgs
{
    public ListBoxDrawItemEventArgs(Utils.Drawing.GraphicsCache cache, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
    {
        Cache = cache;
        Appearance = appearance;
        Bounds = bounds;
        Item = item;
        Index = index;
        State = state;
    }

    public Utils.Drawing.GraphicsCache Cache { get; }

    public Graphics Graphics => Cache.Graphics;

    public AppearanceObject Appearance { get; }

    public Rectangle Bounds { get; }

    public object Item { get; }

    public int Index { get; }

    public DrawItemState State { get; }

    public bool Handled { get; set; }
}

public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

/// <summary>Shared look settings for editors.</summary>
public class StyleController : Component, ISupportInitialize // ISupportInitialize used by RootForm2's designer code (the balance screens open through it)
{
    public StyleController() { }

    public StyleController(IContainer container) { container?.Add(this); }

    /// <summary>
    /// Unlike DevExpress, where a StyleController passes its settings to the editors linked to it,
    /// this stub never applies them.
    /// </summary>
    public BorderStyles BorderStyle { get; set; }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    // The designer brackets its settings with BeginInit/EndInit; the settings
    // here take effect as they are set, so there is nothing to defer.
    public void BeginInit() { }

    public void EndInit() { }
}

/// <summary>The content a popup container editor opens.</summary>
public class PopupContainerControl : Panel
{
}

// Stand-in written for this project for DevExpress (DevExpress.XtraBars): the bar manager, its bars
// (each a ToolStrip in the dock control of its side of the form), popup menus (ContextMenuStrip)
// and their settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars.Controls;

namespace DevExpress.XtraBars;

/// <summary>
/// Keeps the items and bars of a form. Once the form is set (and initialisation has ended), each
/// bar is shown as a ToolStrip in the dock control of its side.
/// </summary>
public class BarManager : Component, ISupportInitialize
{
    private Control form;
    private int initCount;
    private Bar mainMenu, statusBar;

    public BarManager() : this(null) { }

    public BarManager(IContainer container)
    {
        container?.Add(this);
        Bars = new Bars(this);
        Items = new BarManagerItems(this);
    }

    public event ItemClickEventHandler ItemClick;
    public event CreateCustomizationFormEventHandler CreateCustomizationForm;

    public Bars Bars { get; }

    public BarManagerItems Items { get; }

    public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

    public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();

    public XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; } = new XtraEditors.Repository.RepositoryItemCollection();

    public Control Form { get => form; set { form = value; Layout(); } }

    public Bar MainMenu { get => mainMenu; set { mainMenu = value; if (value != null) value.IsMainMenu = true; Layout(); } }

    public Bar StatusBar { get => statusBar; set { statusBar = value; if (value != null) value.IsStatusBar = true; Layout(); } }

    public BarAndDockingController Controller { get; set; }

    public object Images { get; set; }

    public object LargeImages { get; set; }

    public int MaxItemId { get; set; }

    /// <summary>
    /// These switches are only stored: no code here lets them allow or block anything, whereas
    /// DevExpress enforces them in its menus and customization.
    /// </summary>
    public bool AllowCustomization { get; set; } = true;
    public bool AllowItemAnimatedHighlighting { get; set; } = true;
    public bool AllowMoveBarOnToolbar { get; set; } = true;
    public bool AllowQuickCustomization { get; set; } = true;
    public bool AllowShowToolbarsPopup { get; set; } = true;
    public bool ShowFullMenus { get; set; }
    public bool ShowFullMenusAfterDelay { get; set; } = true;
    public BarMdiMenuMergeStyle MdiMenuMergeStyle { get; set; }
    public ToolTipController ToolTipController { get; set; }
    public BarManagerOptionsLayout OptionsLayout { get; } = new BarManagerOptionsLayout();

    public void BeginInit() => initCount++;

    public void EndInit()
    {
        if (--initCount <= 0) { initCount = 0; Layout(); }
    }

    public void BeginUpdate() => BeginInit();

    public void EndUpdate() => EndInit();

    internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

    /// <summary>Puts each bar's strip in the dock control of its side (or on the form).</summary>
    internal void Layout()
    {
        if (initCount > 0 || form == null) return;
        foreach (Bar bar in Bars)
        {
            var strip = bar.BarControl;
            var host = DockControls.FirstOrDefault(d => d.Dock == ToDock(bar.DockStyle)) ?? (Control)form;
            if (strip.Parent != host)
            {
                strip.Parent?.Controls.Remove(strip);
                strip.Dock = ToDock(bar.DockStyle);
                host.Controls.Add(strip);
            }
            strip.Visible = bar.Visible;
        }
        foreach (var d in DockControls) d.AutoSize = true;
    }

    private static DockStyle ToDock(BarDockStyle s) => s switch
    {
        BarDockStyle.Top => DockStyle.Top, BarDockStyle.Bottom => DockStyle.Bottom,
        BarDockStyle.Left => DockStyle.Left, BarDockStyle.Right => DockStyle.Right, _ => DockStyle.Top,
    };

    /// <summary>Opens the customization window.</summary>
    public void Customize()
    {
        var e = new CreateCustomizationFormEventArgs();
        CreateCustomizationForm?.Invoke(this, e);
        var f = e.CustomizationForm ?? new Customization.CustomizationForm(null, UserLookAndFeel.Default);
        f.Init(this);
        f.Show(form?.FindForm());
    }

    /// <summary>Writes which bars show where and which items are visible.</summary>
    public void SaveLayoutToStream(Stream stream)
    {
        // Each bar is written as just its name, its dock side as a number and its visibility. This
        // keeps far less than a DevExpress layout, which also stores item links and bar positions.
        new XElement("bars", Bars.Cast<Bar>().Select(b => new XElement("bar", new XAttribute("name", b.BarName ?? string.Empty),
            new XAttribute("dock", (int)b.DockStyle), new XAttribute("visible", b.Visible)))).Save(stream);
    }

    public void RestoreLayoutFromStream(Stream stream)
    {
        foreach (var e in XElement.Load(stream).Elements("bar"))
        {
            var bar = Bars[(string)e.Attribute("name")];
            if (bar == null) continue;
            bar.DockStyle = (BarDockStyle)(int)e.Attribute("dock");
            bar.Visible = (bool)e.Attribute("visible");
        }
        Layout();
    }
}

/// <summary>Layout options of a bar manager.</summary>
public class BarManagerOptionsLayout
{
    public string LayoutVersion { get; set; } = string.Empty;

    public bool AllowAddNewItems { get; set; } = true;
}

/// <summary>The bars of a manager.</summary>
public class Bars : CollectionBase
{
    private readonly BarManager manager;

    internal Bars(BarManager manager) { this.manager = manager; }

    public Bar this[int index] => (Bar)List[index];

    public Bar this[string name] => InnerList.Cast<Bar>().FirstOrDefault(b => b.BarName == name);

    public int Add(Bar bar)
    {
        bar.Manager = manager;
        var i = List.Add(bar);
        manager.Layout();
        return i;
    }

    public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
}

/// <summary>The items of a manager, by name.</summary>
public class BarManagerItems : CollectionBase, IEnumerable<BarItem>
{
    private readonly BarManager manager;

    internal BarManagerItems(BarManager manager) { this.manager = manager; }

    public BarItem this[int index] => (BarItem)List[index];

    public BarItem this[string name] => InnerList.Cast<BarItem>().FirstOrDefault(i => i.Name == name);

    public int Add(BarItem item)
    {
        item.Manager = manager;
        if (item.Id < 0) item.Id = manager.MaxItemId++;
        return List.Add(item);
    }

    public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }

    public void Remove(BarItem item) => List.Remove(item);

    public bool Contains(BarItem item) => List.Contains(item);

    public new IEnumerator<BarItem> GetEnumerator() => InnerList.Cast<BarItem>().GetEnumerator();
}

/// <summary>Options of a bar.</summary>
public class BarOptions
{
    public bool AllowQuickCustomization { get; set; } = true;
    public bool DrawDragBorder { get; set; } = true;
    public bool UseWholeRow { get; set; }
    public bool MultiLine { get; set; }
    public bool DisableClose { get; set; }
    public bool DisableCustomization { get; set; }
    public bool DrawSizeGrip { get; set; }
    public bool RotateWhenVertical { get; set; } = true;
    public bool AllowRename { get; set; }
}

/// <summary>A bar: a ToolStrip of item links docked on a side of the form.</summary>
public class Bar : ISupportInitialize
{
    private BarDockStyle dockStyle = BarDockStyle.Top;
    private bool visible = true;
    private CustomBarControl barControl;

    public Bar()
    {
        ItemLinks = new BarItemLinkCollection(Refill);
        LinksPersistInfo = new LinksInfo(ItemLinks);
    }

    public Bar(BarManager manager, string name) : this()
    {
        BarName = name;
        Text = name;
        manager?.Bars.Add(this);
    }

    public BarManager Manager { get; internal set; }

    public string BarName { get; set; }

    public string Text { get; set; }

    public object Tag { get; set; }

    public BarDockStyle DockStyle { get => dockStyle; set { dockStyle = value; Manager?.Layout(); } }

    public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;

    public int DockCol { get; set; }

    public int DockRow { get; set; }

    public int Offset { get; set; }

    public Point FloatLocation { get; set; }

    public Size FloatSize { get; set; }

    public int BarItemHorzIndent { get; set; }

    public int BarItemVertIndent { get; set; }

    public bool Visible { get => visible; set { visible = value; if (barControl != null) barControl.Visible = value; } }

    public BarOptions OptionsBar { get; } = new BarOptions();

    public BarItemLinkCollection ItemLinks { get; }

    public LinksInfo LinksPersistInfo { get; }

    internal bool IsMainMenu { get; set; }

    internal bool IsStatusBar { get; set; }

    /// <summary>The strip that shows the bar.</summary>
    internal CustomBarControl BarControl
    {
        get
        {
            if (barControl == null)
            {
                barControl = new CustomBarControl(this);
                Refill();
            }
            return barControl;
        }
    }

    public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);

    public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }

    public void ClearLinks() => ItemLinks.Clear();

    public void BeginInit() { }

    public void EndInit() => Refill();

    private void Refill()
    {
        if (barControl == null) return;
        barControl.SuspendLayout();
        barControl.Items.Clear();
        foreach (var link in ItemLinks)
        {
            if (link.BeginGroup && barControl.Items.Count > 0) barControl.Items.Add(new ToolStripSeparator());
            barControl.Items.Add(link.Item.Show(link, IsMainMenu));
        }
        barControl.ResumeLayout();
    }
}

/// <summary>A side of a form where bars dock.</summary>
public class BarDockControl : Panel
{
    public BarDockControl()
    {
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        CausesValidation = false;
    }

    public BarManager Manager { get; set; }
}

/// <summary>A place anywhere on a form where bars dock.</summary>
public class StandaloneBarDockControl : BarDockControl
{
}

/// <summary>The look of bars and dock panels.</summary>
public class BarAndDockingController : Component, ISupportInitialize // ISupportInitialize used by the main window's designer code
{
    public BarAndDockingController() { }

    public void BeginInit() { }

    public void EndInit() { }

    public BarAndDockingController(IContainer container) { container?.Add(this); }

    /// <summary>
    /// Neither these appearances, the bar properties, the paint style nor the look and feel are
    /// ever applied to the strips in this stub, whereas DevExpress paints bars by them.
    /// </summary>
    public BarAppearances AppearancesBar { get; } = new BarAppearances();

    public DockingAppearances AppearancesDocking { get; } = new DockingAppearances();

    public BarProperties PropertiesBar { get; } = new BarProperties();

    public string PaintStyleName { get; set; }

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
}

/// <summary>Appearances of bars.</summary>
public class BarAppearances
{
    public System.Drawing.Font ItemsFont { get; set; } // a Font as in DevExpress; set by the main form's designer code
    public AppearanceObject Bar { get; } = new AppearanceObject();
    public AppearanceObject MainMenu { get; } = new AppearanceObject();
    public AppearanceObject StatusBar { get; } = new AppearanceObject();
}

/// <summary>Appearances of dock panels.</summary>
public class DockingAppearances
{
    public AppearanceObject FloatFormCaption { get; } = new AppearanceObject();
    public AppearanceObject Panel { get; } = new AppearanceObject();
    public AppearanceObject PanelCaption { get; } = new AppearanceObject();
}

/// <summary>Settings of bars.</summary>
public class BarProperties
{
    public bool AllowLinkLighting { get; set; } = true;
    public Size DefaultGlyphSize { get; set; } = new Size(16, 16);
    public Size DefaultLargeGlyphSize { get; set; } = new Size(32, 32);
    public AnimationType MenuAnimationType { get; set; }
    public int MostRecentItemsPercent { get; set; } = 95;
    public bool SubmenuHasShadow { get; set; } = true;
}

/// <summary>A named group of items.</summary>
public class BarManagerCategory
{
    public BarManagerCategory() { }

    public BarManagerCategory(string name, Guid guid)
    {
        Name = name;
        Guid = guid;
    }

    public string Name { get; set; }

    public Guid Guid { get; set; }

    public bool Visible { get; set; } = true;
}

/// <summary>A popup menu of item links, shown as a ContextMenuStrip.</summary>
public class PopupMenu : Component, ISupportInitialize
{
    public void BeginInit() { }

    public void EndInit() { }

    private ContextMenuStrip strip;

    public PopupMenu()
    {
        ItemLinks = new BarItemLinkCollection(() => { });
        LinksPersistInfo = new LinksInfo(ItemLinks);
    }

    public PopupMenu(IContainer container) : this() { container?.Add(this); }

    public PopupMenu(BarManager manager) : this() { Manager = manager; }

    public event CancelEventHandler BeforePopup;
    public event EventHandler Popup;
    public event EventHandler CloseUp;

    public BarManager Manager { get; set; }

    public string Name { get; set; }

    public BarItemLinkCollection ItemLinks { get; }

    public LinksInfo LinksPersistInfo { get; }

    public bool Opened => strip != null && strip.Visible;

    public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);

    public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }

    public void ClearLinks() => ItemLinks.Clear();

    /// <summary>Shows the menu at a screen point.</summary>
    public void ShowPopup(Point screenPoint)
    {
        var before = new CancelEventArgs();
        BeforePopup?.Invoke(this, before);
        if (before.Cancel) return;
        strip?.Dispose();
        strip = new ContextMenuStrip();
        foreach (var link in ItemLinks)
        {
            if (link.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
            strip.Items.Add(link.Item.Show(link, true));
        }
        strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
        Popup?.Invoke(this, EventArgs.Empty);
        strip.Show(screenPoint);
    }

    public void ShowPopup(BarManager manager, Point screenPoint)
    {
        Manager = manager;
        ShowPopup(screenPoint);
    }

    public void HidePopup() => strip?.Close();
}

public class CreateCustomizationFormEventArgs : EventArgs
{
    public Customization.CustomizationForm CustomizationForm { get; set; }
}

public delegate void CreateCustomizationFormEventHandler(object sender, CreateCustomizationFormEventArgs e);

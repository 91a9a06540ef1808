// Stand-in written for this project for DevExpress (DevExpress.XtraBars): bar items. Each link of
// an item shows as a Windows Forms ToolStrip item; a change of the item updates all of them and a
// click on one raises ItemClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars;

public enum AnimationType { Default, System, Fade, Slide, Unfold, None }
public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
[Flags] public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
[Flags] public enum BarLinkUserDefines { None = 0, PaintStyle = 1, Caption = 2, Glyph = 4, Width = 8, KeyTip = 16 }
public enum BarMdiMenuMergeStyle { Always, WhenChildActivated, OnlyWhenMaximized, Never }
public enum BarMenuMerge { Add, MergeItems, Remove, Replace }
public enum BarStaticItemSize { None, Content, Spring }

/// <summary>A keyboard shortcut of an item.</summary>
public class BarShortcut
{
    public static readonly BarShortcut Empty = new BarShortcut(Keys.None);

    public BarShortcut(Keys key) { Key = key; }

    public BarShortcut(Keys key1, Keys key2) { Key = key1; SecondKey = key2; }

    public BarShortcut(Shortcut shortcut) : this((Keys)shortcut) { }

    public Keys Key { get; }

    public Keys SecondKey { get; }

    public bool IsExist => Key != Keys.None;
}

/// <summary>The image of an item.</summary>
public class BarItemImageOptions
{
    private readonly BarItem owner;
    private Image image;
    private int imageIndex = -1;

    internal BarItemImageOptions(BarItem owner) { this.owner = owner; }

    public Image Image { get => image; set { image = value; owner.Update(); } }

    public Image LargeImage { get; set; }

    public int ImageIndex { get => imageIndex; set { imageIndex = value; owner.Update(); } }

    public int LargeImageIndex { get; set; } = -1;

    public Utils.Svg.SvgImage SvgImage { get; set; }
}

/// <summary>The appearances of an item's states.</summary>
public class StateAppearances
{
    public AppearanceObject Normal { get; } = new AppearanceObject();
    public AppearanceObject Hovered { get; } = new AppearanceObject();
    public AppearanceObject Pressed { get; } = new AppearanceObject();
    public AppearanceObject Disabled { get; } = new AppearanceObject();
}

/// <summary>An item shown on bars and menus by its links.</summary>
public class BarItem : Component
{
    private string caption = string.Empty, hint;
    private bool enabled = true;
    private BarItemVisibility visibility;
    internal readonly List<ToolStripItem> shown = new List<ToolStripItem>();

    public BarItem()
    {
        ImageOptions = new BarItemImageOptions(this);
        Appearance.Changed += (s, e) => Update();
    }

    public BarItem(BarManager manager, string caption) : this()
    {
        Caption = caption;
        manager?.Items.Add(this);
    }

    public event ItemClickEventHandler ItemClick;
    public event ItemClickEventHandler ItemPress;
    public event ItemClickEventHandler ItemDoubleClick;

    public BarManager Manager { get; set; }

    public string Name { get; set; } = string.Empty;

    public int Id { get; set; } = -1;

    public string Caption { get => caption; set { caption = value ?? string.Empty; Update(); } }

    public string Hint { get => hint; set { hint = value; Update(); } }

    public bool Enabled { get => enabled; set { enabled = value; Update(); } }

    public BarItemVisibility Visibility { get => visibility; set { visibility = value; Update(); } }

    public BarItemImageOptions ImageOptions { get; }

    public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }

    public Image LargeGlyph { get => ImageOptions.LargeImage; set => ImageOptions.LargeImage = value; }

    public int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }

    public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;

    public BarManagerCategory Category { get; set; }

    public Guid CategoryGuid { get; set; }

    public object Tag { get; set; }

    public BarMenuMerge MergeType { get; set; }

    public int MergeOrder { get; set; }

    public BarItemPaintStyle PaintStyle { get; set; }

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public StateAppearances ItemAppearance { get; } = new StateAppearances();

    public SuperToolTip SuperTip { get; set; }

    public int Width { get; set; }

    public List<BarItemLink> Links { get; } = new List<BarItemLink>();

    /// <summary>Clicks the item as the user does.</summary>
    public void PerformClick() => OnClick(null);

    protected internal virtual void OnClick(BarItemLink link)
    {
        if (!enabled) return;
        var e = new ItemClickEventArgs(this, link);
        // Both events fire here on the click, ItemPress first, whereas DevExpress raises ItemPress
        // when the mouse button goes down, before ItemClick.
        ItemPress?.Invoke(this, e);
        ItemClick?.Invoke(this, e);
        Manager?.RaiseItemClick(e);
    }

    internal void RaiseDoubleClick(BarItemLink link) => ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this, link));

    /// <summary>Makes the ToolStrip item that shows a link of this item.</summary>
    protected internal virtual ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
    {
        ToolStripItem item = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
        item.Click += (s, e) => OnClick(link);
        return item;
    }

    internal ToolStripItem Show(BarItemLink link, bool inMenu)
    {
        var item = CreateStripItem(link, inMenu);
        item.Tag = link;
        shown.Add(item);
        item.Disposed += (s, e) => shown.Remove(item);
        Apply(item);
        return item;
    }

    internal void Update()
    {
        foreach (var i in shown.ToArray()) Apply(i);
    }

    protected virtual void Apply(ToolStripItem item)
    {
        item.Text = caption;
        item.ToolTipText = hint;
        item.Enabled = enabled;
        item.Available = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing;
        // Only Image, or an index into an ImageList in Manager.Images, is shown. LargeImage,
        // SvgImage and other image collections are never drawn here, whereas DevExpress uses them
        // too.
        var image = ImageOptions.Image ?? (ImageOptions.ImageIndex >= 0 && Manager?.Images is ImageList il && ImageOptions.ImageIndex < il.Images.Count ? il.Images[ImageOptions.ImageIndex] : null);
        item.Image = image;
        if (Appearance.Options.UseForeColor) item.ForeColor = Appearance.ForeColor;
        if (Appearance.Options.UseFont) item.Font = Appearance.Font;
        // The shortcut is set only on menu items and SecondKey is ignored, whereas DevExpress
        // handles item shortcuts through its bar manager wherever the item is linked. SuperTip,
        // PaintStyle and ItemAppearance are not applied here either.
        if (item is ToolStripMenuItem mi && ItemShortcut.IsExist) mi.ShortcutKeys = ItemShortcut.Key;
        if (item is ToolStripButton b && !(this is BarBaseButtonItem)) b.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
    }
}

/// <summary>A button-like item.</summary>
public class BarBaseButtonItem : BarItem
{
    private bool down;

    public int GroupIndex { get; set; }

    public bool AllowAllUp { get; set; }

    /// <summary>Whether the item shows pressed (for a check-style button).</summary>
    public bool Down
    {
        get => down;
        set
        {
            if (down == value) return;
            down = value;
            if (value && GroupIndex != 0 && Manager != null)
                foreach (var other in Manager.Items.OfType<BarBaseButtonItem>())
                    if (other != this && other.GroupIndex == GroupIndex) other.Down = false;
            Update();
            OnDownChanged();
        }
    }

    protected virtual void OnDownChanged() { }

    protected override void Apply(ToolStripItem item)
    {
        base.Apply(item);
        if (item is ToolStripButton b) b.Checked = down;
        if (item is ToolStripMenuItem m) m.Checked = down;
    }
}

/// <summary>A button; a check-style button toggles Down on each click.</summary>
public class BarButtonItem : BarBaseButtonItem
{
    public BarButtonItem() { }

    public BarButtonItem(BarManager manager, string caption) { Caption = caption; manager?.Items.Add(this); }

    public BarButtonStyle ButtonStyle { get; set; }

    public bool AllowDrawArrowInMenu { get; set; } = true;

    public bool DropDownEnabled { get; set; } = true;

    /// <summary>
    /// DropDownControl is only stored, so the item still shows as a plain button or menu item with
    /// no arrow or drop-down, whereas DevExpress opens this menu for the DropDown styles.
    /// </summary>
    public PopupMenu DropDownControl { get; set; }

    public DefaultBoolean CloseSubMenuOnClickMode { get; set; }

    protected internal override void OnClick(BarItemLink link)
    {
        if (ButtonStyle is BarButtonStyle.Check or BarButtonStyle.CheckDropDown && Enabled) Down = GroupIndex != 0 && Down && !AllowAllUp ? true : !Down;
        base.OnClick(link);
    }
}

/// <summary>A check item; a click flips Checked and raises CheckedChanged.</summary>
public class BarCheckItem : BarBaseButtonItem
{
    public BarCheckItem() { }

    public BarCheckItem(BarManager manager, bool check) { manager?.Items.Add(this); Checked = check; }

    public event ItemClickEventHandler CheckedChanged;

    public bool Checked { get => Down; set => Down = value; }

    public CheckBoxVisibility CheckBoxVisibility { get; set; }

    protected override void OnDownChanged() => CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));

    protected internal override void OnClick(BarItemLink link)
    {
        if (Enabled) Checked = GroupIndex != 0 && Checked ? true : !Checked;
        base.OnClick(link);
    }
}

public enum CheckBoxVisibility { None, BeforeText, AfterText }

/// <summary>A text item, shown as a label.</summary>
public class BarStaticItem : BarItem
{
    public BarStaticItemSize AutoSize { get; set; } = BarStaticItemSize.Content;

    public XtraEditors.Controls.BorderStyles Border { get; set; }

    public int LeftIndent { get; set; }

    public int RightIndent { get; set; }

    public StringAlignment TextAlignment { get; set; }

    protected internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
    {
        var label = new ToolStripStatusLabel { Spring = AutoSize == BarStaticItemSize.Spring };
        label.Click += (s, e) => OnClick(link);
        return label;
    }

    protected override void Apply(ToolStripItem item)
    {
        base.Apply(item);
        item.TextAlign = TextAlignment switch { StringAlignment.Center => ContentAlignment.MiddleCenter, StringAlignment.Far => ContentAlignment.MiddleRight, _ => ContentAlignment.MiddleLeft };
        if (Width > 0 && AutoSize == BarStaticItemSize.None) { item.AutoSize = false; item.Width = Width; }
    }
}

/// <summary>An item that opens a menu of its links.</summary>
public class BarSubItem : BarItem
{
    public BarSubItem()
    {
        ItemLinks = new BarItemLinkCollection(Changed);
        LinksPersistInfo = new LinksInfo(ItemLinks);
    }

    public BarSubItem(BarManager manager, string caption) : this() { Caption = caption; manager?.Items.Add(this); }

    public event EventHandler Popup;

    public BarItemLinkCollection ItemLinks { get; }

    public LinksInfo LinksPersistInfo { get; }

    public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);

    public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }

    public void ClearLinks() => ItemLinks.Clear();

    private void Changed()
    {
        foreach (var i in shown.ToArray()) Fill(i);
    }

    protected internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
    {
        ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : new ToolStripDropDownButton();
        item.DropDownOpening += (s, e) => Popup?.Invoke(this, EventArgs.Empty);
        Fill(item);
        return item;
    }

    private void Fill(ToolStripItem item)
    {
        if (item is not ToolStripDropDownItem dd) return;
        dd.DropDownItems.Clear();
        foreach (var l in ItemLinks)
        {
            if (l.BeginGroup && dd.DropDownItems.Count > 0) dd.DropDownItems.Add(new ToolStripSeparator());
            dd.DropDownItems.Add(l.Item.Show(l, true));
        }
    }
}

/// <summary>An item that holds an editor.</summary>
public class BarEditItem : BarItem
{
    public XtraEditors.Repository.RepositoryItem Edit { get; set; }

    /// <summary>
    /// Setting EditValue here doesn't reach editors already shown; it only seeds editors created
    /// later, whereas DevExpress updates the editors on screen.
    /// </summary>
    public object EditValue { get; set; }

    public int EditWidth { get; set; } = 100;

    protected internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
    {
        var editor = Edit?.CreateEditor() ?? new XtraEditors.TextEdit();
        editor.EditValue = EditValue;
        editor.Width = EditWidth;
        editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
        return new ToolStripControlHost(editor);
    }
}

/// <summary>A menu of the MDI child windows of the bar manager's form.</summary>
public class BarMdiChildrenListItem : BarItem
{
    protected internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
    {
        var item = new ToolStripMenuItem();
        item.DropDownOpening += (s, e) =>
        {
            item.DropDownItems.Clear();
            if (Manager?.Form is Form f)
                foreach (var child in f.MdiChildren)
                    item.DropDownItems.Add(child.Text, null, (o, a) => child.Activate());
        };
        item.DropDownItems.Add(new ToolStripSeparator());
        return item;
    }
}

/// <summary>One place an item is shown.</summary>
public class BarItemLink
{
    internal BarItemLink(BarItem item) { Item = item; }

    public BarItem Item { get; }

    public bool BeginGroup { get; set; }

    public string Caption { get => Item.Caption; set => Item.Caption = value; }

    /// <summary>
    /// A link's Visible and PaintStyle are stored but never read when strips are built, so a hidden
    /// link still shows here, unlike DevExpress, which hides it.
    /// </summary>
    public bool Visible { get; set; } = true;

    public BarItemPaintStyle PaintStyle { get; set; }
}

/// <summary>The links of a bar, menu or sub-item, in order.</summary>
public class BarItemLinkCollection : IEnumerable<BarItemLink>
{
    private readonly List<BarItemLink> links = new List<BarItemLink>();
    private readonly Action changed;

    internal BarItemLinkCollection(Action changed) { this.changed = changed; }

    public int Count => links.Count;

    public BarItemLink this[int index] => links[index];

    public BarItemLink Add(BarItem item) => Add(item, false);

    public BarItemLink Add(BarItem item, bool beginGroup)
    {
        var link = new BarItemLink(item) { BeginGroup = beginGroup };
        links.Add(link);
        item.Links.Add(link);
        changed();
        return link;
    }

    public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }

    public void Insert(int index, BarItem item)
    {
        var link = new BarItemLink(item);
        links.Insert(index, link);
        item.Links.Add(link);
        changed();
    }

    public void Remove(BarItemLink link)
    {
        links.Remove(link);
        link.Item.Links.Remove(link);
        changed();
    }

    public void Clear()
    {
        foreach (var l in links) l.Item.Links.Remove(l);
        links.Clear();
        changed();
    }

    public IEnumerator<BarItemLink> GetEnumerator() => links.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>A link as a designer stores it: the item and whether a group begins with it.</summary>
public class LinkPersistInfo
{
    public LinkPersistInfo(BarItem item) : this(item, false) { }

    public LinkPersistInfo(BarItem item, bool beginGroup)
    {
        Item = item;
        BeginGroup = beginGroup;
    }

    public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, BarItemPaintStyle paintStyle) : this(item, false)
    {
        PaintStyle = paintStyle;
    }

    public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, bool beginGroup, BarItemPaintStyle paintStyle) : this(item, beginGroup)
    {
        PaintStyle = paintStyle;
    }

    /// <summary>
    /// The caption, visibility, width and glyph passed here are dropped, whereas DevExpress keeps
    /// them as per-link settings marked by userDefines.
    /// </summary>
    public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool visible, bool visibleInMenu, int width, Image glyph, BarItemPaintStyle paintStyle)
        : this(item, beginGroup)
    {
        PaintStyle = paintStyle;
    }

    public BarItem Item { get; }

    public bool BeginGroup { get; }

    public BarItemPaintStyle PaintStyle { get; }

    // used by ColibriMainForm's status bar: the designer form without glyph and paint style.
    public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width)
        : this(item, beginGroup)
    {
    }
}

/// <summary>The stored links of a bar or menu; adding them adds links.</summary>
public class LinksInfo
{
    private readonly BarItemLinkCollection links;
    private int count;

    internal LinksInfo(BarItemLinkCollection links) { this.links = links; }

    public int Count => count;

    public void Add(LinkPersistInfo info) => AddRange(new[] { info });

    public void AddRange(LinkPersistInfo[] infos)
    {
        foreach (var i in infos.Where(i => i?.Item != null))
        {
            var link = links.Add(i.Item, i.BeginGroup);
            link.PaintStyle = i.PaintStyle;
            count++;
        }
    }
}

public class ItemClickEventArgs : EventArgs
{
    public ItemClickEventArgs(BarItem item, BarItemLink link)
    {
        Item = item;
        Link = link;
    }

    public BarItem Item { get; }

    public BarItemLink Link { get; }

    public ItemClickEventArgs(BarItem item, BarItemLink link, System.Windows.Forms.MouseButtons button) : this(item, link)
    {
        Button = button;
    }

    public System.Windows.Forms.MouseButtons Button { get; }
}

public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

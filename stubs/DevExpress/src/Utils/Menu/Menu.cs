// Stand-in written for this project for DevExpress (DevExpress.Utils.Menu): popup menus, built on
// Windows Forms ToolStrip menu items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu;

/// <summary>A menu command; its ToolStripMenuItem shows it and raises Click.</summary>
public class DXMenuItem : IDisposable
{
    public DXMenuItem() : this(string.Empty) { }

    public DXMenuItem(string caption) : this(caption, null) { }

    public DXMenuItem(string caption, EventHandler click) : this(caption, click, null) { }

    public DXMenuItem(string caption, EventHandler click, Image image)
    {
        MenuItem = CreateMenuItem();
        MenuItem.Text = caption;
        MenuItem.Image = image;
        MenuItem.Click += (s, e) => OnClick();
        if (click != null) Click += click;
    }

    internal ToolStripMenuItem MenuItem { get; }

    public event EventHandler Click;

    public string Caption { get => MenuItem.Text; set => MenuItem.Text = value; }

    public bool Enabled { get => MenuItem.Enabled; set => MenuItem.Enabled = value; }

    public bool Visible { get => MenuItem.Available; set => MenuItem.Available = value; }

    public Image Image { get => MenuItem.Image; set => MenuItem.Image = value; }

    public bool BeginGroup { get; set; }

    public object Tag { get; set; }

    protected virtual ToolStripMenuItem CreateMenuItem() => new ToolStripMenuItem();

    protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);

    public void Dispose() => MenuItem.Dispose();
}

/// <summary>A menu item that opens its own items.</summary>
public class DXSubMenuItem : DXMenuItem
{
    public DXSubMenuItem() : this(string.Empty) { }

    public DXSubMenuItem(string caption) : base(caption)
    {
        Items = new DXMenuItemCollection(MenuItem.DropDownItems);
    }

    public DXMenuItemCollection Items { get; }
}

/// <summary>A menu shown at a point of a control.</summary>
public class DXPopupMenu : DXSubMenuItem
{
    public DXPopupMenu() { }

    public void ShowPopup(Control control, Point point)
    {
        var strip = new ContextMenuStrip();
        foreach (var item in Items) strip.Items.Add(item.MenuItem);
        strip.Closed += (s, e) => { foreach (var item in Items) MenuItem.DropDownItems.Add(item.MenuItem); };
        strip.Show(control, point);
    }
}

/// <summary>The items of a menu, kept in order with their ToolStrip items.</summary>
public class DXMenuItemCollection : IEnumerable<DXMenuItem>
{
    private readonly List<DXMenuItem> items = new List<DXMenuItem>();
    private readonly ToolStripItemCollection strip;

    internal DXMenuItemCollection(ToolStripItemCollection strip)
    {
        this.strip = strip;
    }

    public int Count => items.Count;

    public DXMenuItem this[int index] => items[index];

    public int Add(DXMenuItem item)
    {
        items.Add(item);
        // BeginGroup is read only here, at the moment of Add, and gives a separator before the
        // item unless the strip is empty. Insert adds no separator, and setting BeginGroup after
        // the item is added shows nothing. The library draws the group line from the property
        // whenever the menu is shown.
        if (item.BeginGroup && strip.Count > 0) strip.Add(new ToolStripSeparator());
        strip.Add(item.MenuItem);
        return items.Count - 1;
    }

    public void Insert(int index, DXMenuItem item)
    {
        items.Insert(index, item);
        strip.Insert(Math.Min(index, strip.Count), item.MenuItem);
    }

    public void Remove(DXMenuItem item)
    {
        items.Remove(item);
        strip.Remove(item.MenuItem);
    }

    public void RemoveAt(int index) => Remove(items[index]);

    public void Clear()
    {
        items.Clear();
        strip.Clear();
    }

    public bool Contains(DXMenuItem item) => items.Contains(item);

    public IEnumerator<DXMenuItem> GetEnumerator() => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

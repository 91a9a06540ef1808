// Stand-in written for this project for DevExpress (DevExpress.XtraLayout): a layout control that
// places each item's control at the item's bounds, with the item's text as a label before it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout;

public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

/// <summary>An item of a layout: its bounds, text and size limits.</summary>
public class BaseLayoutItem : Component
{
    private LayoutVisibility visibility;

    internal LayoutControl Owner { get; set; }

    public string Name { get; set; }

    public string Text { get; set; }

    public string CustomizationFormText { get; set; }

    public Point Location { get; set; }

    public Size Size { get; set; }

    public Size MinSize { get; set; }

    public Size MaxSize { get; set; }

    public Size TextSize { get; set; }

    public bool TextVisible { get; set; } = true;

    public bool AllowHotTrack { get; set; }

    public SizeConstraintsType SizeConstraintsType { get; set; }

    public LayoutVisibility Visibility { get => visibility; set { visibility = value; Owner?.Arrange(); } }

    public Padding Padding { get; set; }

    public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
}

/// <summary>An item that holds a control.</summary>
public class LayoutControlItem : BaseLayoutItem
{
    private Control control;

    public Control Control { get => control; set { control = value; Owner?.Arrange(); } }

    public LayoutControlItem() { }

    /// <summary>A new item for the control, added to the layout control's root group.</summary>
    public LayoutControlItem(LayoutControl layoutControl, Control control)
    {
        Control = control;
        if (layoutControl.Root == null) layoutControl.Root = new LayoutControlGroup();
        layoutControl.Root.Add(this);
    }
}

/// <summary>Empty room in a layout.</summary>
public class EmptySpaceItem : BaseLayoutItem
{
}

/// <summary>A group of layout items.</summary>
public class LayoutControlGroup : BaseLayoutItem
{
    public LayoutGroupItemCollection Items { get; } = new LayoutGroupItemCollection();

    public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

    public bool GroupBordersVisible { get; set; } = true;

    public LayoutControlItem AddItem(string text, Control control)
    {
        var item = new LayoutControlItem { Text = text, Control = control };
        Add(item);
        return item;
    }

    public void Add(BaseLayoutItem item)
    {
        Items.Add(item);
        Owner?.Adopt(item);
        Owner?.Arrange();
    }

    internal IEnumerable<BaseLayoutItem> AllItems() => Items.Cast<BaseLayoutItem>().SelectMany(i => i is LayoutControlGroup g ? new[] { i }.Concat(g.AllItems()) : new[] { i });
}

/// <summary>The items of a group.</summary>
public class LayoutGroupItemCollection : CollectionBase
{
    public BaseLayoutItem this[int index] => (BaseLayoutItem)List[index];

    public int Add(BaseLayoutItem item) => List.Add(item);

    public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) List.Add(i); }

    public void Remove(BaseLayoutItem item) => List.Remove(item);
}

/// <summary>Designer settings of a layout control.</summary>
public class OptionsCustomizationForm
{
    public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
}

/// <summary>Places the controls of its items.</summary>
public class LayoutControl : Panel, ISupportInitialize
{
    private LayoutControlGroup root;
    private int updateCount;
    private readonly Dictionary<LayoutControlItem, Label> labels = new Dictionary<LayoutControlItem, Label>();

    public LayoutControlGroup Root { get => root; set { root = value; if (value != null) { Adopt(value); foreach (var i in value.AllItems()) Adopt(i); } Arrange(); } }

    public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

    public void BeginUpdate() => updateCount++;

    public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; Arrange(); } }

    public void BeginInit() => BeginUpdate();

    public void EndInit()
    {
        if (root != null) foreach (var i in root.AllItems()) Adopt(i);
        EndUpdate();
    }

    internal void Adopt(BaseLayoutItem item) => item.Owner = this;

    /// <summary>Puts each item's control (and its label) at the item's bounds.</summary>
    internal void Arrange()
    {
        // This stub places each control at exactly its item's Location and Size and adds a
        // separate Label for the caption, unlike DevExpress, whose layout control works out item
        // positions and sizes from its groups and paints captions itself.
        if (updateCount > 0 || root == null) return;
        foreach (var item in root.AllItems().OfType<LayoutControlItem>())
        {
            if (item.Control == null) continue;
            var visible = item.Visibility != LayoutVisibility.Never;
            if (item.Control.Parent != this) Controls.Add(item.Control);
            var textWidth = item.TextVisible && !string.IsNullOrEmpty(item.Text) ? Math.Max(item.TextSize.Width, 0) : 0;
            if (textWidth > 0)
            {
                if (!labels.TryGetValue(item, out var label)) Controls.Add(labels[item] = label = new Label { AutoSize = false });
                label.Text = item.Text;
                label.Bounds = new Rectangle(item.Location, new Size(textWidth, item.Size.Height));
                label.Visible = visible;
            }
            else if (labels.TryGetValue(item, out var label)) label.Visible = false;
            item.Control.Bounds = new Rectangle(item.Location.X + textWidth, item.Location.Y, Math.Max(1, item.Size.Width - textWidth), item.Size.Height);
            item.Control.Visible = visible;
        }
    }
}

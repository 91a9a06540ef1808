// Stand-in written for this project for DevExpress (DevExpress.XtraBars.Docking): dock panels,
// panels docked to a side of a form with a caption.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking;

public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

/// <summary>Settings of all dock panels of a manager.</summary>
public class DockingOptions
{
    public bool ShowCloseButton { get; set; } = true;
    public bool ShowMaximizeButton { get; set; } = true;
    public bool ShowAutoHideButton { get; set; } = true;
    public bool FloatOnDblClick { get; set; } = true;
    public bool AllowFloating { get; set; } = true;
    public bool CloseActiveTabOnly { get; set; } = true;
}

/// <summary>Settings of one dock panel.</summary>
public class DockPanelOptions
{
    public bool ShowCloseButton { get; set; } = true;
    public bool ShowMaximizeButton { get; set; } = true;
    public bool ShowAutoHideButton { get; set; } = true;
    public bool FloatOnDblClick { get; set; } = true;
    public bool AllowFloating { get; set; } = true;
    public bool AllowDockFill { get; set; } = true;
}

/// <summary>Keeps the dock panels of a form and docks its root panels on it.</summary>
public class DockManager : Component, ISupportInitialize
{
    private Control form;

    public DockManager() { }

    public DockManager(IContainer container) { container?.Add(this); }

    public Control Form { get => form; set { form = value; Layout(); } }

    public DockPanelCollection RootPanels { get; } = new DockPanelCollection();

    public List<string> TopZIndexControls { get; } = new List<string>();

    public DockingOptions DockingOptions { get; } = new DockingOptions();

    public BarAndDockingController Controller { get; set; }

    public DockPanel AddPanel(DockingStyle style)
    {
        var p = new DockPanel { Dock = style };
        RootPanels.Add(p);
        Layout();
        return p;
    }

    public void BeginInit() { }

    public void EndInit() => Layout();

    private void Layout()
    {
        if (form == null) return;
        foreach (var p in RootPanels)
            if (p.Parent == null) form.Controls.Add(p);
    }
}

/// <summary>The root panels of a dock manager.</summary>
public class DockPanelCollection : List<DockPanel>
{
    public DockPanel this[string name] => Find(p => p.Name == name);
}

/// <summary>A panel docked to a side of a form, holding its controls in a ControlContainer.</summary>
public class DockPanel : Panel
{
    private DockingStyle dock = DockingStyle.Left;

    public DockPanel()
    {
        ControlContainer = new ControlContainer { Dock = DockStyle.Fill };
        Controls.Add(ControlContainer);
    }

    public ControlContainer ControlContainer { get; }

    public Guid ID { get; set; } = Guid.NewGuid();

    public DockPanelOptions Options { get; } = new DockPanelOptions();

    public Size FloatSize { get; set; }

    public Point FloatLocation { get; set; }

    public Size OriginalSize { get; set; }

    public new DockingStyle Dock
    {
        get => dock;
        set
        {
            dock = value;
            base.Dock = value switch
            {
                DockingStyle.Top => DockStyle.Top, DockingStyle.Bottom => DockStyle.Bottom, DockingStyle.Left => DockStyle.Left,
                DockingStyle.Right => DockStyle.Right, DockingStyle.Fill => DockStyle.Fill, _ => DockStyle.None,
            };
        }
    }

    public DockingStyle SavedDock { get; set; }

    public DockVisibility Visibility { get => Visible ? DockVisibility.Visible : DockVisibility.Hidden; set => Visible = value != DockVisibility.Hidden; }
}

public enum DockVisibility { Visible, Hidden, AutoHide }

/// <summary>The area of a dock panel that holds its controls.</summary>
public class ControlContainer : Panel
{
}

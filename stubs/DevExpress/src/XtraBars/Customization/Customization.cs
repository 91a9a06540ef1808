// Stand-in written for this project for DevExpress (DevExpress.XtraBars.Customization): the window
// where the user chooses which bars and items show.
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraTab;

namespace DevExpress.XtraBars.Customization;

/// <summary>The pages of the customization window: toolbars, commands and options.</summary>
public class CustomizationControl : UserControl
{
    public CustomizationControl()
    {
        var tabs = new XtraTabControl { Dock = DockStyle.Fill };
        tpToolbars = new XtraTabPage { Text = "Toolbars" };
        tpCommands = new XtraTabPage { Text = "Commands" };
        // The Options page stays empty and the other two pages are plain checked lists, whereas
        // the DevExpress window offers its own option settings and lets items be dragged onto
        // bars.
        tpOptions = new XtraTabPage { Text = "Options" };
        tabs.TabPages.AddRange(new[] { tpToolbars, tpCommands, tpOptions });
        Controls.Add(tabs);
        tpToolbars.Controls.Add(Toolbars);
        tpCommands.Controls.Add(Commands);
    }

    public XtraTabPage tpToolbars;
    public XtraTabPage tpCommands;
    public XtraTabPage tpOptions;

    internal CheckedListBox Toolbars { get; } = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

    internal CheckedListBox Commands { get; } = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
}

/// <summary>Lists the bars (check to show) and the items (check to make visible) of a manager.</summary>
public class CustomizationForm : Form
{
    public CustomizationForm(CustomizationControl manager, UserLookAndFeel lookAndFeel)
    {
        LManager = manager ?? new CustomizationControl();
        LManager.Dock = DockStyle.Fill;
        Controls.Add(LManager);
        Text = "Customize";
        Width = 400;
        Height = 450;
    }

    public CustomizationControl LManager { get; }

    public BarManager Manager { get; private set; }

    public virtual void Init(BarManager manager)
    {
        Manager = manager;
        var bars = LManager.Toolbars;
        bars.Items.Clear();
        foreach (Bar b in manager.Bars) bars.Items.Add(new Entry(b.Text ?? b.BarName, b), b.Visible);
        bars.ItemCheck += (s, e) => ((Bar)((Entry)bars.Items[e.Index]).Target).Visible = e.NewValue == CheckState.Checked;
        var items = LManager.Commands;
        items.Items.Clear();
        foreach (var i in manager.Items) items.Items.Add(new Entry(i.Caption, i), i.Visibility != BarItemVisibility.Never);
        items.ItemCheck += (s, e) => ((BarItem)((Entry)items.Items[e.Index]).Target).Visibility = e.NewValue == CheckState.Checked ? BarItemVisibility.Always : BarItemVisibility.Never;
    }

    private sealed class Entry
    {
        public Entry(string text, object target) { Text = text; Target = target; }
        public string Text { get; }
        public object Target { get; }
        public override string ToString() => Text;
    }
}

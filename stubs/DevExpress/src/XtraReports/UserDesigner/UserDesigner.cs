// Stand-in written for this project for DevExpress (DevExpress.XtraReports.UserDesigner): a small
// report designer: the report's controls in a tree, the chosen one's settings in a property grid,
// and Save/Save As commands handed to the registered command handlers.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner;

public enum ReportCommand { None, NewReport, OpenFile, SaveFile, SaveFileAs, Closing, Exit }

public enum ReportState { None, Opening, Opened, Changed, Saved, Closing }

/// <summary>Something that carries out designer commands.</summary>
public interface ICommandHandler
{
    void HandleCommand(ReportCommand command, object[] args);

    bool CanHandleCommand(ReportCommand command, ref bool useNextHandler);
}

/// <summary>The panel that designs one report.</summary>
public class XRDesignPanel : Panel
{
    private readonly List<ICommandHandler> handlers = new List<ICommandHandler>();
    private readonly TreeView tree = new TreeView { Dock = DockStyle.Left, Width = 220 };
    private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };

    public XRDesignPanel()
    {
        Controls.Add(grid);
        Controls.Add(tree);
        tree.AfterSelect += (s, e) => grid.SelectedObject = e.Node.Tag;
        grid.PropertyValueChanged += (s, e) => ReportState = ReportState.Changed;
    }

    public XtraReport Report { get; private set; }

    public ReportState ReportState { get; set; }

    public string FileName { get; set; }

    public void OpenReport(XtraReport report)
    {
        Report = report;
        tree.Nodes.Clear();
        tree.Nodes.Add(Node(report));
        tree.ExpandAll();
        ReportState = ReportState.Opened;
    }

    private static TreeNode Node(XRControl c)
    {
        var n = new TreeNode(string.IsNullOrEmpty(c.Name) ? c.GetType().Name : c.Name) { Tag = c };
        foreach (XRControl child in c.Controls) n.Nodes.Add(Node(child));
        return n;
    }

    public void CloseReport()
    {
        ExecCommand(ReportCommand.Closing);
        Report = null;
        tree.Nodes.Clear();
        ReportState = ReportState.None;
    }

    public void AddCommandHandler(ICommandHandler handler) => handlers.Insert(0, handler);

    public void RemoveCommandHandler(ICommandHandler handler) => handlers.Remove(handler);

    /// <summary>Hands a command to the handlers, newest first, until one handles it alone.</summary>
    public void ExecCommand(ReportCommand command, params object[] args)
    {
        foreach (var h in handlers.ToArray())
        {
            bool next = false;
            if (!h.CanHandleCommand(command, ref next)) continue;
            h.HandleCommand(command, args);
            if (!next) return;
        }
        if (command is ReportCommand.SaveFile or ReportCommand.SaveFileAs && Report != null && !string.IsNullOrEmpty(FileName))
        {
            Report.SaveLayoutToXml(FileName);
            ReportState = ReportState.Saved;
        }
    }

    public void SaveReport(string fileName)
    {
        Report?.SaveLayoutToXml(fileName);
        ReportState = ReportState.Saved;
    }
}

/// <summary>Tells that a design panel was loaded.</summary>
public class DesignerLoadedEventArgs : EventArgs
{
}

/// <summary>Keeps a designer's panels and says when one is loaded.</summary>
public class XRDesignMdiController
{
    public event EventHandler<DesignerLoadedEventArgs> DesignPanelLoaded;

    internal void RaiseLoaded(XRDesignPanel panel) => DesignPanelLoaded?.Invoke(panel, new DesignerLoadedEventArgs());
}

/// <summary>The designer window: a design panel with Save and Save As buttons.</summary>
public class XRDesignForm : Form
{
    public XRDesignForm()
    {
        Text = "Report Designer";
        Width = 900;
        Height = 700;
        var strip = new ToolStrip { Dock = DockStyle.Top };
        strip.Items.Add("Save", null, (s, e) => ActiveDesignPanel.ExecCommand(ReportCommand.SaveFile));
        strip.Items.Add("Save As", null, (s, e) => ActiveDesignPanel.ExecCommand(ReportCommand.SaveFileAs));
        ActiveDesignPanel.Dock = DockStyle.Fill;
        Controls.Add(ActiveDesignPanel);
        Controls.Add(strip);
    }

    public XRDesignMdiController DesignMdiController { get; } = new XRDesignMdiController();

    public XRDesignPanel ActiveDesignPanel { get; } = new XRDesignPanel();

    public void OpenReport(XtraReport report)
    {
        ActiveDesignPanel.OpenReport(report);
        DesignMdiController.RaiseLoaded(ActiveDesignPanel);
    }
}

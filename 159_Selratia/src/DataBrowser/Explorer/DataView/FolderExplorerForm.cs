/*
 * Shows a dialog where the user picks a node in an explorer tree and, if the node has one, an item
 * in its detail control, with optional name and ID fields. Picking a tree node runs
 * Tree_AfterSelect, which docks that node's detail control in the details panel, links its
 * double-click to the OK button and shows the node's path. OK checks its conditions in turn and
 * only then stores SelectedNode and SelectedItem and closes with DialogResult.OK, while Cancel
 * clears both. Callers assign ExplorerNodes and any force flags first, then open the form through
 * IItemSelector.ShowDialog, or through MyShow to browse without OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;
using Selratia.Images;
using Selratia.Ui.Message.Windows;

using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.BusinessObject;

using DevExpress.Utils;


namespace Selratia.DataBrowser.Explorer.DataView
{
  public partial class FolderExplorerForm : RootForm2, IItemSelector
  {
    /// <summary>
    /// Set only by a successful OK and cleared by Cancel, so callers read SelectedNode and
    /// SelectedItem after the dialog closes.
    /// </summary>
    private IExplorerNode selectedNode;
    private object selectedItem;
    /// <summary>
    /// One delegate instance is kept so that the same handler can be removed and added again on
    /// each detail control without being subscribed twice.
    /// </summary>
    private readonly DoubleClickEventHandler doubleClickEventHandler;
    /// <summary>
    /// A fixed control set through DetailControl; while it is non-null, tree selection no longer
    /// swaps the details panel, and OK runs its IValidator check.
    /// </summary>
    private Control detailControl;
    /// <summary>
    /// When set, OK is enabled only while a non-root tree node is selected.
    /// </summary>
    private bool forceSelectNode;
    private bool forceSelectItem;
    private string forceSelectItemMessage;

    public FolderExplorerForm()
    {
      InitializeComponent();

      doubleClickEventHandler = new DoubleClickEventHandler(control_OnDoubleClick);

      ImageLoader loader = ImageLoader.Instance;
      Icon = loader.GetBrowseWorkingDbMenuIcon();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Control DetailControl
    {
      set
      {
        detailControl = value;

        // The panel is cleared first, so assigning null leaves it empty.
        detailsPanel.Controls.Clear();

        if (detailControl != null)
        {
          detailsPanel.Controls.Add(detailControl);
          detailControl.Dock = DockStyle.Fill;
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool EnableDetails
    {
        get { return detailsPanel.Enabled; }
        set { detailsPanel.Enabled = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowNameEdit
    {
      set
      {
        panelControlNameEdit.Visible = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string NameEditValue
    {
      get
      {
        if (textEditName.EditValue != null)
        {
          return textEditName.EditValue.ToString();
        }

        return null;
      }
      set
      {
        textEditName.EditValue = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowIDEdit
    {
      set
      {
        panelControlIDEdit.Visible = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string IDEditValue
    {
      get
      {
        // An empty string counts as no ID and gives null, whereas NameEditValue returns the empty
        // string as it is.
        if (textEditID.EditValue != null && textEditID.EditValue.ToString().Length > 0)
        {
          return textEditID.EditValue.ToString();
        }

        return null;
      }
      set
      {
        textEditID.EditValue = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ExplorerNode[] ExplorerNodes
    {
      set
      {
        // Tree_AfterSelect is subscribed each time this setter runs, before the nodes reach the
        // tree.
        explorerTreeControl.Tree.AfterSelect +=new TreeViewEventHandler(Tree_AfterSelect);        
        explorerTreeControl.ExplorerNodes = value;
      }
    }

    public void SetForceSelectNode()
    {
      forceSelectNode = true;
      // OK stays disabled until Tree_AfterSelect sees a node that has a parent.
      okButton.Enabled = false;
    }

    public void SetForceSelectItem(string msg)
    {
      forceSelectItem = true;
      // Shown by OK when the detail control has no selected item.
      forceSelectItemMessage = msg;
    }

    protected IExplorerNode SelectedNodeFromComponent
    {
    get { return explorerTreeControl.GetSelectedNode(); }
    }

    protected object SelectedItemFromComponent
    {
      get 
      {
        // The item comes from the selected node's own detail control, not from the fixed
        // DetailControl; it is null when no node is selected or the node has no detail control.
        IExplorerNode node = SelectedNodeFromComponent;
        if (node == null) return null;

        IDetailControl detailControl = node.GetDetailControl();

        if (detailControl != null)
        {
          return detailControl.SelectedItem;
        }
        else
        {
          return null;
        }
      }
    }

    private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (forceSelectNode)
      {
        // Top-level nodes have no Parent, so picking one keeps OK disabled.
        if ((explorerTreeControl.Tree.SelectedNode != null) &&
            (explorerTreeControl.Tree.SelectedNode.Parent != null))
        {
          okButton.Enabled = true;
        }
        else
        {
          okButton.Enabled = false;
        }
      }

      // With a fixed DetailControl the panel and the path box are both left as they are.
      if (detailControl != null) return;

      bool clear = true;

      if (explorerTreeControl.Tree.SelectedNode is IExplorerNode)
      {
        IExplorerNode node = explorerTreeControl.Tree.SelectedNode as IExplorerNode;
        IDetailControl detailControl = node.GetDetailControl();

        if (detailControl != null && detailControl.Control != null)
        {
          clear = false;
          detailControl.Node = node;
          // The control is swapped only when the panel doesn't already show it; removing the
          // handler before adding it keeps one double-click subscription per control.
          if (detailsPanel.Controls.Count == 0 || detailsPanel.Controls[0] != detailControl.Control)
          {
            detailsPanel.Controls.Clear();
            detailsPanel.Controls.Add(detailControl.Control);
            detailControl.Control.Dock = DockStyle.Fill;
            detailControl.OnDoubleClick -= doubleClickEventHandler;
            detailControl.OnDoubleClick += doubleClickEventHandler;
          }
        }

        // Built from the root down by prefixing each ancestor's text, so a node "Jobs" under root
        // "QC" gives "/QC/Jobs".
        string path = "";
        // The node came from Tree.SelectedNode, so it is a TreeNode; the cast through object
        // converts the interface back to it.
        TreeNode p = (TreeNode)(object)node;
        while (p != null)
        {
          path = "/" + p.Text + path;
          p = p.Parent;
        }
        pathTextBox.Text = path;
      }

      // This also runs when the node is not an IExplorerNode or has no control, so the panel never
      // keeps the previous node's control.
      if (clear)
      {
        detailsPanel.Controls.Clear();
      }
    }

    private void control_OnDoubleClick(IDoubleClickEvent ev)
    {
      // Clicking OK in code sends a double-click through the same checks as a real press of OK.
      okButton.PerformClick();
    }

    public IExplorerNode SelectedNode
    {
      get { return selectedNode; }
    }

    public object SelectedItem
    {
      get { return selectedItem; }
    }

    public virtual void MyShow()
    {
      // Opens without a modal result: OK is hidden and Cancel becomes a close button.
      okButton.Visible = false;
      cancelButton.Text = Literals.Instance.GetLiteral("CLOSE");

      Show();
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      selectedNode = null;
      selectedItem = null;
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Allow to add validation of the detail-control whenever it has the IValidator interface.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e)
    {
      // Each failing check below returns and leaves the dialog open; the order is validator,
      // non-empty name, selected node, unique name, then the forced item.
      if (detailControl is IValidator)
      {
        if (!(detailControl as IValidator).IsValid())
          return;
      }

      if (panelControlNameEdit.Visible)
      {
        if (textEditName.EditValue == null || textEditName.EditValue.ToString().Length == 0)
        {
          MessageBoxHelper.Instance.Warning("PLEASE_ENTER_NAME", this);
          return;
        }
      }

      selectedNode = SelectedNodeFromComponent;

      if (selectedNode == null)
      {
        MessageBoxHelper.Instance.Warning("SELECT_A_FOLDER", this);
        return;
      }

      if (panelControlNameEdit.Visible && explorerTreeControl.Tree.SelectedNode is IExplorerNode)
      {
        IExplorerNode node = explorerTreeControl.Tree.SelectedNode as IExplorerNode;
        IDetailControl detailControl = node.GetDetailControl();

        if (detailControl != null && detailControl.Control != null)
        {
          for(int i = 0; i < detailControl.ItemList.Count; ++i)
          {
            // Only SampleImpl items are compared, by exact Name; any other item type in the list
            // is ignored.
            if (detailControl.ItemList[i] is SampleImpl &&
               ((SampleImpl)(detailControl.ItemList[i])).Name == textEditName.EditValue.ToString())
            {
              MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("NAME_EXISTS"), this);
              return;
            }
          }
        }
      }

      selectedItem = SelectedItemFromComponent;

      if (selectedItem == null && forceSelectItem)
      {
        MessageBoxHelper.Instance.Warning(forceSelectItemMessage);
        return;
      }

      Cursor = Cursors.WaitCursor;
      DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// Implemented explicitly so that IItemSelector callers get the base modal ShowDialog.
    /// </summary>
    DialogResult IItemSelector.ShowDialog()
    {
      return base.ShowDialog();
    }
  }
}

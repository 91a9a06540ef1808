/*
 * A tree node that wraps a folder-browser object and carries the menus, bar items and grid view
 * that belong to it. The isRoot flag decides how the data object is read: a root holds a FolderBO,
 * while any other node holds a FolderDS.FolderRow whose table's DataSet is cast to FolderBO. The
 * constructor expands the node when CtrlDataBrowser reports its folder row as expanded. Static
 * helpers climb to the root node and build sibling labels that do not clash.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser
{
  public class SelratiaNode : TreeNode
  {
    /// <summary>
    /// Both arrays start out empty, so callers can loop over them without a null check unless a
    /// setter stores null.
    /// </summary>
    protected BarItem[] commands = new BarItem[0];
    protected BarItem[] commandsToInherit = new BarItem[0];
    protected PopupMenu nodePopUp;
    protected BarManager mainBarManager;
    protected object dataObject;
    private readonly bool isRootNode;
    protected string connectionString;
    protected GridView nodeGridView;

    /// <summary>
    /// Exposed twice: read-only through OID and read-write through MyOID.
    /// </summary>
    protected Guid myOID;

    protected FolderType folderType;

    protected SelratiaNode(bool isRoot, BarManager mainBarManager, PopupMenu mainPopUp, object data)
    {
      this.isRootNode = isRoot;
      this.nodePopUp = mainPopUp;
      this.dataObject = data;
      this.mainBarManager = mainBarManager;
      // Root data is not a FolderRow, so `as` yields null and the expansion check is skipped.
      var folderRow = data as FolderDS.FolderRow;
      if (folderRow != null && CtrlDataBrowser.IsFolderExpanded(folderRow))
      {
        Expand();
      }
    }

    public bool IsRoot
    {
      [DebuggerStepThrough]
      get { return isRootNode; }
    }

    public BarItem[] Commands
    {
      [DebuggerStepThrough]
      get { return commands; }
      [DebuggerStepThrough]
      set { commands = value; }
    }

    public BarItem[] CommandsToInherit
    {
      [DebuggerStepThrough]
      get { return commandsToInherit;}
      [DebuggerStepThrough]
      set { commandsToInherit = value;}
    }

    public GridView View
    {
      [DebuggerStepThrough]
      get { return nodeGridView; }
    }
    public Guid OID
    {
      [DebuggerStepThrough]
      get { return myOID;}
    }

    public object DataObject
    {
      [DebuggerStepThrough]
      get { return dataObject; }
    }

    /// <summary>
    ///   Returns folder's dataset. If node is a root node, this is data object. Otherwise, dataset is taken from data object.
    /// </summary>
    public FolderBO FolderDataSet
    {
      get
      {
        // If the data object's type does not match isRootNode, either cast throws
        // InvalidCastException.
        return (isRootNode) ? (FolderBO)dataObject : (FolderBO)((FolderDS.FolderRow)dataObject).Table.DataSet;
      }
    }

    /// <summary>
    ///   Returns folder's data row. If node is a root node, null is returned.
    /// </summary>
    public FolderDS.FolderRow FolderRow
    {
      get
      {
        if (isRootNode)
        {
          return null;
        }
        return (FolderDS.FolderRow)dataObject;
      }
    }

    public FolderType FolderType
    {
      [DebuggerStepThrough]
      get { return folderType; }
      [DebuggerStepThrough]
      set { folderType = value; }
    }

    public Guid MyOID
    {
      [DebuggerStepThrough]
      get { return myOID; }
      [DebuggerStepThrough]
      set { myOID = value; }
    }

    public BarManager MainBarManager
    {
      [DebuggerStepThrough]
      get { return mainBarManager; }
    }

    public PopupMenu MainPopUp
    {
      [DebuggerStepThrough]
      get { return nodePopUp; }
    }

    public void UpdateFolderAccess()
    {
      // Every other folder type makes this a no-op.
      if (FolderType == FolderType.QcTemplateFolder)
      {
        // Builds a collection for the QcTemplate type keyed by this node's OID. Each entry copies
        // access from its parent folder, and all changes are saved by a single Save after the
        // loop.
        var qcTempFolders = new FolderCollectionImpl(FolderType.QcTemplate, OID);
        var myEnumerator = qcTempFolders.GetFolderEnum();
        while (myEnumerator.MoveNext())
        {
          myEnumerator.Current.AddFolderAccessFromParentFolder();
        }
        qcTempFolders.Save();
      }
    }

    /// <summary>
    /// Walks up the Parent chain until a root node is found. Every ancestor must be a SelratiaNode,
    /// and a non-root node with no root above it hits null and throws.
    /// </summary>
    public static SelratiaNode GetRootNode(SelratiaNode node)
    {
      if (node.IsRoot)
      {
        return node;
      }

      var parentNode = (SelratiaNode) node.Parent;

      while (!parentNode.IsRoot)
      {
        parentNode = (SelratiaNode) parentNode.Parent;
      }

      return parentNode;
    }

    protected static bool NodeTextAlreadyExist(TreeNode parentNode, string label)
    {
      // Checks only direct children, using exact, case-sensitive equality against the trimmed
      // label. A null label throws.
      for (int i = 0; i < parentNode.Nodes.Count; i++)
      {
        if (parentNode.Nodes[i].Text == label.Trim())
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Recurses until the label matches no child. For example, with children "Data" and "Data (1)",
    /// the call ("Data", "Data", 1) gives "Data (1)", then "Data (2)", which has no match and is
    /// returned.
    /// </summary>
    protected static string GetNodeTextWithCount(TreeNode parentNode, string labelOrigin, string label, int start)
    {
      for (int i = 0; i < parentNode.Nodes.Count; i++)
      {
        if (parentNode.Nodes[i].Text == label.Trim())
        {
          label = labelOrigin + " (" + start + ")";
          start++;
          label = GetNodeTextWithCount(parentNode, labelOrigin, label, start);
        }
      }

      return label;
    }

    public bool GetIsRootFolder()
    {
      // When FolderType is null, the comparison is against a null Guid? and yields false.
      return OID == FolderType?.RootFolderOid;
    }
  }
}

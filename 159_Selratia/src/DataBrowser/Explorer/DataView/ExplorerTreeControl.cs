/*
 * Wraps a WinForms TreeView of explorer nodes. It restores and saves which folders are open and
 * which folder was last selected, using the OpenFoldersKeeper singleton, and sends right-click
 * menu choices to tree commands. Setting ExplorerNodes fills the tree, expands every root and
 * reselects the last folder of the folder type used most recently; the Load handler repeats this
 * restore through ExpandOpenFolders for roots that are not lazily loaded. Expand, collapse and
 * select events write back to the keeper. Image indexes and detail controls are cached per node
 * type and built on first request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Domain.Constants;

namespace Selratia.DataBrowser.Explorer.DataView
{
    public class ExplorerTreeControl : XtraUserControl
    {
        private readonly PopupMenu popupMenu = new PopupMenu();
        private readonly BarManager barMenuManager = new BarManager();
        /// <summary>
        /// Keyed by ExplorerNodeType and filled by GetNodeAttributes, so each node type adds its
        /// images to the ImageList only on its first lookup.
        /// </summary>
        private readonly Dictionary<string, NodeAttributes> nodeAttributesTable = new Dictionary<string, NodeAttributes>();
        /// <summary>
        /// Node under the last right-click; MenuButtonItemClick runs the chosen command on it and
        /// then sets it back to null.
        /// </summary>
        private IExplorerNode popupNode;
        /// <summary>
        /// Roots passed to the ExplorerNodes setter; SelectPath starts its search from their
        /// children.
        /// </summary>
        private ExplorerNode[] explorerNodes;

        /// <summary>
        /// Folder node last selected with a non-null Folder, or restored on load or by the setter;
        /// GetLastSelectedNode returns it.
        /// </summary>
        private FolderNode lastSelectedNode;

        public ExplorerTreeControl()
        {
            InitializeComponent();
            treeViewExplorer.BeforeExpand += treeView1_BeforeExpand;
            treeViewExplorer.AfterLabelEdit += treeView1_AfterLabelEdit;
            treeViewExplorer.MouseDown += treeView1_MouseDown;
            // Ties the popup menu to the bar manager hosted by this control; MouseDown registers
            // each menu's items with this same manager.
            popupMenu.Manager = barMenuManager;
            barMenuManager.Form = this;
            treeViewExplorer.AfterExpand += Tree_AfterExpand;
            treeViewExplorer.AfterCollapse += Tree_AfterCollapse;
            treeViewExplorer.AfterSelect += treeViewExplorer_AfterSelect;
            Load += ExplorerTreeControl_Load;
        }

        private void ExplorerTreeControl_Load(object sender, EventArgs e)
        {
            // Only roots of the most recently used folder type are restored; if no root has a
            // keeper timestamp later than DateTime.MinValue, the type stays FolderType.Unknown.
            FolderType lastSelectedFolderType = GetLastSelectedFolderType();
            //if any node is not lazy load than expand it and select last selected folder node
            foreach (IExplorerNode explorerNode in treeViewExplorer.Nodes)
            {
                if (explorerNode is FolderNode)
                {
                    FolderNode node = explorerNode as FolderNode;
                    if (!node.IsLazyLoad() && lastSelectedFolderType == node.FolderType)
                    {

                        Guid lastSelectedFolder = OpenFoldersKeeper.Instance.GetLastSelectedFolder(node.FolderType);
                        // A null result, meaning the stored folder was not found, leaves the
                        // selection unchanged.
                        FolderNode selectedNode = node.ExpandOpenFolders(OpenFoldersKeeper.Instance, lastSelectedFolder);
                        if (selectedNode != null)
                        {
                            lastSelectedNode = selectedNode;
                            // Setting SelectedNode raises AfterSelect, which writes the same
                            // folder back to the keeper.
                            lastSelectedNode.TreeView.SelectedNode = lastSelectedNode;
                        }
                    }
                }
            }
        }

        private void treeViewExplorer_AfterSelect(object sender, TreeViewEventArgs treeViewEventArgs)
        {
            if (!(treeViewEventArgs.Node is FolderNode))
            {
                return;
            }
            var node = treeViewEventArgs.Node as FolderNode;
            var folder = node.Folder;
            // Nodes without a Folder are not recorded, so lastSelectedNode keeps pointing at the
            // previous folder.
            if (folder != null)
            {
                lastSelectedNode = node;
                OpenFoldersKeeper.Instance.SetLastSelectedFolder(node.FolderType, folder.OID);
            }
        }

        private static void Tree_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            UpdateOpenFolders(e);
        }

        private static void Tree_AfterExpand(object sender, TreeViewEventArgs e)
        {
            UpdateOpenFolders(e);
        }

        /// <summary>
        /// Shared by the expand and collapse handlers: it reads IsExpanded after the change to
        /// decide between open and close. Lazy-load nodes, nodes without a Folder and folders whose
        /// OID is Guid.Empty are not recorded.
        /// </summary>
        private static void UpdateOpenFolders(TreeViewEventArgs treeViewEventArgs)
        {
            if (!(treeViewEventArgs.Node is FolderNode))
            {
                return;
            }
            var node = treeViewEventArgs.Node as FolderNode;
            if (node != null && !node.IsLazyLoad())
            {
                var folder = node.Folder;
                if (folder != null)
                {
                    // The keeper key uses the type stored on the folder's row, not
                    // node.FolderType.
                    FolderType folderType = FolderType.GetFolderType(folder.FolderRow.FolderType);
                    var oid = folder.OID;
                    if (oid != Guid.Empty)
                    {
                        if (node.IsExpanded)
                        {
                            OpenFoldersKeeper.Instance.SetFolderOpen(folderType, oid);
                        }
                        else
                        {
                            OpenFoldersKeeper.Instance.SetFolderClose(folderType, oid);
                        }
                    }
                }
            }
        }

        public TreeView Tree
        {
            get
            {
                return treeViewExplorer;
            }
        }

        private void treeView1_MouseDown(object sender, MouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs.Button.Equals(MouseButtons.Right))
            {
                // Removes the previous popup's links before the menu for the clicked node is
                // built.
                popupMenu.ItemLinks.Clear();
                TreeNode node = treeViewExplorer.GetNodeAt(mouseEventArgs.X, mouseEventArgs.Y);
                // A right-click also selects the node under the cursor; on empty space GetNodeAt
                // returns null and the selection is cleared.
                treeViewExplorer.SelectedNode = node;

                if (node is IExplorerNode)
                {
                    popupNode = node as IExplorerNode;
                    List<BarItem> menuItems =
                        ExplorerPopupMenu.GetMenuItems(
                            popupNode,
                            popupNode.GetPopupMenuIds(),
                            barMenuManager,
                            MenuButtonItemClick);

                    // An empty list shows no menu, but popupNode stays set until the next
                    // right-click.
                    if (menuItems.Count > 0)
                    {
                        barMenuManager.Items.AddRange(menuItems.ToArray());
                        popupMenu.AddItems(menuItems.ToArray());
                        popupMenu.ShowPopup(barMenuManager, Control.MousePosition);
                    }
                }
                else
                {
                    popupNode = null;
                }
            }
            else
            {
                // Any other button selects the node under the cursor and starts a move drag that
                // carries the TreeNode itself as data.
                var node = treeViewExplorer.GetNodeAt(mouseEventArgs.X, mouseEventArgs.Y);
                treeViewExplorer.SelectedNode = node;
                if (node != null)
                    DoDragDrop(node, DragDropEffects.Move);
            }
        }

        public void MenuButtonItemClick(object sender, ItemClickEventArgs e)
        {
            popupMenu.HidePopup();
            if (popupNode != null)
            {
                // The clicked item's Name is the key that ExplorerPopupMenu maps to a tree
                // command.
                ExecuteCommand(e.Item.Name, popupNode);
                popupNode = null;
            }
        }

        private void ExecuteCommand(string commandName, IExplorerNode node)
        {
            ExplorerPopupMenu.GetExplorerTreeCommand(commandName).Execute(treeViewExplorer, node);
        }

        private static void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // The node's Rename result becomes the label, so the node can change or reject the
            // typed text.
            var text = ((e.Node as IExplorerNode)).Rename(e.Label);
            e.Node.Text = text;
        }

        /// <summary>
        /// Refreshes children without forcing (false) just before a node opens, so its contents are
        /// filled on demand.
        /// </summary>
        private static void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            (e.Node as IExplorerNode).UpdateChildrenList(false);
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExplorerNode[] ExplorerNodes
        {
            set
            {
                treeViewExplorer.ImageList = new ImageList();
                explorerNodes = value;
                treeViewExplorer.Nodes.Clear();
                foreach (var node in explorerNodes)
                {
                    // Each root is initialised, bound to this control and given its children
                    // before it is added, so it can ask the control for images.
                    node.Init();
                    node.SetExplorerTreeControl(this);
                    node.UpdateChildrenList(false);
                }

                treeViewExplorer.Nodes.AddRange(explorerNodes);
                treeViewExplorer.Update();
                bool folderSelected = false;
                var lastSelectedFolderType = this.GetLastSelectedFolderType();
                var openFolderKeeper = OpenFoldersKeeper.Instance;
                // Every root is expanded, but only the first root that matches the stored folder
                // type and yields a match gets a selection; folderSelected stops further searches.
                foreach (IExplorerNode explorerNode in treeViewExplorer.Nodes)
                {
                    (explorerNode as TreeNode).Expand();
                    if (!folderSelected && explorerNode is FolderNode)
                    {
                        var node = explorerNode as FolderNode;
                        
                        
                        if (node.FolderType == lastSelectedFolderType)
                        {
                            Guid lastSelectedFolder = openFolderKeeper.GetLastSelectedFolder(node.FolderType);
                            if (lastSelectedFolder != Guid.Empty)
                            {
                                // SelectNode searches only expanded branches, so a stored folder
                                // inside a collapsed subtree is not found.
                                folderSelected = SelectNode(node, lastSelectedFolder);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the folder type whose last selection is newest among root folder nodes. Example:
        /// roots of types X (timestamp 10:00) and Y (11:00) give Y. Because the comparison is
        /// strict, equal timestamps keep the earlier root.
        /// </summary>
        private FolderType GetLastSelectedFolderType()
        {
            var openFolderKeeper = OpenFoldersKeeper.Instance;
            var lastSelectedFolderType = FolderType.Unknown;
            var lastSelectedTimeStamp = DateTime.MinValue;
            foreach (var node in treeViewExplorer.Nodes)
            {
                var explorerNode = (node as IExplorerNode);

                FolderNode folderNode = explorerNode as FolderNode;
                if (folderNode != null)
                {
                    var folderTypeTimeStamp =
                        openFolderKeeper.GetLastSelectedFolderTimeStamp(folderNode.FolderType);
                    if (folderTypeTimeStamp > lastSelectedTimeStamp)
                    {
                        lastSelectedFolderType = folderNode.FolderType;
                        lastSelectedTimeStamp = folderTypeTimeStamp;
                    }
                }
            }

            return lastSelectedFolderType;
        }

        /// <summary>
        /// Depth-first, recursive search for the folder whose OID equals select; it returns true at
        /// the first hit and skips the children of collapsed nodes.
        /// </summary>
        private bool SelectNode(FolderNode folderNode, Guid select)
        {
            if (folderNode.Folder != null && folderNode.Folder.OID == select)
            {
                treeViewExplorer.SelectedNode = folderNode;
                lastSelectedNode = folderNode;
                return true;
            }

            if (folderNode.IsExpanded)
            {
                foreach (TreeNode node in folderNode.Nodes)
                {
                    if (node is FolderNode && SelectNode(node as FolderNode, select))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public IExplorerNode GetSelectedNode()
        {
            if (treeViewExplorer.SelectedNode is IExplorerNode)
            {
                return treeViewExplorer.SelectedNode as IExplorerNode;
            }
            else
            {
                return null;
            }
        }

        public FolderNode GetLastSelectedNode()
        {
            return lastSelectedNode;
        }

        /// <summary>
        /// On the first call for a node type, the entry is stored before it is filled. The detail
        /// control is initialised only if the node has none. Each image index is the image count
        /// taken just before Add. Example: with an empty list, the expanded image gets 0 and the
        /// collapsed image gets 1. A missing image leaves its index at the int default of 0.
        /// </summary>
        private NodeAttributes GetNodeAttributes(IExplorerNode node)
        {
            NodeAttributes nodeAttributes;
            if (nodeAttributesTable.TryGetValue(node.ExplorerNodeType, out nodeAttributes))
            {
                return nodeAttributes;
            }
            nodeAttributes = new NodeAttributes();
            
            nodeAttributesTable[node.ExplorerNodeType] = nodeAttributes;
            
            if (node.GetDetailControl() == null)
            {
                node.InitDetailControl();
            }
            nodeAttributes.detailControl = node.GetDetailControl();
            
            Image image = node.GetImage(expanded: true);
            if (image != null)
            {
                nodeAttributes.selectedImageIndex = treeViewExplorer.ImageList.Images.Count;
                treeViewExplorer.ImageList.Images.Add(image);
            }
            image = node.GetImage(expanded: false);
            if (image != null)
            {
                nodeAttributes.imageIndex = treeViewExplorer.ImageList.Images.Count;
                treeViewExplorer.ImageList.Images.Add(image);
            }
            return nodeAttributes;
        }

        public IDetailControl GetDetailControl(IExplorerNode node)
        {
            return GetNodeAttributes(node).detailControl;
        }

        public int GetSelectedImageIndex(IExplorerNode node)
        {
            return GetNodeAttributes(node).selectedImageIndex;
        }

        public int GetImageIndex(IExplorerNode node)
        {
            return GetNodeAttributes(node).imageIndex;
        }

        public void InitDetailControl()
        {
        }

        /// <summary>
        /// The path holds OIDs starting at a child of some root, so path[0] is compared with root
        /// children, not with the roots. The method returns the node that ends up selected, or null
        /// for an empty or unmatched path.
        /// </summary>
        public IExplorerNode SelectPath(IList<Guid> path)
        {
            if (path.Count == 0)
            {
                return null;
            }
            foreach (var node in explorerNodes)
            {
                node.UpdateChildrenList(false);
                foreach (IExplorerNode child in (node as TreeNode).Nodes)
                {
                    if (child.OID == path[0])
                    {
                        return UnfoldNode(child, 1, path);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Expands nodes while path entries remain. If no child matches path[index], it selects the
        /// deepest node that did match. Example: for path [A, B, C] with C missing under B, B is
        /// selected and returned.
        /// </summary>
        private static IExplorerNode UnfoldNode(IExplorerNode node, int index, IList<Guid> path)
        {
            if (index < path.Count)
            {
                (node as TreeNode).Expand();
            }
            else
            {
                return SelectNode(node);
            }
            foreach (IExplorerNode child in (node as TreeNode).Nodes)
            {
                if (child.OID == path[index])
                {
                    return UnfoldNode(child, index + 1, path);
                }
            }
            return SelectNode(node);
        }

        /// <summary>
        /// Selection needs the node to be attached to a TreeView; a detached node gives null.
        /// </summary>
        private static IExplorerNode SelectNode(IExplorerNode node)
        {
            var tree = (node as TreeNode).TreeView;
            if (tree != null)
            {
                tree.SelectedNode = node as TreeNode;
                return node;
            }
            return null;
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.TreeView treeViewExplorer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExplorerTreeControl));
        	this.treeViewExplorer = new System.Windows.Forms.TreeView();
        	this.SuspendLayout();
        	// 
        	// treeViewExplorer
        	// 
        	this.treeViewExplorer.AllowDrop = true;
        	this.treeViewExplorer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        	resources.ApplyResources(this.treeViewExplorer, "treeViewExplorer");
        	this.treeViewExplorer.HideSelection = false;
        	this.treeViewExplorer.HotTracking = true;
        	this.treeViewExplorer.LabelEdit = true;
        	this.treeViewExplorer.Name = "treeViewExplorer";
        	this.treeViewExplorer.PathSeparator = "/";
        	// 
        	// ExplorerTreeControl
        	// 
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        	this.Controls.Add(this.treeViewExplorer);
        	this.Name = "ExplorerTreeControl";
        	resources.ApplyResources(this, "$this");
        	this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Abstract base for every explorer tree node: a WinForms TreeNode that also implements
 * IExplorerNode. Subclasses supply the type string, OID, folder name, image, popup commands,
 * rename and child refresh. SetExplorerTreeControl joins a node to its tree control, then takes a
 * detail control and image indices from it. UpdateChildren and GetNode work only on the node's
 * direct children.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia;

namespace Selratia.DataBrowser.Explorer.DataModel
{
    public abstract class ExplorerNode : TreeNode, IExplorerNode
    {
        protected ExplorerTreeControl explorerTreeControl;
        protected IDetailControl detailControl;

        /// <summary>
        /// This explicit implementation maps IExplorerNode.Name onto TreeNode.Name, the node's key,
        /// and not onto its displayed Text.
        /// </summary>
        string IExplorerNode.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        public abstract string ExplorerNodeType { get; }
        public abstract Guid OID { get; }
        

        public abstract List<IExplorerTreeCommand> GetPopupMenuIds();
        public abstract void UpdateChildrenList(bool force);
        public abstract string Rename(string newName);

        public abstract string FolderName { get; }

        public abstract Image GetImage(bool open);

        public virtual void Init()
        {
            
        }

        /// <summary>
        /// The argument is dereferenced, so it must not be null. A detail control set earlier, for
        /// example by InitDetailControl, is kept, because the tree control is asked for one only
        /// when none exists.
        /// </summary>
        public void SetExplorerTreeControl(ExplorerTreeControl newExplorerTreeControl)
        {
            this.explorerTreeControl = newExplorerTreeControl;

            if (this.detailControl == null)
            {
                this.detailControl = this.explorerTreeControl.GetDetailControl(this);
            }
            this.ImageIndex = newExplorerTreeControl.GetImageIndex(this);
            this.SelectedImageIndex = newExplorerTreeControl.GetSelectedImageIndex(this);
        }

        public ExplorerTreeControl GetExplorerTreeControl()
        {
            return this.explorerTreeControl;
        }

        public void SetDetailControl(IDetailControl newDetailControl)
        {
            this.detailControl = newDetailControl;
        }

        public IDetailControl GetDetailControl()
        {
            return detailControl;
        }

        public virtual void InitDetailControl()
        {

        }

        public void UpdateTreeNode()
        {
            // Copies the subclass's FolderName into the TreeNode key.
            Name = FolderName;
        }

        /// <summary>
        /// Clearing first means a refresh replaces the child list instead of adding duplicates.
        /// </summary>
        public void UpdateChildren(List<ExplorerNode> children)
        {
            Nodes.Clear();
            Nodes.AddRange(children.ToArray());
        }

        /// <summary>
        /// Scans direct children only, not deeper descendants, and returns the first whose OID
        /// matches, or null if none matches. Every child is cast to IExplorerNode, so a child of
        /// another type would throw.
        /// </summary>
        public IExplorerNode GetNode(Guid oid)
        {
            IEnumerator enumerator = Nodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IExplorerNode t = (IExplorerNode)enumerator.Current;
                if (t.OID == oid)
                {
                    return t;
                }
            }
            return null;
        }
    }
}

/*
 * Tree nodes for folders in the data browser. The first constructor wraps an existing FolderRow
 * and builds its whole subtree recursively from a map of parent OID to child rows. Each child
 * copies commands and image indexes from its parent node. The second constructor creates a new
 * folder instead: it gets a new sequential GUID and a new row in the parent's FolderDS.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Domain.Constants;
using DevExpress.XtraBars;

namespace Selratia.DataBrowser
{
    public class NodeColibriFolder : SelratiaNode
    {
        public static string VssId = "$Id$";

        public NodeColibriFolder(BarManager mainBarManager, PopupMenu mainPopUp, FolderDS.FolderRow folderRow, 
            IDictionary<Guid, IList<FolderDS.FolderRow>> parentToChildren, SelratiaNode parentTreeNode)
            : base(false, mainBarManager, mainPopUp, folderRow)
        {
            // Commands and images come from the parent, so a whole subtree shares the root's
            // settings.
            commands = parentTreeNode.CommandsToInherit;
            this.CommandsToInherit = parentTreeNode.CommandsToInherit;
            ImageIndex = parentTreeNode.ImageIndex;
            SelectedImageIndex = parentTreeNode.SelectedImageIndex;
            Text = folderRow.Name;
            myOID = folderRow.Folder_OID;
            this.folderType = FolderType.GetFolderType(folderRow.FolderType);

            IList<FolderDS.FolderRow> children;
            // Folders with no entry in the map are leaves, which ends the recursion.
            if (parentToChildren.TryGetValue(myOID, out children))
            {
                foreach (FolderDS.FolderRow childRow in children)
                {
                    // Passing this as parent makes the child inherit this node's commands and
                    // images.
                    NodeColibriFolder node = new NodeColibriFolder(this.mainBarManager, nodePopUp, childRow, parentToChildren, this);
                    Nodes.Add(node);
                }
            }
        }

        public NodeColibriFolder(BarManager mainBarManager, PopupMenu mainPopUp, SelratiaNode parentTreeNode)
            : base(false, mainBarManager, mainPopUp, null)
        {
            commands = parentTreeNode.CommandsToInherit;
            this.CommandsToInherit = parentTreeNode.CommandsToInherit;
            // Masking clears the lowest bit, and the selected index is that even value plus one; a
            // parent index of 5 gives 4 and 5.
            ImageIndex = parentTreeNode.ImageIndex & 0xfffe;
            SelectedImageIndex = (parentTreeNode.SelectedImageIndex & 0xfffe) + 1;
            Expand();
            myOID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            FolderDS folderDs;
            FolderDS.FolderRow folderRow;
            // A FolderDS parent makes a top-level row with no Parent_Folder_OID; otherwise the
            // parent's DataObject is cast to a FolderRow, whose DataSet gets the row and whose OID
            // becomes the parent link.
            if (parentTreeNode.DataObject is FolderDS)
            {
                folderDs = (FolderDS)parentTreeNode.DataObject;
                folderRow = folderDs.Folder.NewFolderRow();
                folderRow.Folder_OID = myOID;
            }
            else
            {
                folderDs = (FolderDS)((FolderDS.FolderRow)parentTreeNode.DataObject).Table.DataSet;
                folderRow = folderDs.Folder.NewFolderRow();
                folderRow.Folder_OID = myOID;
                folderRow.Parent_Folder_OID = ((FolderDS.FolderRow)parentTreeNode.DataObject).Folder_OID;
            }
            // The type comes from the parent node and is stored as Int16.
            folderRow.FolderType = Convert.ToInt16((int)parentTreeNode.FolderType);
            folderRow.Name = GetNodeTextWithCount(parentTreeNode, "New Folder", "New Folder", 1);
            folderRow.CreationDate = DateTime.UtcNow;
            // The row joins the dataset before it becomes this node's data object.
            folderDs.Folder.AddFolderRow(folderRow);
            dataObject = folderRow;
            this.Text = folderRow.Name;
            this.folderType = parentTreeNode.FolderType;
        }
    }
}

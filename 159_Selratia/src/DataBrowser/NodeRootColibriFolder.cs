/*
 * Top-level tree node for one folder type, holding a FolderBO. Init clears the children and builds
 * a NodeColibriFolder subtree for each top-level folder of this node's type. It re-expands the
 * node if OpenFoldersKeeper lists it as open, so Init can be called again to rebuild.
 */
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using DevExpress.XtraBars;

namespace Selratia.DataBrowser
{
    public class NodeRootColibriFolder : SelratiaNode
    {
        public NodeRootColibriFolder(FolderType folderType, string name, BarManager mainBarManager, PopupMenu mainPopUp, System.Guid nodeOid)
            : base(true, mainBarManager, mainPopUp, null)
        {
            Text = name;
            this.folderType = folderType;
            myOID = nodeOid;
        }

        public void Init(FolderBO colibriFolderDs)
        {
            dataObject = colibriFolderDs; // this is a reference, careful not to over-write it!
            Nodes.Clear();
            // Rows of other folder types are skipped; each matching row gets the full
            // parent-to-children map for its subtree.
            foreach (var folderRow in colibriFolderDs.GetTopLevelFolders())
            {
                if (folderRow.FolderType == (int)folderType)
                {
                    NodeColibriFolder node = new NodeColibriFolder(mainBarManager, nodePopUp, folderRow, colibriFolderDs.GetParentToChildrenRows(), this);
                    Nodes.Add(node);
                }
            }
            // Open state is keyed by folder type and the OID given to the constructor.
            if (OpenFoldersKeeper.Instance.IsFolderOpen(folderType, myOID))
            {
                Expand();
            }
        }
    }
}

/*
 * Creates a child folder named "New Folder" under the selected node, reloads and expands that
 * node, then selects the new child and starts label editing. Any FolderNode qualifies, including
 * the root, which creates the folder under Guid.Empty.
 */
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;

namespace Selratia.DataBrowser.Explorer.Commands;

public class NewFolderCommand : IExplorerTreeCommand
{
    public string Name => "NEW_FOLDER";

    public void Execute(TreeView treeView, IExplorerNode node)
    {
        if(node is FolderNode folderNode)
        {
            IFolder folder = folderNode.CreateSubFolder("New Folder");
            if(folder != null)
            {
                folderNode.UpdateChildrenList(true);

                folderNode.Expand();
                // The new node is found by the OID of the folder just created. If it is not found,
                // no edit is started.
                treeView.SelectedNode = (TreeNode)folderNode.GetNode(folder.OID);
                if(treeView.SelectedNode == null)
                    return;
                treeView.SelectedNode.BeginEdit();
            }
        }
    }

    public bool IsEnabled(IExplorerNode node)
    {
        if(node is FolderNode)
            return true;
        return false;
    }
}

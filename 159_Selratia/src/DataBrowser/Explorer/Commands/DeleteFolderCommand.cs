/*
 * Deletes the folder behind a node after the user confirms a localized question, then forces the
 * parent to reload its children so the removed entry disappears. The command is enabled only on
 * nodes that carry a real folder, which excludes the root node.
 */
using System.Windows.Forms;
using Selratia.Ui.Message.Windows;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.Explorer.Commands;

	public class DeleteFolderCommand : IExplorerTreeCommand
{
    public string Name => "DELETE_FOLDER";

    public void Execute(TreeView treeView, IExplorerNode node)
    {
        if(node is FolderNode folderNode)
        {
            if(folderNode.Folder == null)
                return;
            if(DialogResult.OK == MessageBoxHelper.Instance.OKCancelQuestion(Literals.Instance.GetLiteral("DELETE_FOLDER_QUESTION")))
            {
                // The parent reload afterwards uses force, so the deleted folder is not read back
                // from stale collection data.
                folderNode.Folder.Delete(true);

                if(folderNode.Parent is IExplorerNode parent)
               {
                    parent.UpdateChildrenList(true);
               }
            }
        }
    }

    public bool IsEnabled(IExplorerNode node)
    {
        if(node is FolderNode folderNode)
            if(folderNode.Folder != null)
                return true;
        return false;
    }
}

using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using System.Windows.Forms;

namespace Selratia.DataBrowser.Explorer.Commands;

/// <summary>
/// Command to rename a folder
/// </summary>
public class RenameFolderCommand : IExplorerTreeCommand {

	public string Name => "RENAME_FOLDER";

	/// <summary>
	/// Execute the command
	/// </summary>
	/// <param name="treeView">The tree view holding the node</param>
	/// <param name="node">The node on which the command should be executed</param>
    public void Execute(TreeView treeView, IExplorerNode node) {
        if (node is FolderNode folderNode) {
            // The node is selected first so that BeginEdit applies to this node.
            treeView.SelectedNode = folderNode;
            // Starts in-place label editing; the rename itself happens when the edit is committed.
            treeView.SelectedNode.BeginEdit();
        }
    }

	/// <summary>
	/// Determines if the current command can be executed
	/// </summary>
	/// <param name="node">The node on which the command should be executed</param>
	public bool IsEnabled(IExplorerNode node) { 
		// Folder nodes without a folder cannot be renamed.
		return node is FolderNode &&
			   (node as FolderNode).Folder != null;
	}
}

using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using System.Windows.Forms;

namespace Selratia.DataBrowser.Explorer.Commands {
	/// <summary>
	/// Command to refresh the content of a folder node
	/// </summary>
	public class RefreshFolderCommand : IExplorerTreeCommand {

		public string Name => "REFRESH";
		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="treeView">The tree view holding the node</param>
		/// <param name="node">The node on which the command should be executed</param>
		public void Execute(TreeView treeView, IExplorerNode node) {
			if (node is FolderNode) {
				FolderNode folderNode = node as FolderNode;
				// Reloads the children first so the detail control and the expansion both reflect
				// the fresh list.
				folderNode.UpdateChildrenList(true);

				var detailControl = folderNode.GetDetailControl();
				if (detailControl != null) {
					// Assigning the node again makes the detail control show the reloaded content.
					detailControl.Node = folderNode;
				}

				folderNode.Expand();
			}
		}

		/// <summary>
		/// Determines if the current command can be executed
		/// </summary>
		/// <param name="node">The node on which the command should be executed</param>
		public bool IsEnabled(IExplorerNode node) {
            // Unlike renaming, this does not require the node's folder to be set.
            return node is FolderNode;
		}
	}
}

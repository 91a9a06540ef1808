using Selratia.Biz.Interfaces;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using System.Windows.Forms;

namespace Selratia.DataBrowser.Explorer.Commands;

/// <summary>
/// Command to save the results of a recipe folder as standards
/// </summary>
public class SaveAsStandardCommand : IExplorerTreeCommand {

    public string Name => "SAVE_AS_STANDARD";

    /// <summary>
    /// Execute the command
    /// </summary>
    /// <param name="treeView">The tree view holding the node</param>
    /// <param name="node">The node on which the command should be executed</param>
    public void Execute(TreeView treeView,IExplorerNode node) {
        if (node is RecipeFolderNode recipeFolderNode) {

	        // The user picks the target folder from standard and brand folders only, with the
	        // detail panel disabled.
	        var standardFolderChooser = new FolderExplorerForm();
	        standardFolderChooser.ExplorerNodes = [
	                                                  new StandardFolderNode(),
	                                                  new BrandFolderNode()
	                                              ];
	        standardFolderChooser.EnableDetails = false;
	        standardFolderChooser.ShowDialog();
	        // Cancelling the dialog stops here, so nothing is created.
	        if (standardFolderChooser.DialogResult != DialogResult.OK) {
		        return;
	        }

	        // The chooser's selection is treated as a folder node here.
	        IFolder insertFolder = ((FolderNode) standardFolderChooser.SelectedNode).Folder;

	        var results = recipeFolderNode.Folder.AllResultEnum;

	        while (results.MoveNext()) {
		        IResult result = results.Current;
		        // Only recipe results produce standards; other result kinds are skipped.
		        if (result is IRecipeResult recipeResult) {
			        IStandard standard = recipeResult.GenerateStandard();
			        // A result that yields no standard is skipped.
			        if (standard != null) {
				        // The standard is added to the folder before it is saved.
				        insertFolder.AddSample(standard);
				        standard.Save();
			        }
		        }
	        }
	        
        }
    }

    /// <summary>
    /// Determines if the current command can be executed
    /// </summary>
    /// <param name="node">The node on which the command should be executed</param>
    public bool IsEnabled(IExplorerNode node) { 
        // Always enabled; Execute does nothing for nodes that are not recipe folders.
        return true;
    }
}

/*
 * Base for explorer commands that paste clipboard text of the form "typeId|payload". Each subclass
 * supplies its own type id. IsEnabled requires a folder node with a folder and a clipboard whose
 * first field equals that id. Execute repeats the clipboard check, loads the payload into an
 * ExportQCJob, stores it in the folder and refreshes the node's children.
 */
using System;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject.Export;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;

namespace Selratia.DataBrowser.Explorer.Commands;

public abstract class PasteCommand : IExplorerTreeCommand {
	public abstract string Name { get; }
	private readonly string clipboardType;
	/// <summary>
	/// Paste an item from clipboard
	/// </summary>
	/// <param name="clipboardType">The unique identifier of the object type</param>
	protected PasteCommand(string clipboardType) {
		this.clipboardType = clipboardType;
	}
	/// <summary>
	/// Returns the trimmed clipboard text, or null when the clipboard holds no text.
	/// </summary>
	public static string ClipboardString {
		get {
			string result = null;
			if (Clipboard.GetDataObject().GetDataPresent(DataFormats.Text)) {
				result = ((string) Clipboard.GetDataObject().GetData(DataFormats.Text)).Trim();
			}
			return result;
		}
	}
	public void Execute(TreeView treeView,IExplorerNode node) {
		String clipboardString = ClipboardString;
		if (clipboardString != null) {
			String[] clipboardSplitString = clipboardString.Split('|');
			if (clipboardSplitString.Length >= 2 && clipboardSplitString[0] == clipboardType) {
				// Only the first bar is cut off, so "X|abc|def" yields the payload "abc|def".
				String fileContent = clipboardString.Substring(clipboardString.IndexOf('|') + 1);
				ExportQCJob create = new ExportQCJob();
				create.SetCompressedXml(fileContent, null);
				// This cast relies on IsEnabled having confirmed a FolderNode.
				create.Store(((FolderNode) node).Folder,false);

				node.UpdateChildrenList(true);
			}
		}
	}
	public virtual bool IsEnabled(IExplorerNode node) {
		if (node is FolderNode && (node as FolderNode).Folder != null) {
			String clipboardString = ClipboardString;
			if (clipboardString != null) {
				String[] clipboardSplitString = clipboardString.Split('|');
				if (clipboardSplitString.Length >= 2 && clipboardSplitString[0] == clipboardType) {
					return true;
				}
			}
		}
		return false;
	}
}

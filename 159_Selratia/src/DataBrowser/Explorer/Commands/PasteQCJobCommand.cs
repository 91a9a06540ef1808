/*
 * Pastes clipboard items tagged with this class's identifier. Its IsEnabled override adds only a
 * second folder check on top of the base checks.
 */
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;

namespace Selratia.DataBrowser.Explorer.Commands;

public class PasteQCJobCommand : PasteCommand {

	/// <summary>
	/// Paste a QC job from clipboard
	/// </summary>
	public PasteQCJobCommand() : base("{94A0501C-74FA-4653-9084-8816E6542BAF}") {
	}

	public override string Name => "PASTE_QC_JOB";

	public override bool IsEnabled(IExplorerNode node) {
		if (base.IsEnabled(node) &&
		    (node as FolderNode).Folder != null) {

			return true;
		}

		return false;
	}
}

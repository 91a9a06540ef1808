/*
 * Pastes clipboard items tagged with this class's identifier into a folder, but only for users
 * whose principal holds QcTemplateW.
 */
using C5;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;

namespace Selratia.DataBrowser.Explorer.Commands;

public class PasteQCTemplateCommand : PasteCommand {

	public PasteQCTemplateCommand() : base("{A256EC8A-55D2-4734-A945-95449DE7195C}") {
	}

	public override string Name => "PASTE_QC_TEMPLATE";

	public override bool IsEnabled(IExplorerNode node) {
		// `&&` short-circuits, so the user state is requested only after the folder and clipboard
		// checks pass.
		if (base.IsEnabled(node) &&
		    (node as FolderNode).Folder != null &&
		    ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.QcTemplateW)) {
			return true;
		}

		return false;
	}
}

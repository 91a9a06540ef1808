/*
 * Empties the context menu model before CEF shows it, so right-click menus have no entries.
 */
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

internal class EmptyCefContextMenuHandler : CefContextMenuHandler
{
	protected override void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state,
	                                            CefMenuModel model)
	{
		// Clear all the model items.
		model.Clear();
	}
}

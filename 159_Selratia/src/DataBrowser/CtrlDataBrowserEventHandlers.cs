using System;

namespace Selratia.DataBrowser
{
	/// <summary>
	/// Handles CtrlDataBrowser's grid events (OnSelectGridItem, OnSelectGridItemChanged); the event
	/// data carries the grid item concerned.
	/// </summary>
	public delegate void ColibriGridObjectEventHandler(object sender, SelratiaObjectEventArgs e);

	/// <summary>
	/// Handles CtrlDataBrowser's tree events (OnSelectTreeItem, OnTreeItemSelectionChanged); the event
	/// data carries the selected tree item.
	/// </summary>
	public delegate void ColibriTreeObjectEventHandler(object sender, SelratiaObjectEventArgs e);

	/// <summary>
	/// Handles CtrlDataBrowser.OnFocusChanged. The browser raises it with no object; a handler may
	/// set SelectedSelratiaObject to the item of the pane that now holds the focus.
	/// </summary>
	public delegate void FocusChangedEventHandler(object sender, SelratiaObjectEventArgs e);
}

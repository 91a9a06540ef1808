/*
 * Starts every download without asking, passing an empty path with the dialog flag set to true.
 * Each progress update is reported to the browser core.
 */
using ObriLin.CefGlue.Core.EmbeddedBrowser.Events;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

internal class BelvanoDownloadHandler : CefDownloadHandler
{
	private readonly EmbeddedCefBrowserCore core;

	public BelvanoDownloadHandler(EmbeddedCefBrowserCore core)
	{
		this.core = core;
	}

	protected override void OnBeforeDownload(CefBrowser browser, CefDownloadItem downloadItem, string suggestedName,
	                                         CefBeforeDownloadCallback callback)
	{
		callback.Continue("", true);
	}

	protected override void OnDownloadUpdated(CefBrowser browser, CefDownloadItem downloadItem,
	                                          CefDownloadItemCallback callback)
	{
		var eventArgs = new DownloadUpdateEventArgs(downloadItem);
		this.core.OnDownloadUpdate(eventArgs);

		// Cancel is read after the core's event returns, so a listener can stop the download by
		// setting it.
		if (eventArgs.Cancel)
		{
			callback.Cancel();
		}
	}
}

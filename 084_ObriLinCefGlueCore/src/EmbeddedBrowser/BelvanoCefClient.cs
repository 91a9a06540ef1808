/*
 * Builds one instance of each CEF handler at construction and hands it back from the matching
 * getter, so repeated calls from CEF return the same objects. The lifespan, display, load and
 * download handlers all share the same owner browser core. The request handler and the empty
 * context-menu handler do not receive the owner. Window-model lookup is passed on to the control
 * given at construction.
 */
using ObriLin.CefGlue.Core.EmbeddedBrowser.Events;
using ObriLin.Core;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

/// <summary>
/// Implementation of <see cref="CefClient"/>
/// </summary>
public class BelvanoCefClient : CefClient
{
	private readonly EmbeddedCefBrowserCore owner;

	private readonly BelvanoLifeSpanHandler lifeSpanHandler;

	private readonly BelvanoDisplayHandler displayHandler;

	private readonly BelvanoLoadHandler loadHandler;

	private readonly BelvanoDownloadHandler downloadHandler;

	private readonly CefContextMenuHandler emptyCefContextMenuHandlerImpl;

	private readonly BelvanoCefRequestHandler requestHandler;
	private readonly IEmbeddedBrowserControl control;

	public BelvanoCefClient(EmbeddedCefBrowserCore owner, IEmbeddedBrowserControl control)
	{
		this.owner = owner;
		this.control = control;
		this.lifeSpanHandler = new BelvanoLifeSpanHandler(owner);
		this.displayHandler = new BelvanoDisplayHandler(owner);
		this.loadHandler = new BelvanoLoadHandler(owner);
		this.downloadHandler = new BelvanoDownloadHandler(owner);
		// Context menus are served by a handler that clears every item, so no menu entries remain.
		this.emptyCefContextMenuHandlerImpl = new EmptyCefContextMenuHandler();
		this.requestHandler = new BelvanoCefRequestHandler();
	}

	protected override CefLifeSpanHandler GetLifeSpanHandler()
	{
		return this.lifeSpanHandler;
	}

	protected override CefDisplayHandler GetDisplayHandler()
	{
		return this.displayHandler;
	}

	protected override CefLoadHandler GetLoadHandler()
	{
		return this.loadHandler;
	}

	protected override CefContextMenuHandler GetContextMenuHandler()
	{
		return this.emptyCefContextMenuHandlerImpl;
	}

	protected override CefRequestHandler GetRequestHandler()
	{
		return this.requestHandler;
	}

	protected override CefDownloadHandler GetDownloadHandler()
	{
		return this.downloadHandler;
	}

	/// <summary>
	/// Returns whatever the control's own lookup returns and adds no logic of its own.
	/// </summary>
	public RamphastosWindowModel TryGetWindowModel()
	{
		return control.TryGetWindowModel();
	}

	/// <summary>
	/// Passes every process message to the base implementation unchanged.
	/// </summary>
	protected override bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message)
	{
		return base.OnProcessMessageReceived(browser, frame, sourceProcess, message);
	}
}

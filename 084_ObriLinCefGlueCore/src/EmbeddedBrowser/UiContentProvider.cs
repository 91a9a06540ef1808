/*
 * Abstract base for showing UI content and wiring shutdown-request and disposal handling.
 */
namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

public abstract class UiContentProvider
{
    public abstract void Show();
    public abstract void InitShutdownRequestHandling();
    public abstract void InitDisposing();
}

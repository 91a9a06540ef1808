using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

/// <summary>
///     Control with web browser.
/// </summary>
public interface ICefBrowserProvider
{
    /// <summary>
    ///     Gets the browser.
    /// </summary>
    CefBrowser Browser { get; }
}

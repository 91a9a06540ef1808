/*
 * Contract for an embedded browser control: it exposes a readable and writable Url and may report
 * its window model, returning null when none is assigned.
 */
using ObriLin.Core;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser
{
    /// <summary>
    /// Represents an embedded CefGlue browser control.
    /// </summary>
    public interface IEmbeddedBrowserControl
    {
        /// <summary>
        /// Tries to get the window model this browser is assigned to. If unsuccessful, it returns null.
        /// </summary>
        /// <returns></returns>
        RamphastosWindowModel TryGetWindowModel();

        string Url { get; set; }
    }
}

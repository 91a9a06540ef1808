using ObriLin.CefGlue.Core.EmbeddedBrowser;

namespace ObriLin.CefGlue.WinForms
{
    /// <summary>
    /// The CEF application of a Windows Forms program: loads and shuts down the runtime through
    /// the shared <see cref="CefApplication"/> logic, while Windows Forms runs the message loop.
    /// </summary>
    public class CefApplicationWinForms : CefApplication
    {
    }
}

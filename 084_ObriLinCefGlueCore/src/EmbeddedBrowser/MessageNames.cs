namespace ObriLin.CefGlue.Core.EmbeddedBrowser
{
    /// <summary>
    /// Message names shared by browser and renderer processes; both sides must match.
    /// </summary>
    public class MessageNames
    {
    	/// <summary>
    	/// Used in renderer process to forward execute js messages from the browser process.
    	/// </summary>
    	public const string ExecuteJavaScriptMessage = "executeJavaScript";
    }
}

/*
 * Arguments for a finished load of one frame, built by BelvanoLoadHandler.OnLoadEnd from CEF's
 * callback.
 */
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// LoadEndEventArgs
    /// </summary>
    public class LoadEndEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadEndEventArgs" /> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="httpStatusCode">The HTTP status code.</param>
        public LoadEndEventArgs(CefFrame frame, int httpStatusCode)
        {
            Frame = frame;
            // The status code is stored as CEF supplied it, with no range check; both values are
            // fixed after construction because the setters are private.
            HttpStatusCode = httpStatusCode;
        }

        /// <summary>
        /// Gets the HTTP status code.
        /// </summary>
        /// <value>The HTTP status code.</value>
        public int HttpStatusCode { get; private set; }

        /// <summary>
        /// Gets the frame.
        /// </summary>
        /// <value>The frame.</value>
        public CefFrame Frame { get; private set; }
    }
}

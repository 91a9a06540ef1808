/*
 * Arguments for a load that has begun in one frame; BelvanoLoadHandler.OnLoadStart creates them
 * and passes only the frame, leaving out CEF's transition type.
 */
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// LoadStartEventArgs.
    /// </summary>
    public class LoadStartEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadStartEventArgs" /> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public LoadStartEventArgs(CefFrame frame)
        {
            Frame = frame;
        }

        /// <summary>
        /// Gets the frame.
        /// </summary>
        /// <value>The frame.</value>
        public CefFrame Frame { get; private set; }
    }
}

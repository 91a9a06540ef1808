/*
 * Reports that a render process ended, carrying CEF's termination status unchanged; the status is
 * set once by the constructor and is read-only afterwards through the private setter.
 */
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// RenderProcessTerminatedEventArgs
    /// </summary>
    public class RenderProcessTerminatedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderProcessTerminatedEventArgs"/> class.
        /// </summary>
        /// <param name="status">The status.</param>
        public RenderProcessTerminatedEventArgs(CefTerminationStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public CefTerminationStatus Status { get; private set; }
    }
}

/*
 * Snapshot of one download's progress, taken from a CefDownloadItem when constructed. The id,
 * percent complete, current speed, received bytes and full path are copied into fields and exposed
 * read-only. Later changes to the item are not reflected, so each progress step needs a new
 * instance. The inherited Cancel flag is the only value a handler can set.
 */
using System.ComponentModel;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// DownloadUpdateEventArgs.
    /// </summary>
    public sealed class DownloadUpdateEventArgs : CancelEventArgs
    {
        private readonly uint _id;
        private int _percentComplete;
        private long _currentSpeed;
        private long _bytesReceived;
        /// <summary>
        /// The empty-string initializer is always overwritten by the constructor with
        /// downloadItem.FullPath, so DownloadPath returns whatever CEF reported.
        /// </summary>
        private string _fullPath = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadUpdateEventArgs" /> class.
        /// </summary>
        /// <param name="downloadItem">The download item.</param>
        public DownloadUpdateEventArgs(CefDownloadItem downloadItem)
        {
            _id = downloadItem.Id;
            _percentComplete = downloadItem.PercentComplete;
            _currentSpeed = downloadItem.CurrentSpeed;
            _bytesReceived = downloadItem.ReceivedBytes;
            _fullPath = downloadItem.FullPath;
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public uint ID => _id;

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string DownloadPath => _fullPath;

        /// <summary>
        /// Gets the current speed.
        /// </summary>
        /// <value>The current speed.</value>
        public long CurrentSpeed => _currentSpeed;

        /// <summary>
        /// Gets the bytes received.
        /// </summary>
        /// <value>The bytes received.</value>
        public long BytesReceived => _bytesReceived;

        /// <summary>
        /// Gets the percent complete.
        /// </summary>
        /// <value>The percent complete.</value>
        public int PercentComplete => _percentComplete;
    }
}

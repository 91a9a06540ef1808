/*
 * Cancelable arguments for a download that is about to start, built from a CefDownloadItem and
 * CEF's suggested file name. Only the item's Id is copied, so the item itself is not held.
 * Handlers answer through the writable ShowDefaultSaveAsDialog and DownloadPath and the inherited
 * Cancel flag; the id and suggested name stay read-only.
 */
using System.ComponentModel;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// Download event arguments.
    /// </summary>
    public sealed class DownloadEventArgs : CancelEventArgs
    {
        private readonly string suggestedName;
        private readonly uint id;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadEventArgs" /> class.
        /// </summary>
        /// <param name="downloadItem">The download item.</param>
        /// <param name="suggestedName">The suggested name.</param>
        public DownloadEventArgs(CefDownloadItem downloadItem, string suggestedName)
        {
            // ID lets a download announced here be matched to later DownloadUpdateEventArgs, which
            // read the same item Id.
            id = downloadItem.Id;
            this.suggestedName = suggestedName;
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public uint ID => id;

        /// <summary>
        /// Gets the filename suggested.
        /// </summary>
        /// <value>The suggested name.</value>
        public string SuggestedName => suggestedName;

        /// <summary>
        /// Instruructs the CEF whether to display the built-in file picker for save as
        /// </summary>
        public bool ShowDefaultSaveAsDialog { get; set; }

        /// <summary>
        /// Gets / Sets the Full file download path
        /// </summary>
        public string DownloadPath { get; set; }
    }
}

/*
 * Carries a page's new title for a title-change notification; the value is stored as given,
 * including null or empty, and is fixed after construction.
 */
using System;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// TitleChangedEventArgs.
    /// </summary>
    public class TitleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TitleChangedEventArgs" /> class.
        /// </summary>
        /// <param name="title">The title.</param>
        public TitleChangedEventArgs(string title)
        {
            Title = title;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; private set; }
    }
}

using System;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.Events
{
    /// <summary>
    /// The <see cref="EventArgs"/> that are passed with the FolderSelected event used by Ui elements
    /// </summary>
    public class FolderSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// ElementName defaults to the folder's name, or null when there is no folder.
        /// </summary>
        public FolderSelectedEventArgs(ILibraryFolderElement folder)
        {
            Folder = folder;
            ElementName = folder?.Name;
        }

        /// <summary>
        /// Lets the caller give a name that differs from the folder's own name.
        /// </summary>
        public FolderSelectedEventArgs(ILibraryFolderElement folder, string elementName)
        {
            Folder = folder;
            ElementName = elementName;
        }

        public ILibraryFolderElement Folder { get; }
        public string ElementName { get; }
    }
}

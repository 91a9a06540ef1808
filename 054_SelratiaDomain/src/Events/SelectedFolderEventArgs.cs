/*
 * Describes a selected folder through its preview element, its path string and its module. Every
 * property has a public setter and there is no constructor, so the values start at their defaults
 * until a caller assigns them.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using System;

namespace Selratia.Domain.Events
{
    public class SelectedFolderEventArgs : EventArgs
    {
        private IPreviewFolder selectedFolder;
        private string selectedFolderPath;
        private ColibriModule colibriModule;

        public IPreviewFolder SelectedFolder
        {
            get { return selectedFolder; }
            set { selectedFolder = value; }
        }

        public string SelectedFolderPath
        {
            get { return selectedFolderPath; }
            set { selectedFolderPath = value; }
        }

        public ColibriModule ColibriModule { get => colibriModule;
            set => colibriModule = value; }
    }
}

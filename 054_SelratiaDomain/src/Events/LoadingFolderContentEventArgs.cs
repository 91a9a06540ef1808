/*
 * Reports that a folder's content is loading or has been loaded.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Events
{
    public class LoadingFolderContentEventArgs : EventArgs
    {
        public bool Loading { get; }
        public ColibriModule ColibriModule { get; }

        /// <summary>
        /// The Oid of the folder that was loaded or is being loaded
        /// </summary>
        public Guid FolderOid { get; }
        public FolderType FolderType { get; }

        public LoadingFolderContentEventArgs(bool loading, Guid folderOid, FolderType folderType)
        {
            // A null folderType throws before FolderModuleType.FromFolderType looks up
            // ColibriModule. The module therefore always comes from the folder type, never from a
            // caller argument.
            System.ArgumentNullException.ThrowIfNull(folderType, nameof(folderType));

            Loading = loading;
            ColibriModule = FolderModuleType.FromFolderType(folderType);
            FolderOid = folderOid;
            FolderType = folderType;
        }
    }
}

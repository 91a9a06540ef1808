namespace Selratia.Biz.Datasets {
    // Hand-kept: the folder row's place in its folder type's tree, read as the domain Folder reads it
    // (the root is the folder type's root folder, top-level folders hang directly under it).
    public partial class FolderDS {
        public partial class FolderRow {
            /// <summary>
            /// The parent folder's OID, or null when the column is null.
            /// </summary>
            public System.Guid? GetParentFolderOid() => this.IsParent_Folder_OIDNull() ? (System.Guid?)null : this.Parent_Folder_OID;

            /// <summary>
            /// True when the parent is the root folder of this folder's type.
            /// </summary>
            public bool IsTopLevelFolder() =>
                this.GetParentFolderOid() == global::Selratia.Domain.Constants.FolderType.GetFolderType(this.FolderType).RootFolderOid;

            /// <summary>
            /// True when this row is the root folder of its folder type.
            /// </summary>
            public bool IsRootFolder() =>
                this.Folder_OID == global::Selratia.Domain.Constants.FolderType.GetFolderType(this.FolderType).RootFolderOid;

            /// <summary>
            /// The folder type this row's FolderType column names.
            /// </summary>
            public global::Selratia.Domain.Constants.FolderType GetFolderType() =>
                global::Selratia.Domain.Constants.FolderType.GetFolderType(this.FolderType);
        }
    }
}

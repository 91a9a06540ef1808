/*
 * Builds a read-only folder preview from either a folder node DTO or a LibraryFolder, with no
 * parent object and no colour. Both constructors fill the same members. The folder type is
 * resolved from the DTO code or copied from the wrapped folder. The root and top-level flags come
 * from comparing oids with that type's root oid. FolderOid and the parent preview are always null,
 * so ParentFolderOid is the only link to the parent.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;


using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Newtonsoft.Json;

using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Synchronization;

using Selratia.Services.Concerns.Abstractions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Domain.DbModelFragments.Folder;

public class LibraryPreviewFolder : IPreviewFolder {
    /// <summary>
    /// The null check runs before any read. The stored name is the raw DTO name, with no root
    /// display name or override applied.
    /// </summary>
    public LibraryPreviewFolder(FolderNodeDto folderNodeDto) {
        Check.ArgumentNullCheck(folderNodeDto, nameof(folderNodeDto));

        Oid = folderNodeDto.Oid;
        Name = folderNodeDto.Name;
        FolderOid = null;

        var folderType = Constants.FolderTypeDtoMap.Get(folderNodeDto.FolderType);

        FolderTypeClass = folderType;
        FolderType = folderType.Enum;

#pragma warning disable CS0618
        IsRootFolder = folderNodeDto.Oid == folderType.RootFolderOid;
#pragma warning restore CS0618

        ParentFolderPreview = null;
        ParentFolderOid = folderNodeDto.ParentOid;
        // A folder is top level when its direct parent is the type's root folder. A folder nested
        // one level deeper compares its parent's oid with the root oid and gets false.
        IsTopLevelFolder = (folderNodeDto.ParentOid == folderType.RootFolderOid);
    }

    public LibraryPreviewFolder(LibraryFolder libraryFolder) {
        Check.ArgumentNullCheck(libraryFolder, nameof(libraryFolder));

        Oid = libraryFolder.Oid;
        // Takes the resolved name, so a name override or a root display name carries over into the
        // preview.
        Name = libraryFolder.Name;
        FolderOid = null;

        FolderTypeClass = libraryFolder.FolderTypeClass;
        FolderType = libraryFolder.FolderType;
        IsRootFolder = libraryFolder.IsRootFolder;
        ParentFolderPreview = null;
        ParentFolderOid = libraryFolder.ParentFolderOid;
        IsTopLevelFolder = (libraryFolder.ParentFolderOid == libraryFolder.FolderTypeClass.RootFolderOid);
    }

    public Guid Oid { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    public string Name { get; set; }

    public Guid? FolderOid { get; set; }

    /// <summary>
    /// Always empty: previews built here carry no colour.
    /// </summary>
    public string GetColorPreview() {
        return "";
    }

    public FolderType FolderTypeClass { get; }
    public FolderType.FolderTypeEnum FolderType { get; }
    public bool IsRootFolder { get; }
    public bool IsTopLevelFolder { get; }
    private IPreviewFolder ParentFolderPreview { get; }
    public IPreviewFolder GetParentFolderPreview() => ParentFolderPreview;
    public Guid? ParentFolderOid { get; }
}

/*
 * Folder preview giving its type both as a FolderType object and as a nested enum. It also has
 * root and top-level flags, and parent access through a method or a nullable oid.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewFolder : IPreviewLibraryElement
{
    FolderType FolderTypeClass { get; }
    FolderType.FolderTypeEnum FolderType { get; }
    bool IsRootFolder { get; }
    bool IsTopLevelFolder { get; }
    IPreviewFolder GetParentFolderPreview();
    Guid? ParentFolderOid { get; }
}

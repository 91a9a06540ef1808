/*
 * Wraps a folder node DTO tree as a tree of library folders, exposing identity, folder type,
 * display name and name-sorted children. Objects are built only through the static Create
 * overloads. DTOs are wrapped directly, while preview folders and folder entities are first turned
 * back into DTOs, recursing through entity children. The private constructor then wraps every
 * child node, so one call builds the whole subtree. GetUnderLyingFolderPartiallyLoaded flattens a
 * node into a preview that has no parent object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Domain.DbModelFragments.Folder;

public class LibraryFolder {
    private readonly FolderNodeDto folder;
    /// <summary>
    /// Filled on the first read of RealChildFolders and never cleared, so the order reflects the
    /// child names at that moment.
    /// </summary>
    private List<LibraryFolder> sortedChildrenCache;

    private readonly List<LibraryFolder> children;

    private LibraryFolder(FolderNodeDto folder) {
        this.folder = folder;
        // Recurses into every child node. A null Children list gives a leaf instead of an error.
        children = folder.Children == null ? new List<LibraryFolder>() : folder.Children.Select(child => new LibraryFolder(child)).ToList();
    }

    public Guid Oid => folder.Oid;

    [DoNotSerializeToUi]
    public FolderType FolderTypeClass => Constants.FolderType.GetFolderType(folder.FolderType);

    public FolderType.FolderTypeEnum FolderType => FolderTypeClass.Enum;

    /// <summary>
    /// True only when this node's Oid equals the root oid defined for its folder type.
    /// </summary>
    public bool IsRootFolder => FolderTypeClass.RootFolderOid == folder.Oid;

    [DoNotSerializeToUi]
    public string NameOverride { private get; set; }

    /// <summary>
    /// The name is chosen in this order: a non-blank override, then the folder type's display name
    /// for a root folder, then the stored name. The setter writes only the stored name, so the new
    /// value stays hidden while an override is set or for a root.
    /// </summary>
    public string Name {
        get {
            if (!string.IsNullOrWhiteSpace(NameOverride)) {
                return NameOverride;
            }

            return IsRootFolder ? FolderTypeClass.DisplayName : folder.Name;
        }
        set => folder.Name = value;
    }

    public List<LibraryFolder> RealChildFolders {
        get {
            sortedChildrenCache ??= children.OrderBy(i => i.Name).ToList();

            // Returns a copy, so callers cannot reorder or change the cached list.
            return sortedChildrenCache.ToList();
        }
    }

    [DoNotSerializeToUi]
    public Guid? ParentFolderOid => folder.ParentOid;

    public static LibraryFolder Create(FolderNodeDto result) {
        return result != null ? new LibraryFolder(result) : null;
    }

    public static IList<LibraryFolder> Create(IEnumerable<FolderNodeDto> result) {
        // Null entries map to null elements instead of being skipped.
        return result.Select(Create).ToList();
    }

    public static LibraryFolder Create(IPreviewFolder folder) {
        if (folder == null) {
            return null;
        }

        return new LibraryFolder(CreateFolderNodeDto(folder));
    }

    /// <summary>
    /// Entity children are converted recursively. Any other preview folder yields a node with an
    /// empty child list.
    /// </summary>
    private static FolderNodeDto CreateFolderNodeDto(IPreviewFolder folder) {
        var realFolder = folder as Selratia.Domain.DbEntities.FolderAggregate.Folder;

        return new FolderNodeDto {
            Oid = ((IEntity<Guid>)folder).Oid,
            ParentOid = folder.ParentFolderOid,
            Name = ((INameable)folder).Name,
            FolderType = Constants.FolderTypeDtoMap.Reverse(folder.FolderTypeClass),
            Children = realFolder == null
                ? new List<FolderNodeDto>()
                : realFolder.RealChildFolders.Select(f => CreateFolderNodeDto(f as Selratia.Domain.DbEntities.FolderAggregate.Folder)).ToList()
        };
    }

    /// <summary>
    /// Each entity goes through the IPreviewFolder overload, so it is rebuilt as a DTO before
    /// wrapping, and null entries give null.
    /// </summary>
    public static IList<LibraryFolder> Create(IEnumerable<Selratia.Domain.DbEntities.FolderAggregate.Folder> result) {
        return result.Select(Create).ToList();
    }

    public IPreviewFolder GetUnderLyingFolderPartiallyLoaded() {
        return new LibraryPreviewFolder(this);
    }
}

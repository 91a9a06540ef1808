/*
 * Maps persisted folders to FolderNode results: ToFolderNode copies a folder's fields and recurses
 * into its children, and ToFolderNodeList applies it to each folder in a sequence.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Infrastructure.Persister.Mappings;

public static class FolderNodeMappingExtensions
{
    /// <summary>
    /// Children come only from what InverseParentFolderO holds at call time, and the int FolderType
    /// is cast directly to FolderTypeEnum.
    /// </summary>
    public static Adapters.Entities.Results.FolderNode ToFolderNode(
        this Models.Folder folder
    ) =>
        new FolderNode()
        {
            Name = folder.Name,
            Oid = folder.FolderOid,
            FolderType = (FolderTypeEnum)folder.FolderType,
            Children = folder
                .InverseParentFolderO.Select(f => ToFolderNode(f))
                .ToList(),
            ParentOid = folder.ParentFolderOid,
        };

    public static List<FolderNode> ToFolderNodeList(
        this IEnumerable<Models.Folder> folders
    ) => folders.Select(f => ToFolderNode(f)).ToList();
}

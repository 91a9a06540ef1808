/*
 * Loads folder rows from the DbSearchContext through Entity Framework queries that are compiled
 * once, and projects each row into a FolderNode. Every query keeps only rows whose Discriminator
 * is "Folder". All of them except LoadAllFoldersIntern also require at least one linked user-group
 * row whose oid is in the supplied set. The public methods either return the projected sequence
 * flat or pass it through FixUpChildren, which links the nodes into a tree and returns only the
 * roots. The flat methods return the query result without enumerating it, so the context must stay
 * usable until the caller iterates it.
 */
#pragma warning disable
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries;

public static class FolderQueries
{

    /// <summary>
    /// Matches one FolderOid but still applies the group check, so a folder that none of the
    /// caller's groups is linked to produces no row at all, exactly as if it did not exist.
    /// </summary>
    static readonly Func<DbSearchContext, 
            Guid, 
            ISet<Guid>, IEnumerable<FolderNode>> LoadFolderIntern =
        EF.CompileQuery(
            (DbSearchContext context, 
                    Guid folderOid, 
                    ISet<Guid> userGroups) =>
                context.Folder
                    .Where(folder =>
                        folder.Discriminator == "Folder" &&
                            folder.FolderOid == folderOid &&
                            folder.UserGroupFolder.Any(ugf => userGroups.Contains(ugf.ColibriUserGroupOid)))
                    .Select(x => new FolderNode
                    {
                        Oid = x.FolderOid,
                        ParentOid = x.ParentFolderOid,
                        Name = x.Name,
                        FolderType = (FolderTypeEnum)x.FolderType
                    }));


    /// <summary>
    /// Returns every folder that is linked to any of the given groups. An empty userGroups set
    /// makes the Any test false for every folder, so the result is empty.
    /// </summary>
    static readonly Func<DbSearchContext, 
            ISet<Guid>, IEnumerable<FolderNode>> LoadFoldersByUserGroupsIntern =
        EF.CompileQuery(
            (DbSearchContext context, 
                    ISet<Guid> userGroups) =>
                context.Folder
                    .Where(folder =>
                        folder.Discriminator == "Folder" &&
                            folder.UserGroupFolder.Any(ugf => userGroups.Contains(ugf.ColibriUserGroupOid)))
                        .Select(x => new FolderNode
                        {
                            Oid = x.FolderOid,
                            ParentOid = x.ParentFolderOid,
                            Name = x.Name,
                            FolderType = (FolderTypeEnum)x.FolderType
                        }));

    /// <summary>
    /// Takes the folder type as an int because the stored FolderType column is compared as an int;
    /// the public wrappers cast the enum before calling.
    /// </summary>
    static readonly Func<DbSearchContext, 
            ISet<Guid>,
            int,
            IEnumerable<FolderNode>> LoadFoldersByUserGroupsAndTypeIntern =
        EF.CompileQuery(
            (DbSearchContext context, 
                    ISet<Guid> userGroups,
                    int folderType) =>
                context.Folder
                    .Where(folder =>
                        folder.Discriminator == "Folder" &&
                            folder.FolderType == folderType &&
                            folder.UserGroupFolder.Any(ugf => userGroups.Contains(ugf.ColibriUserGroupOid)))
                        .Select(x => new FolderNode
                        {
                            Oid = x.FolderOid,
                            ParentOid = x.ParentFolderOid,
                            Name = x.Name,
                            FolderType = (FolderTypeEnum)x.FolderType
                        }));

    /// <summary>
    /// Same filter as the single-type query but tests membership in a set of type values; an empty
    /// folderTypes set yields no rows.
    /// </summary>
    static readonly Func<DbSearchContext, 
            ISet<Guid>,
            ISet<int>,
            IEnumerable<FolderNode>> LoadFoldersByUserGroupsAndTypesIntern =
        EF.CompileQuery(
            (DbSearchContext context, 
                    ISet<Guid> userGroups,
                    ISet<int> folderTypes) =>
                context.Folder
                    .Where(folder =>
                        folder.Discriminator == "Folder" &&
                            folderTypes.Contains(folder.FolderType) &&
                            folder.UserGroupFolder.Any(ugf => userGroups.Contains(ugf.ColibriUserGroupOid)))
                        .Select(x => new FolderNode
                        {
                            Oid = x.FolderOid,
                            ParentOid = x.ParentFolderOid,
                            Name = x.Name,
                            FolderType = (FolderTypeEnum)x.FolderType
                        }));

    /// <summary>
    /// Keeps folders exactly one level below a root: the folder has a parent, and that parent has
    /// no parent of its own. For example, in root R, then A under R, then B under A, only A
    /// matches. The group check applies to the returned folder only, not to its parent.
    /// </summary>
    static readonly Func<DbSearchContext, 
            ISet<Guid>,
            int,
            IEnumerable<FolderNode>> LoadOnlyTopLevelFolders =
        EF.CompileQuery(
            (DbSearchContext context, 
                    ISet<Guid> userGroups,
                    int folderType) =>
                context.Folder
                    .Where(folder =>
                            folder.Discriminator == "Folder" &&
                                folder.FolderType == folderType &&
                                folder.ParentFolderOid != null &&
                                folder.ParentFolderO.ParentFolderOid == null &&
                                folder.UserGroupFolder.Any(ugf => userGroups.Contains(ugf.ColibriUserGroupOid)))
                        .Select(x => new FolderNode
                        {
                            Oid = x.FolderOid,
                            ParentOid = x.ParentFolderOid,
                            Name = x.Name,
                            FolderType = (FolderTypeEnum)x.FolderType
                        }));

    /// <summary>
    /// Returns only direct children of parentFolderOid, one level deep, each still subject to the
    /// group check.
    /// </summary>
    static readonly Func<DbSearchContext, 
            ISet<Guid>,
            Guid,
            IEnumerable<FolderNode>> LoadChildFolders =
        EF.CompileQuery(
            (DbSearchContext context, 
                    ISet<Guid> userGroups,
                    Guid parentFolderOid) =>
                context.Folder
                    .Where(folder =>
                            folder.Discriminator == "Folder" &&
                                folder.ParentFolderOid == parentFolderOid &&
                                folder.UserGroupFolder.Any(ugf => userGroups.Contains(ugf.ColibriUserGroupOid)))
                        .Select(x => new FolderNode
                        {
                            Oid = x.FolderOid,
                            ParentOid = x.ParentFolderOid,
                            Name = x.Name,
                            FolderType = (FolderTypeEnum)x.FolderType
                        }));

    /// <summary>
    /// Has no user-group filter, so it returns every folder row regardless of access.
    /// </summary>
    static readonly Func<DbSearchContext, 
            IEnumerable<FolderNode>> LoadAllFoldersIntern =
        EF.CompileQuery(
            (DbSearchContext context) =>
                context.Folder
                    .Where(folder =>
                        folder.Discriminator == "Folder")
                        .Select(x => new FolderNode
                        {
                            Oid = x.FolderOid,
                            ParentOid = x.ParentFolderOid,
                            Name = x.Name,
                            FolderType = (FolderTypeEnum)x.FolderType
                        }));

    /// <summary>
    /// Runs the compiled query synchronously and takes the first row, returning null when the
    /// folder is missing or not linked to any of the given groups.
    /// </summary>
    public static FolderNode? LoadFolderAsync(DbSearchContext context, Guid folderOid,
                                                  ISet<Guid> userGroups)
    {
        return LoadFolderIntern(context, folderOid, userGroups).FirstOrDefault();
    }

    public static IEnumerable<FolderNode> LoadFoldersByUserGroups(DbSearchContext context, ISet<Guid> userGroups)
    {
        // Tree form of the group query: the result holds only root folders, with descendants
        // reachable through Children.
        return FixUpChildren(LoadFoldersByUserGroupsIntern(context, userGroups));
    }
    
    public static IEnumerable<FolderNode> LoadFoldersFlatByUserGroups(DbSearchContext context, 
        ISet<Guid> userGroups)
    {
        // Same rows as LoadFoldersByUserGroups but flat; Children is left as the projection leaves
        // it.
        return LoadFoldersByUserGroupsIntern(context, userGroups);
    }
    
    public static IEnumerable<FolderNode> LoadFoldersByUserGroupsAndType(DbSearchContext context, 
        ISet<Guid> userGroups, FolderTypeEnum folderType)
    {
        // Tree form restricted to one type, so a folder of another type breaks the chain for
        // anything beneath it.
        return FixUpChildren(LoadFoldersByUserGroupsAndTypeIntern(context, userGroups, (int)folderType));
    }
    
    public static IEnumerable<FolderNode> LoadFoldersFlatByUserGroupsAndType(DbSearchContext context, 
        ISet<Guid> userGroups, FolderTypeEnum folderType)
    {
        return LoadFoldersByUserGroupsAndTypeIntern(context, userGroups, (int)folderType);
    }
    
    public static IEnumerable<FolderNode> LoadFoldersFlatByUserGroupsAndTypes(DbSearchContext context, 
        ISet<Guid> userGroups, ISet<FolderTypeEnum> folderTypes)
    {
        // Converts the enum set into a HashSet of ints to match the compiled query's parameter;
        // duplicate values collapse.
        return LoadFoldersByUserGroupsAndTypesIntern(context, userGroups, 
            new HashSet<int>(folderTypes.Select(i => (int)i)));
    }

    public static IEnumerable<FolderNode> GetOnlyTopLevelFoldersAsync(DbSearchContext context, 
        ISet<Guid> userGroups, FolderTypeEnum folderType)
    {
        // Returns the one-level-below-root folders flat, without building children.
        return LoadOnlyTopLevelFolders(context, userGroups, (int)folderType);
    }

    public static IEnumerable<FolderNode> GetChildFoldersAsync(DbSearchContext context, ISet<Guid> userGroups, 
        Guid parentFolderOid)
    {
        // Returns the immediate children flat; Children is not filled here.
        return LoadChildFolders(context, userGroups, parentFolderOid);
    }

    public static IEnumerable<FolderNode> LoadAllFolders(DbSearchContext context)
    {
        // Builds the complete folder tree with no access filtering.
        return FixUpChildren(LoadAllFoldersIntern(context));
    }
   
    /// <summary>
    /// Links every node to its direct children and returns the nodes that have no parent.
    /// </summary>
    private static IEnumerable<FolderNode> FixUpChildren(IEnumerable<FolderNode> folders)
    {
        // Enumerates the input once, which runs the query, and groups nodes by ParentOid, with the
        // roots grouped under the null key.
        var lookup = folders.ToLookup(f => f.ParentOid);

        // Visits each node once. It assigns the node the list of nodes whose ParentOid equals its
        // Oid; a node with no children gets an empty list, because a missing lookup key yields an
        // empty sequence.
        foreach (var child in lookup.SelectMany(x => x))
        {
            child.Children = lookup[child.Oid].ToList();
        }
        
        // Only nodes with a null parent are returned. A node whose parent was filtered out is
        // neither a root nor anyone's child, so it is absent from the tree. For example, if the
        // groups see B under A but not A itself, B is dropped.
        return lookup[null];
    }
}

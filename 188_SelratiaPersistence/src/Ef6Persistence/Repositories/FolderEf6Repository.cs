/*
 * Reads and saves Folder entities through Entity Framework 6 and also serves library folders from
 * an external folder API, in both cases using the user groups taken from the current principal's
 * claims. Database reads open a short-lived context on the read-only connection and turn filter
 * sets into lists of predicate expressions that are ANDed: a parent-oid match, folder types,
 * user-group links and an optional "child of a root" test. Trees are loaded either level by level
 * (roots first, then each level of children in the same context) or by loading a selected folder
 * and walking its children to a depth. After a filtered read, child folders the user's groups
 * cannot reach are removed in place, using an instance-level visited list that is cleared once the
 * trim is done. Saves first fix parent references, then persist, then refresh the folder cache
 * through the status repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;
using UserGroup_Folder = Selratia.Domain.DbEntities.FolderAggregate.UserGroup_Folder;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    /// <summary>
    /// Repository for Folder that adds tree loading, group-based trimming and library folder access
    /// on top of the generic EF6 repository base.
    /// </summary>
    public class FolderEf6Repository : Ef6RepositoryBase<Folder>, IFolderRepository
    {        
        private readonly StatusEf6Repository statusRepository;
        private readonly IColibriLoggerSingleton logger;
        private readonly IUserDbConnection userDbConnection;
        private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
        private readonly ICustomPropertyService customPropertyService;
        private readonly IExternalFolderApi externalFolderApi;
        /// <summary>
        /// Oids already visited by RemoveInaccessibleChildFolders; it is shared by every call on
        /// this instance and emptied at the end of GetByFilterAsync(FolderFilterSet), after its
        /// trim loop.
        /// </summary>
        protected readonly IList<Guid> InfiniteRecursionPreventionList;

        public FolderEf6Repository(IEntityRepository<Folder, Guid> entityRepository, StatusEf6Repository statusRepository, IColibriLoggerSingleton logger, ICustomPropertyService customPropertyService, IUserDbConnection userDbConnection, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider, IExternalFolderApi externalFolderApi) : base(entityRepository)
        {            
            this.statusRepository = statusRepository;
            this.logger = logger;
            this.userDbConnection = userDbConnection;
            this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
            this.externalFolderApi = externalFolderApi;
            this.customPropertyService = customPropertyService;

            InfiniteRecursionPreventionList = new List<Guid>();
        }

       
        /// <summary>
        /// Hands the injected custom property service to the base class.
        /// </summary>
        protected override ICustomPropertyService CustomPropertyService => customPropertyService;
        
        /// <summary>
        /// Loads one folder and its descendants numLevels deep, with no user-group filter and no
        /// custom properties, and wraps the first match; returns null when the oid matches no
        /// folder.
        /// </summary>
        public async Task<FolderTreeNodeWithUserGroups> GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(Guid oid, int numLevels, CancellationToken ct)
        {
            // Only the group links are eager-loaded here; child folders are loaded level by level
            // in GetFolderTrees instead.
            Expression<Func<Folder, object>>[] includes = { x => x.UserGroupFolder };
            
            var folder = (await GetFolderTrees(new List<Guid> { oid }, includes, numLevels, checkUserGroups: false, excludeCustomProperties: true, ct).ConfigureAwait(false)).FirstOrDefault();

            return folder == null ? null : FolderTreeNodeWithUserGroups.Create(folder);
        }

        
        /// <summary>
        /// Opens one read-only context for the whole tree, loads the folders named by oids and,
        /// when numLevels is not 0, loads their descendants through LoadChildren in the same
        /// context. Only the folders matched by oids are returned by this method; the descendants
        /// are not appended to the returned list.
        /// </summary>
        private async Task<IList<Folder>> GetFolderTrees(IList<Guid> oids, Expression<Func<Folder, object>>[] includes, int numLevels, bool checkUserGroups, bool excludeCustomProperties, CancellationToken ct)
        { 
            using (var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                // Drops any include whose expression text names AbstractChildFolders, so child
                // collections are never eager-loaded with the roots and come only from
                // LoadChildren.
                includes = includes.Where(e => !e.ToString().Contains("AbstractChildFolders")).ToArray();
                var filterSet = new FolderFilterSet(oids);
                if (checkUserGroups)
                {
                    // With checkUserGroups, only folders linked to one of the caller's claim
                    // groups are matched.
                    filterSet.AddUserGroups(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
                }

                // One flag drives both the public and the private custom property exclusion.
                filterSet.ExcludeCustomProperties = excludeCustomProperties;
                filterSet.ExcludePrivateCustomProperties = excludeCustomProperties;

                var folders = await Repository.GetByFilterAsync<Folder>(ct, ctx, GetPredicateExpression(filterSet, ct), includes).ConfigureAwait(false);
                var oidList = folders.Select(i => i.Oid).ToList();
                // Any non-zero numLevels loads children, including negative values: with -1
                // LoadChildren counts down to -2, -3 and so on, never reaching 0 or 1, so it stops
                // only when a level comes back empty, giving the whole subtree.
                if (numLevels != 0)
                {
                    // No matching roots means no children to look up, so the child query is
                    // skipped.
                    if (oidList.Count > 0)
                    {
                        await LoadChildren(oidList, ct, ctx, numLevels, checkUserGroups, excludeCustomProperties, includes).ConfigureAwait(false);
                    }
                }
                
                return folders;
            }
        }

        /// <summary>
        /// Loads the folders whose parent is in parentFolderOids (AddFolderPks matches on
        /// ParentFolderOid) and recurses one level deeper per call, returning this level and all
        /// deeper levels as one flat list. numLevels N loads N levels: with 2, this call loads the
        /// children, the nested call with 1 loads the grandchildren and stops.
        /// </summary>
        private async Task<IList<Folder>> LoadChildren(IList<Guid> parentFolderOids, CancellationToken cancellationToken, IColibriDbContext ctx, int numLevels, bool checkUserGroups, bool excludeCustomProperties, params Expression<Func<Folder, object>>[] includes)
        {
            var filterSet = new FolderFilterSet();            
            if (checkUserGroups)
            {
                filterSet.AddUserGroups(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
            }            
            filterSet.AddFolderPks(parentFolderOids);            
            filterSet.ExcludeCustomProperties = excludeCustomProperties;
            filterSet.ExcludePrivateCustomProperties = excludeCustomProperties;

            var folders = await Repository.GetByFilterAsync<Folder>(cancellationToken, ctx, GetPredicateExpression(filterSet,cancellationToken), includes).ConfigureAwait(false);            
            var oidList = folders.Select(i => i.Oid).ToList();

            // By default the next level is queried with all oids of this level in one call.
            var splitList = new List<IList<Guid>> { oidList };
            
            // Above 2100 oids the next level is queried in chunks of 2000, one recursive call per
            // chunk; for example 4500 oids become three calls.
            if (oidList.Count > 2100)
            {
                splitList = oidList.SplitInChunks(2000).Cast<IList<Guid>>().ToList();
            }
            
            // An empty level ends the recursion, as does reaching numLevels 1 (this was the last
            // level wanted) or 0.
            if (oidList.Count <= 0 || numLevels == 0 || numLevels == 1)
            {
                return folders;
            }

            foreach (var oids in splitList)
            {
                // Deeper levels always exclude custom properties, whatever the caller passed for
                // this level.
                var childFolders = await LoadChildren(oids, cancellationToken, ctx, numLevels - 1, checkUserGroups, excludeCustomProperties: true, includes).ConfigureAwait(false);
                // Each chunk's descendants are appended to this level's folders.
                folders = folders.Concat(childFolders).ToList();
            }

            return folders;
        }

        /// <summary>
        /// Same tree load as GetFolderWithChildFoldersAsync, with each folder wrapped as a
        /// LibraryFolder.
        /// </summary>
        public async Task<IList<LibraryFolder>> GetLibraryFolderWithChildFoldersAsync(IList<Guid> oids, int depth, bool excludeCustomProperties, CancellationToken cancellationToken)
        {            
            return LibraryFolder.Create(await GetFolderWithChildFoldersAsync(oids, depth, excludeCustomProperties, cancellationToken));
        }

        /// <summary>
        /// Loads the folders named by oids plus depth levels of children, limited to the caller's
        /// claim groups at every level.
        /// </summary>
        public async Task<IList<Folder>> GetFolderWithChildFoldersAsync(IList<Guid> oids, int depth, bool excludeCustomProperties, CancellationToken cancellationToken)
        {
            Expression<Func<Folder, object>>[] includes = { x => x.UserGroupFolder };

            return await GetFolderTrees(oids, includes, depth, checkUserGroups: true, excludeCustomProperties: excludeCustomProperties, ct: cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the external API's flat folder list for the caller's groups and keeps folders of a
        /// requested type whose parent is that type's root folder, that is the first level below
        /// each root.
        /// </summary>
        public async Task<IList<LibraryFolder>> GetRootLibraryFolderChildrenAsync(IReadOnlyCollection<FolderType> folderTypes, bool excludeCustomProperties, CancellationToken ct)
        {
            // Requested domain folder types are mapped to the API's enum once, so each folder is
            // checked with a set lookup.
            var folderTypeSet = new HashSet<FolderTypeDtoEnum>(folderTypes.Select(i => FolderTypeDtoMap.Reverse(i)));

            var folderList = (await externalFolderApi.GetFoldersFlatAsync(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims().ToList()))
                .Where(i => folderTypeSet.Contains(i.FolderType) && i.ParentOid == FolderTypeDtoMap.Get(i.FolderType).RootFolderOid).ToList();

            return LibraryFolder.Create(folderList);
        }

        /// <summary>
        /// Database counterpart of GetRootLibraryFolderChildrenAsync: folders of the requested
        /// types that sit directly below a root folder, limited to the caller's claim groups.
        /// </summary>
        public async Task<IList<Folder>> GetRootFolderChildrenAsync(IReadOnlyCollection<FolderType> folderTypes, bool excludeCustomProperties, CancellationToken ct)
        {
            Expression<Func<Folder, object>>[] includes = { x => x.UserGroupFolder };

            var filterSet = new FolderFilterSet();
            
            filterSet.AddFolderTypes(folderTypes);
            // Makes GetPredicateExpression keep only folders that have a parent whose own parent
            // is null.
            filterSet.IncludeOnlyTopLevelFolders = true;
            filterSet.AddUserGroups(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
            filterSet.ExcludeCustomProperties = excludeCustomProperties;
            filterSet.ExcludePrivateCustomProperties = excludeCustomProperties;

            IList<Folder> folders;
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                folders = await Repository.GetByFilterAsync<Folder>(ct, ctx, GetPredicateExpression(filterSet, ct), includes).ConfigureAwait(false);                
            }

            return folders;
        }

        /// <summary>
        /// Gets the folders visible to the caller's groups from the external API, keeps those whose
        /// type maps to an allowed domain type, and returns only the ones that are root folders
        /// after wrapping.
        /// </summary>
        public async Task<IList<LibraryFolder>> GetAllLibraryFoldersAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct)
        {
            var userGroups = selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims().ToList();
            var folderList = await externalFolderApi.GetFoldersAsync(userGroups).ConfigureAwait(false);
            // Comparison is on the domain enum, so each API folder type is mapped through
            // FolderTypeDtoMap.Get before the lookup.
            var allowed = new HashSet<FolderType.FolderTypeEnum>(folderTypes.Select(ft => ft.Enum));

            return LibraryFolder.Create(
                    folderList.Where(f => allowed.Contains(FolderTypeDtoMap.Get(f.FolderType).Enum)))
                   .Where(f => f.IsRootFolder)
                   .ToList();
        }
        
        /// <summary>
        /// The type filter is applied by the external API itself; types are mapped to the API's
        /// enum first.
        /// </summary>
        public async Task<IList<LibraryFolder>> GetAllLibraryFoldersFlatAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct)
        {
            var userGroups = selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims();
            var folderTypesDtoEnum = folderTypes.Select(ft => FolderTypeDtoMap.Reverse(ft)).ToArray();

            var flatFoldersList = await externalFolderApi.GetFoldersFlatByTypeAsync(userGroups.ToList(), folderTypesDtoEnum).ConfigureAwait(false);

            return LibraryFolder.Create(flatFoldersList);
        }
        
        /// <summary>
        /// Fetches one folder from the external API within the caller's groups and wraps it.
        /// </summary>
        public async Task<LibraryFolder?> GetSingleLibraryFolderAsync(Guid oid, CancellationToken ct)
        {
            var userGroups = selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims().ToList();
            var folder = await externalFolderApi.GetFolderAsync(oid, userGroups).ConfigureAwait(false);

            return LibraryFolder.Create(folder);
        }

        /// <summary>
        /// Filters the external API's flat list to folders whose parent is one of parentFolderOids;
        /// folders without a parent oid are never returned.
        /// </summary>
        public async Task<IList<LibraryFolder>> GetByParentLibraryFolderOidAsync(ICollection<Guid> parentFolderOids, bool excludeCustomProperties, CancellationToken ct)
        {
            var parentFolderOidSet = new HashSet<Guid>(parentFolderOids);
            
            var folderList = (await externalFolderApi.GetFoldersFlatAsync(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims().ToList())).Where(i => i.ParentOid.HasValue && parentFolderOidSet.Contains(i.ParentOid.Value)).ToList();
            
            return LibraryFolder.Create(folderList);
        }

        /// <summary>
        /// Database read of the direct children of the given parents, limited to the caller's claim
        /// groups.
        /// </summary>
        public async Task<IList<Folder>> GetByParentFolderOidAsync(ICollection<Guid> parentFolderOids, bool excludeCustomProperties, CancellationToken ct)
        {
            // An empty parent list returns an empty list without opening a context.
            if (parentFolderOids.Count == 0)
            {
                return new List<Folder>();
            }

            var filterSet = new FolderFilterSet();
            filterSet.AddUserGroups(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
            // FolderPk values are matched against ParentFolderOid, so these oids select children,
            // not the folders themselves.
            filterSet.AddFolderPks(parentFolderOids);
            filterSet.ExcludeCustomProperties = excludeCustomProperties;
            filterSet.ExcludePrivateCustomProperties = excludeCustomProperties;

            var folders = new List<Folder>();

            Expression<Func<Folder, object>>[] includes = { x => x.UserGroupFolder };

            using (var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                folders.AddRange(await Repository.GetByFilterAsync<Folder>(ct, ctx, GetPredicateExpression(filterSet, ct), includes).ConfigureAwait(false));                
            }
            
            return folders;
        }

        /// <summary>
        /// Generic filter read: predicates and includes come from the filter set, results are
        /// capped at MaxResults, and unless excluded the list is replaced by the one the custom
        /// property service returns.
        /// </summary>
        public override async Task<IList<Folder>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
        {
            IList<Folder> folders;
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                folders = await Repository.GetByFilterAsync<Folder>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
                if (!filterSet.ExcludeCustomProperties)
                {
                    folders = await customPropertyService.LoadCustomPropertiesAsync(folders.ToList(), excludePrivateCustomProperties: filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);
                }
            }
            
            return folders;
        }

        /// <summary>
        /// Main filtered read. A non-null but empty UserGroups set returns nothing without a query,
        /// while a null set applies no group filter and skips the trim at the end. With a
        /// SelectedOid the selected folder and its subtree are loaded; otherwise the plain filter
        /// runs.
        /// </summary>
        public async Task<IList<Folder>> GetByFilterAsync(FolderFilterSet filterSet, CancellationToken cancellationToken)
        {
            if (filterSet.UserGroups != null && filterSet.UserGroups.Count == 0)
            {
                return new List<Folder>();
            }

            IList<Folder> folders;
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                // SelectedOid mode cannot be combined with explicit primary keys, parent oids, or
                // with a non-zero depth together with IncludeOnlyTopLevelFolders; any such mix
                // throws before querying.
                if (filterSet.SelectedOid != Guid.Empty)
                {
                    if ((filterSet.PrimaryKeys != null && filterSet.PrimaryKeys.Count > 0) || (filterSet.FolderPk != null && filterSet.FolderPk.Count > 0))
                    {
                        throw new ArgumentException("Invalid combination of properties for the NavigationFilterSet, ");
                    }
                    if (filterSet.Depth != 0 && filterSet.IncludeOnlyTopLevelFolders)
                    {
                        throw new ArgumentException("Invalid combination of properties for the NavigationFilterSet, ");
                    }

                    // Depth -1 means the whole subtree, returned flat by GetAllFoldersAsync.
                    if (filterSet.Depth == -1)
                    {
                        folders = await GetAllFoldersAsync(filterSet, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        // Outside the user's groups the selected folder is not returned, as with a depth of -1.
                        var selectedFolderFilterSet = new FolderFilterSet(filterSet.SelectedOid);
                        selectedFolderFilterSet.AddUserGroups(filterSet.UserGroups);
                        // Empty includes: only the selected folder itself is loaded here, and
                        // children come from the recursive walk.
                        var folder = (await Repository.GetByFilterAsync<Folder>(cancellationToken, ctx, GetPredicateExpression(selectedFolderFilterSet, cancellationToken), new Expression<Func<Folder, object>>[0]).ConfigureAwait(false)).FirstOrDefault();
                        // A selected folder that was not found is logged as an error by the walk
                        // (unless Depth is 0) and the result is an empty list.
                        await GetFoldersRecursiveAsync(ctx, folder, filterSet.Depth, filterSet.UserGroups, cancellationToken).ConfigureAwait(false);
                        folders = folder == null ? new List<Folder>() : new List<Folder> { folder };
                    }
                    
                }
                else
                {
                    folders = await Repository.GetByFilterAsync<Folder>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
                }

                // Custom properties are loaded for whichever list the branch produced, honouring
                // the private-property flag.
                if (!filterSet.ExcludeCustomProperties)
                {
                    await customPropertyService.LoadCustomPropertiesAsync(folders.ToList(), excludePrivateCustomProperties: filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);
                }
            }
            
            // With groups given, each returned folder's child collections lose the children that
            // no given group can reach, and the visited list is cleared so the next call starts
            // fresh.
            if (filterSet.UserGroups != null)
            {
                foreach (Folder folder in folders)
                {
                    RemoveInaccessibleChildFolders(folder, filterSet.UserGroups.ToList());
                }
                InfiniteRecursionPreventionList.Clear();
            }
            
            return folders;
        }
        
        /// <summary>
        /// Loads one folder with the full include set and all custom properties, private ones
        /// included, without a group filter.
        /// </summary>
        public override async Task<Folder> GetSingleAsync(Guid id, CancellationToken cancellationToken)
        {
            Folder folder;
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                folder = await Repository.GetSingleAsync(cancellationToken, ctx, id, GetIncludesFull()).ConfigureAwait(false);

                return await customPropertyService.LoadCustomPropertyAsync(folder, excludePrivateCustomProperties: false, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Loads one folder without includes or custom properties and returns its slim form.
        /// </summary>
        public async Task<FolderSlim> GetSingleSlimAsync(Guid oid, CancellationToken cancellationToken)
        {
            AbstractFolder folder;
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                folder = await Repository.GetSingleAsync(cancellationToken, ctx, oid).ConfigureAwait(false);

                return FolderSlim.Create(folder);
            }
        }

        /// <summary>
        /// Loads every folder with the full include set and all custom properties, without any
        /// group filter.
        /// </summary>
        public override async Task<IList<Folder>> GetAllAsync(CancellationToken cancellationToken)
        {
            IList<Folder> folders;
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                folders = await Repository.GetAllAsync(cancellationToken, ctx, GetIncludesFull()).ConfigureAwait(false);

                return await customPropertyService.LoadCustomPropertiesAsync(folders.ToList(), excludePrivateCustomProperties: false, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Trims a folder's child tree in place: each child is trimmed first (depth-first), then
        /// removed if none of its group links is in userGroupOids. The loop runs backwards so
        /// RemoveAt never shifts a child not yet visited. Example with children [A, B, C] and
        /// groups {g1}, where A and C link g1 and B does not: C is kept, B removed, A kept, leaving
        /// [A, C]. A folder already visited returns at once. Any exception is logged and swallowed,
        /// leaving the trim partly done.
        /// </summary>
        protected void RemoveInaccessibleChildFolders(AbstractFolder folder, IList<Guid> userGroupOids)
        {
            try
            {
                // Null folders and folders without children are leaf cases and end the recursion.
                if (folder?.AbstractChildFolders == null || folder.AbstractChildFolders.Count == 0)
                {
                    return;
                }

                if (InfiniteRecursionPreventionList.Contains(folder.Oid))
                {
                    return;
                }
                InfiniteRecursionPreventionList.Add(folder.Oid);


                for (var i = folder.AbstractChildFolders.Count - 1; i >= 0; i--)
                {
                    RemoveInaccessibleChildFolders(folder.AbstractChildFolders[i], userGroupOids);

                    // Needs each child's UserGroupFolder loaded, as the navigation includes do; a
                    // null collection makes LINQ throw, which the catch below logs.
                    if (folder.AbstractChildFolders[i].UserGroupFolder.FirstOrDefault(ugf => userGroupOids.Any(ugo => ugo == ugf.ColibriUserGroupOid)) == null)
                    {                        
                        folder.AbstractChildFolders.RemoveAt(i);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Blocking wrapper: runs the async read on the thread pool and waits on Result, so
        /// failures surface wrapped in an AggregateException.
        /// </summary>
        public IList<Folder> GetByFilter(FolderFilterSet filterSet, CancellationToken cancellationToken)
        {
            var task = Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken);

            return task.Result;
        }

        /// <summary>
        /// All folders of the given types within the caller's claim groups, through the full
        /// FolderFilterSet read including the child trim.
        /// </summary>
        public async Task<IList<Folder>> GetAllFoldersByTypeAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken cancellationToken)
        {
            var filterSet = new FolderFilterSet();
            filterSet.AddUserGroups(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
            filterSet.AddFolderTypes(folderTypes);

            return await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Single-type form of the overload above.
        /// </summary>
        public async Task<IList<Folder>> GetAllFoldersByTypeAsync(FolderType folderType, CancellationToken cancellationToken)
        {
            return await GetAllFoldersByTypeAsync(new[] { folderType }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Top-level folders of one type from the external API, wrapped as preview folders.
        /// </summary>
        public async Task<IList<IPreviewFolder>> GetOnlyTopLevelFoldersAsync(ISet<Guid> userGroups, FolderType folderType, CancellationToken ct)
        {
            var folders = await GetOnlyTopLevelFoldersDtoAsync(userGroups, folderType);
            return folders.Select(i => (IPreviewFolder)new LibraryPreviewFolder(i)).ToList();
        }
        
        /// <summary>
        /// The domain type is mapped to the API's enum before the call.
        /// </summary>
        public async Task<List<FolderNodeDto>> GetOnlyTopLevelFoldersDtoAsync(ISet<Guid> userGroups, FolderType folderType)
        {
            return await externalFolderApi.GetOnlyTopLevelFoldersAsync(userGroups.ToList(), FolderTypeDtoMap.Reverse(folderType));
        }

        /// <summary>
        /// Direct children of one parent from the external API, wrapped as preview folders.
        /// </summary>
        public async Task<IList<IPreviewFolder>> GetChildFoldersAsync(ISet<Guid> userGroups, Guid parentFolderOid, CancellationToken ct)
        {
            var result = await GetChildFoldersDtoAsync(userGroups, parentFolderOid);
            return result.Select(i => (IPreviewFolder)new LibraryPreviewFolder(i)).ToList();
        }

        /// <summary>
        /// Returns the raw DTOs; the wrapping overload above builds on this.
        /// </summary>
        public async Task<List<FolderNodeDto>> GetChildFoldersDtoAsync(ISet<Guid> userGroups, Guid parentFolderOid)
        {
            return await externalFolderApi.GetChildFoldersDtoAsync(userGroups.ToList(), parentFolderOid);
        }


        /// <summary>
        /// Walks down from givenFolder for depth levels: each step queries that folder by primary
        /// key within the given groups and then recurses into its RealChildFolders with depth minus
        /// one. Depth 0 stops; a negative depth never reaches 0, so the walk then ends only where a
        /// folder has no children. The query result itself is not kept.
        /// </summary>
        private async Task GetFoldersRecursiveAsync(IColibriDbContext ctx, AbstractFolder givenFolder, int depth, HashSet<Guid> givenUserGroups, CancellationToken cancellationToken)
        {
            if (depth == 0)
            {
                return;
            }

            // A missing start folder is logged and ends the walk rather than throwing.
            if (givenFolder == null)
            {
                logger.Error("No folder given!");
                return;
            }
            

            var filterSet = new FolderFilterSet();
            filterSet.AddPrimaryKeys(givenFolder.Oid);
            filterSet.AddUserGroups(givenUserGroups);

            await Repository.GetByFilterAsync<Folder>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
            
            foreach (var childFolder in givenFolder.RealChildFolders)
            {
                await GetFoldersRecursiveAsync(ctx, childFolder, depth - 1, givenUserGroups, cancellationToken).ConfigureAwait(false);
            }
        }
        

        /// <summary>
        /// Returns the selected folder and all its descendants as a flat list. It first loads the
        /// selected folder within the groups; then it loads every folder of the same type with
        /// navigation includes and flattens the selected one's AbstractChildFolders tree. Both
        /// loads go through GetByFilterAsync, so each result is already group-trimmed.
        /// </summary>
        private async Task<IList<Folder>> GetAllFoldersAsync(FolderFilterSet filterSet, CancellationToken cancellationToken)
        {
            var givenFolderFilterSet = new FolderFilterSet();
           
            givenFolderFilterSet.AddPrimaryKeys(filterSet.SelectedOid);
            givenFolderFilterSet.ForNavigation = true;
            givenFolderFilterSet.AddUserGroups(filterSet.UserGroups);

            var givenFolders = await GetByFilterAsync(givenFolderFilterSet, cancellationToken).ConfigureAwait(false);
            var parentFolder = givenFolders.FirstOrDefault();


            // A selected folder that is missing or outside the groups yields an empty list.
            if (parentFolder == null)
            {
                return new List<Folder>();
            }

            var globalFolderFilterSet = new FolderFilterSet();
            globalFolderFilterSet.ForNavigation = true;
            globalFolderFilterSet.AddFolderTypes(parentFolder.FolderType);
            globalFolderFilterSet.AddUserGroups(filterSet.UserGroups);
            
            IEnumerable<AbstractFolder> globalFolders = await GetByFilterAsync(globalFolderFilterSet, cancellationToken).ConfigureAwait(false);
            IEnumerable<AbstractFolder> filteredFolders;
            // Only Depth -1 is handled; any other value throws.
            if (filterSet.Depth == -1)
            {
                filteredFolders = globalFolders.Where(f => f.Oid == parentFolder.Oid).Traverse(p => p.AbstractChildFolders);
            }
            else
            {
                throw new InvalidOperationException("Depth should be -1 in this case!");
            }

            var retVal = new List<Folder>();
            foreach (var child in filteredFolders)
            {
                // Only Folder instances from the flattened tree are returned; other AbstractFolder
                // kinds are skipped.
                if (child is Folder folder)
                {
                    retVal.Add(folder);
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Builds a slash path per folder oid by walking ParentFolderOid through all folders of the
        /// involved types. Example: Leaf whose parent is Child, whose parent is Root with no
        /// parent, collects [Leaf, Child, Root], reverses it and yields "/Root/Child/Leaf". The
        /// walk stops at a folder without a parent or whose parent was not loaded. Null entries are
        /// skipped and a repeated oid keeps its first path.
        /// </summary>
        internal async Task<Dictionary<Guid, string>> GetFolderPaths(IList<IPreviewFolder> folders, CancellationToken cancellationToken)
        {
            var filterSet = new FolderFilterSet();
            filterSet.AddFolderTypes(folders.Where(f => f != null).Select(f => f.FolderType));
            
            // When QcJob is among the types, QcJobFolder folders are loaded too, so the parent
            // walk can pass through folders of that type.
            if (filterSet.FolderTypes.Contains(FolderType.QcJob))
            {
                filterSet.AddFolderTypes(FolderType.QcJobFolder);
            }

            var allFolders = await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
            
            var result = new Dictionary<Guid, string>();

            foreach (var folder in folders)
            {
                if (folder != null && !result.ContainsKey(folder.Oid))
                {
                    var paths = new List<string>();
                    IPreviewFolder parent = folder;

                    while (parent != null)
                    {
                        paths.Add(parent.Name);
                        parent = parent.ParentFolderOid.HasValue ? allFolders.FirstOrDefault(f => f.Oid == parent.ParentFolderOid.Value) : null;
                    }

                    paths.Reverse();

                    var stringBuilder = new StringBuilder();
                    foreach (var path in paths)
                    {
                        stringBuilder.Append("/").Append(path);
                    }

                    result.Add(folder.Oid, stringBuilder.ToString());
                }

            }

            return result;
        }


        /// <summary>
        /// For a generic filter set only the primary key and name predicates from the shared
        /// extension apply.
        /// </summary>
        protected override IList<Expression<Func<Folder, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return this.GetPrimaryKeyAndNameExpressions<Folder>(filterSet, false);

        }
        
        /// <summary>
        /// Builds the parent-oid predicate: each oid in FolderPk is ORed as a ParentFolderOid
        /// match, and entities that are not T compare null and never match. From 2100 oids up the
        /// set is divided into ceil(count / 2100) lists with one predicate each; for example 5000
        /// oids give 3 lists. The base class combines the resulting predicates.
        /// </summary>
        protected override IList<Expression<Func<Folder, bool>>> GetPredicateExpressionFolderPk<T>(FolderPkFilterSet filterSet, bool filterSetQuickSearch, CancellationToken cancellationToken)
        {
            var givenFolderPkLists = new List<HashSet<Guid>> { filterSet?.FolderPk };

            if (filterSet?.FolderPk?.Count >= 2100)
            {
                var numberOfFolderPkLists = (int)Math.Ceiling(filterSet.FolderPk.Count / (double)2100);
                givenFolderPkLists = givenFolderPkLists[0].Divide(numberOfFolderPkLists).ToList();
            }

            var predicates = new List<Expression<Func<Folder, bool>>>();
            foreach (var folderPkList in givenFolderPkLists)
            {
                Expression<Func<Folder, bool>> predicateFolderPk = GetCollectionExpression(folderPkList, (current, folderPkQuery) => (current).Or(
                    entity => (entity is T ? ((T)entity).ParentFolderOid : default(Guid?)) == folderPkQuery), false);

                predicates.Add(predicateFolderPk);
            }
            
            return base.GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, predicates, cancellationToken);
        }

        /// <summary>
        /// Combines the parent-oid predicates with an OR over folder types, an OR over user groups
        /// (any group link matching) and the parent test, all ANDed into the result list.
        /// </summary>
        protected IList<Expression<Func<Folder, bool>>> GetPredicateExpression(FolderFilterSet filterSet, CancellationToken cancellationToken)
        {
            var result = GetPredicateExpressionFolderPk<Folder>(filterSet, filterSetQuickSearch: false, cancellationToken: cancellationToken);
            var expressionFolderType = GetCollectionExpression(filterSet.FolderTypes, (current, folderTypeQuery) => (current)
                .Or(entity => entity.FolderType == folderTypeQuery), false);

            var expressionUserGroups = GetCollectionExpression(filterSet.UserGroups, (current, userGroupOid) => (current)
                .Or(folder => folder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid))
                , false);


            // The parent test starts from false when only top-level folders are wanted, so the OR
            // below is the whole condition; otherwise it starts from true and the OR leaves it
            // always true, so no folder is excluded.
            Expression<Func<Folder, bool>> expressionParent = filterSet.IncludeOnlyTopLevelFolders ? PredicateBuilder.New<Folder>(false) : PredicateBuilder.New<Folder>(true);
            expressionParent = expressionParent.Or(current => current.ParentFolder.ParentFolderOid == null && current.ParentFolderOid != null);

            AttachToExpressionsAnd(ref result, expressionFolderType, expressionUserGroups, expressionParent);
            
            return result;
        }

        /// <summary>
        /// Full include set for single and all-folder reads; it also loads the children's group
        /// links.
        /// </summary>
        protected override Expression<Func<Folder, object>>[] GetIncludesFull()
        {
            return new Expression<Func<Folder, object>>[]
                       {
                            s => s.FolderSamples,
                            s => s.AbstractChildFolders,
                            s => s.UserGroupFolder,
                            s => s.ParentFolder,
                            s => s.FolderReportSettings,
                           s => s.FolderCanData,
                            s => s.AbstractChildFolders.Select(cf => cf.UserGroupFolder)
                       };
        }

        /// <summary>
        /// Navigation includes: children and their group links are loaded so
        /// RemoveInaccessibleChildFolders can check each child's groups.
        /// </summary>
        protected override Expression<Func<Folder, object>>[] GetIncludesForNavigation()
        {
            return new Expression<Func<Folder, object>>[]
            {
                s => s.AbstractChildFolders,
                s => s.UserGroupFolder,
                s => s.ParentFolder,
                s => s.AbstractChildFolders.Select(cf => cf.UserGroupFolder)
            };
        }
        /// <summary>
        /// Navigation includes without any child folders, used when the filter set asks to exclude
        /// them.
        /// </summary>
        private Expression<Func<Folder, object>>[] GetIncludesForNavigationWithoutChildFolders()
        {
            return new Expression<Func<Folder, object>>[]
            {
                s => s.UserGroupFolder,
                s => s.ParentFolder,
            };
        }

        /// <summary>
        /// Saves one folder: parent fixes come before the save so they are persisted, and the
        /// folder cache for its type class is refreshed only after the save. Returns the base
        /// save's result.
        /// </summary>
        public override async Task<int> SaveAsync(Folder entity, CancellationToken cancellationToken)
        {
            PrepareForSaving(new List<Folder> { entity });
            CheckParentFolder(entity);
            var ret = await base.SaveAsync(entity, cancellationToken).ConfigureAwait(false);
            await statusRepository.UpdateFolderCacheAsync(new[] { entity.FolderTypeClass }, cancellationToken).ConfigureAwait(false);
            return ret;
        }

        /// <summary>
        /// Batch form of the single save, in the same order; the cache refresh gets the type class
        /// of every saved folder.
        /// </summary>
        public override async Task<int> SaveAsync(IList<Folder> entities, CancellationToken cancellationToken)
        {
            PrepareForSaving(entities);
            CheckParentFolder(entities);
            var ret = await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);
            await statusRepository.UpdateFolderCacheAsync(entities.Select(i => i.FolderTypeClass).ToList(), cancellationToken).ConfigureAwait(false);
            return ret;
        }

        private static void CheckParentFolder(Folder folder)
        {
            CheckParentFolder(new[] { folder });
        }

        /// <summary>
        /// For each folder of a known, real folder type that has no parent oid and is not itself
        /// the type's root, sets the parent oid to that root. Example: a new folder of such a type
        /// saved without a parent ends up directly below the type's root folder.
        /// </summary>
        private static void CheckParentFolder(IList<Folder> folders)
        {
            Check.ArgumentNullCheck(folders, "folders", "CheckParentFolder");

            foreach (var folder in folders)
            {
                var folderTypeData = FolderType.GetFolderType(folder.FolderType);
                if (folderTypeData != FolderType.Unknown && folderTypeData.IsRealFolder)
                {
                    if (!folder.ParentFolderOid.HasValue && folder.Oid != folderTypeData.RootFolderOid)
                    {
                        folder.ParentFolderOid = folderTypeData.RootFolderOid;
                    }
                }
            }
        }


        /// <summary>
        /// Clears the ParentFolder reference of top-level folders; ParentFolderOid is left as it
        /// is. An exception is logged and swallowed, so folders after the failing one are not
        /// processed.
        /// </summary>
        private void PrepareForSaving(IList<Folder> entities)
        {
            try
            {
                foreach (var folderParentFolder in entities)
                {
                     if (folderParentFolder.IsTopLevelFolder())
                     {
                        folderParentFolder.ParentFolder = null;
                     }
                }
            }
            catch (Exception ex)
            {
                logger.Error("PrepareForSaving: ", ex);
            }
        }

        /// <summary>
        /// Counts folders matching the same predicates as the filtered read; no includes or group
        /// trimming apply.
        /// </summary>
        public async Task<int> CountAsync(FolderFilterSet filterSet, CancellationToken cancellationToken)
        {            
            return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Blocking wrapper around CountAsync that waits on Result.
        /// </summary>
        public int Count(FolderFilterSet filterSet, CancellationToken cancellationToken)
        {
            var task = Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken);

            return task.Result;
        }

        /// <summary>
        /// Uses the navigation includes without child folders when the filter set asks for that;
        /// otherwise the base class chooses the includes.
        /// </summary>
        protected override Expression<Func<Folder, object>>[] GetIncludes(FilterSet filterSet)
        {
            if (!filterSet.ForNavigationAndExcludeChildFolders)
            {
                return base.GetIncludes(filterSet);
            }
            return GetIncludesForNavigationWithoutChildFolders();
        }

        
    }
}

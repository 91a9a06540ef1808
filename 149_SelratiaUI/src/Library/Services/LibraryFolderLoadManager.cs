/*
 * Resolves library folders and folder types for the UI, using an accessible-folder tree cache and
 * a folder-path cache. Lookups first read the cached tree. When a folder is missing, they ask the
 * cache to refresh and then search again. Most cache calls take their token from one lazily
 * created cancellation source held by the manager. Folder types are gathered per module in a fixed
 * order. A type is kept only when the current user holds its read-content permission and the
 * optional filter allows it. Saved open-folder settings are turned into tree folders by collecting
 * every nested child oid.
 */
#pragma warning disable S2291
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.Ui.Library.Services;

public class LibraryFolderLoadManager : ILibraryFolderLoadManager
{
    private readonly IColibriLogger               logger;
    private readonly IFolderPathCache             folderPathCache;
    private readonly IAccessibleFoldersCache      accessibleFoldersCache;
    private readonly IObjectFactory               objectFactory;

    /// <summary>
    /// Created on first use by LoadFolderCancellationToken and then kept for the lifetime of the
    /// manager.
    /// </summary>
    private CancellationTokenSource loadFolderCancellationTokenSource;

    public LibraryFolderLoadManager(IColibriLogger logger ,
                                    IFolderPathCache folderPathCache ,
                                    IAccessibleFoldersCache accessibleFoldersCache ,
                                    IObjectFactory objectFactory)
    {
        this.logger                = logger;
        this.folderPathCache       = folderPathCache;
        this.accessibleFoldersCache  = accessibleFoldersCache;
        this.objectFactory         = objectFactory;
    }

    /// <summary>
    /// The source is created lazily, so the first call gets a valid token without any constructor
    /// setup. Every later call returns a token from the same source.
    /// </summary>
    private CancellationToken LoadFolderCancellationToken
    {
        get
        {
            this.loadFolderCancellationTokenSource ??= new CancellationTokenSource();
            return this.loadFolderCancellationTokenSource.Token;
        }
    }

    /// <summary>
    /// Thin wrapper that awaits GetFolderPathAsync.
    /// </summary>
    public async Task<string> GetFolderPath(LibraryFolder folder) { return await this.GetFolderPathAsync(folder).ConfigureAwait(false); }

    public async Task<string> GetFolderPathAsync(LibraryFolder folder) {

        // A null folder is logged as a warning and yields an empty string instead of throwing.
        if (folder == null) {
            this.logger.Warn("Folder was null");
            return string.Empty;
        }

        var path = await this.folderPathCache.GetFolderPathAsync(folder , LoadFolderCancellationToken).ConfigureAwait(false);

        // The folder type's display name is joined directly to the cached path, with no separator
        // added here. For example, display name "X" and path "/a" give "X/a".
        return folder.FolderTypeClass.DisplayName + path;
    }

    public async Task<LibraryFolder> FindFolderInTreeAsync(Guid folderOid , CancellationToken ct = default)
    {

        // 1) try the cached tree
        var tree = await this.accessibleFoldersCache.GetFolderTreeAsync(this.LoadFolderCancellationToken)
                            .ConfigureAwait(false);

        // Searches the whole tree, including nested RealChildFolders, for the first folder whose
        // oid matches.
        var folder = tree.Traverse(f => f.RealChildFolders).FirstOrDefault(i => i.Oid == folderOid);
        
        if (folder != null) {
            return folder;
        }

        // On a cache miss, the tree is refreshed and searched once more.
        await this.RefreshFoldersAsync(this.LoadFolderCancellationToken).ConfigureAwait(false);
        tree = await this.accessibleFoldersCache.GetFolderTreeAsync(this.LoadFolderCancellationToken).ConfigureAwait(false);
        folder = tree.Traverse(f => f.RealChildFolders).FirstOrDefault(i => i.Oid == folderOid);

        // This covers both a folder that is still not found and a root folder. The tree is
        // refreshed again and the folder is returned as is, so callers may receive null.
        if (folder?.ParentFolderOid == null) {
            await this.RefreshFoldersAsync(this.LoadFolderCancellationToken).ConfigureAwait(false);
            return folder;
        }

        // Looks up the parent recursively, then re-reads the child from the parent's
        // RealChildFolders so that the returned instance is the one attached to the tree. If the
        // parent does not list it, the found folder is returned after a refresh.
        var parentFolder = await this.FindFolderInTreeAsync(folder.ParentFolderOid.Value);
        var childFolder = parentFolder.RealChildFolders.FirstOrDefault(i => i.Oid == folderOid);
        if (childFolder == null) { 
            // The caller's token is used only for this refresh. The other cache calls in this
            // method use the shared token.
            await this.RefreshFoldersAsync(ct).ConfigureAwait(false);
            return folder;
        }

        return childFolder;
    }

    /// <summary>
    /// Delegates straight to the accessible-folders cache.
    /// </summary>
    public Task RefreshFoldersAsync(CancellationToken ct) => this.accessibleFoldersCache.RefreshFoldersAsync(ct);

    /// <summary>
    /// Gets a list of all RootFolders for the given folder types from the library state service.
    /// </summary>
    /// <param name="folderTypes">The folder types.</param>
    /// <returns>A list of LibraryFolders.</returns>
    public async Task<IList<LibraryFolder>> GetRootFoldersByTypeAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct)
    {
        // For each requested type, the first tree entry whose FolderTypeClass equals it is taken.
        // Types without a match are skipped, so the result follows the order of folderTypes and
        // may be shorter.
        var libraryFolders = await  this.accessibleFoldersCache.GetFolderTreeAsync(ct);

        var rootFolders = new List<LibraryFolder>();

        foreach (var folderType in folderTypes)
        {
            var rootF = libraryFolders.FirstOrDefault(r => folderType == r.FolderTypeClass);
            if (rootF != null)
            {
                rootFolders.Add(rootF);
            }
        }

        return rootFolders;
    }

    /// <summary>
    /// Appends types module by module in a fixed order: ColorSpec, ColorMatch, ColorQuality,
    /// ColorTint, ColorViz, General. AllModules enters every branch, while a single module enters
    /// only its own. The list is not deduplicated, so a type listed by several modules is added
    /// once per module.
    /// </summary>
    public List<FolderType> GetFolderTypes(IReadOnlyCollection<FolderType> folderTypeFilter, ColibriModule colibriModule)
    {
        var folderTypes = new List<FolderType>();

        if (colibriModule == ColibriModule.ColorSpec || colibriModule == ColibriModule.AllModules)
        {
            this.AddIfAllowed(folderTypeFilter, FolderModuleType.ColorSpec.OrderedFolderTypes, folderTypes);
        }

        if (colibriModule == ColibriModule.ColorMatch || colibriModule == ColibriModule.AllModules)
        {
            this.AddIfAllowed(folderTypeFilter, FolderModuleType.ColorMatch.OrderedFolderTypes, folderTypes);
        }

        if (colibriModule == ColibriModule.ColorQuality || colibriModule == ColibriModule.AllModules)
        {
            this.AddIfAllowed(folderTypeFilter, FolderModuleType.ColorQuality.OrderedFolderTypes, folderTypes);
        }

        if (colibriModule == ColibriModule.ColorTint || colibriModule == ColibriModule.AllModules)
        {
            this.AddIfAllowed(folderTypeFilter, FolderModuleType.ColorTint.OrderedFolderTypes, folderTypes);
        }

        if (colibriModule == ColibriModule.ColorViz || colibriModule == ColibriModule.AllModules)
        {
            this.AddIfAllowed(folderTypeFilter, FolderModuleType.ColorViz.OrderedFolderTypes, folderTypes);
        }

        if (colibriModule == ColibriModule.General || colibriModule == ColibriModule.AllModules)
        {
            this.AddIfAllowed(folderTypeFilter, FolderModuleType.General.OrderedFolderTypes, folderTypes);
        }

        return folderTypes;
    }

    private void AddIfAllowed(IReadOnlyCollection<FolderType> folderTypeFilter, IEnumerable<FolderType> folderTypesToBeAdded, List<FolderType> folderTypes)
    {
        foreach (var folderType in folderTypesToBeAdded) { this.AddIfAllowed(folderTypeFilter, folderType, folderTypes); }
    }

    private void AddIfAllowed(IReadOnlyCollection<FolderType> folderTypeFilter, FolderType folderTypeToBeAdded, List<FolderType> folderTypes)
    {
        // The permission check comes first, so a type the user cannot read is dropped even when
        // the filter lists it. A null filter lets every permitted type through. User state is
        // requested from the object factory for each type checked.
        if (this.objectFactory.Create<IUserState>().Principal.HasColibriPermission(folderTypeToBeAdded.ReadContentPermission)) {
            if (folderTypeFilter == null || folderTypeFilter.Contains(folderTypeToBeAdded)) { folderTypes.Add(folderTypeToBeAdded); }
        }
    }

    /// <summary>
    /// Loads saved root folder oids from settings and tries to find them in the user accessible folders
    /// via the library folder load service.
    /// </summary>
    /// <returns>List of library folders or an empty list.</returns>
    public async Task<IList<LibraryFolder>> LoadFoldersFromSettingsAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct)
    {
        // Any exception is logged and turned into an empty list.
        try
        {
            var rootFolders = this.objectFactory.Create<IUserState>().LibraryStateSettings.RootFolders;

            if (rootFolders == null)
            {
                return new List<LibraryFolder>();
            }

            // Settings keys are converted with FolderType.GetFolderType and kept only if they are
            // in folderTypes. The open-folder entries under matching keys are then flattened into
            // one list.
            var openFolders = rootFolders.Where(pair => folderTypes.Contains(FolderType.GetFolderType(pair.Key)))
                .SelectMany(rf => rf.Value).ToList();
          
            // Collects the child oids of each open folder, not the open folder's own key. The set
            // removes duplicates. For example, a child A that has a child B gives {A, B}.
            var parentFolderOids = new HashSet<Guid>(openFolders.SelectMany(i=>GetOidList(i.Value)));
            
            // When no oids were collected, the tree is not fetched at all. Otherwise, the entries
            // of the cached tree whose oid is in the set are returned.
            return parentFolderOids.Count <= 0 ? new List<LibraryFolder>() : (await this.accessibleFoldersCache.GetFolderTreeAsync(ct).ConfigureAwait(false))
                .Where(lf => parentFolderOids.Contains(lf.Oid)).ToList();
        }
        catch (Exception e)
        {
            this.logger.Error("Could not load folders from settings.", e);
        }

        return new List<LibraryFolder>();
    }

    private static List<Guid> GetOidList(OpenFolder openFolder)
    {
        // Lists the keys of the direct ChildFolders first, then recursively appends the keys found
        // beneath each child, to any depth.
        return openFolder.ChildFolders.Select(f=>f.Key).Concat(openFolder.ChildFolders.SelectMany(f=>GetOidList(f.Value))).ToList();
    }
}

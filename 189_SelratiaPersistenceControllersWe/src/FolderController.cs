/*
 * Exposes read-only folder queries over HTTP under api/Folder, since the [controller] token takes
 * the class name minus its Controller suffix, and every action is a POST that reads its parameters
 * from the JSON body. Each action opens a LoadSaveHandlersDisabledContext, awaits one
 * FolderEf6Repository query inside it, and returns one of three shapes: stored entities as they
 * come, the folder unwrapped from the repository result, or FolderNodeDto trees. The constructor
 * hands one repository instance to the generic base class and also keeps it as a typed field for
 * the folder-specific queries. Folder type enum values from requests always pass through
 * FolderType.GetFolderType before they reach the repository.
 */
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Persistence.WebApiPersistence.RequestModels;
using Selratia.Domain.Constants;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles web requests for Folders
/// </summary>
[Route("api/[controller]")]
[Authorize]
public class FolderController : ControllerBase<Folder>
{

    /// <summary> Private member for the folder repository.</summary> 
    private readonly FolderEf6Repository folderRepository;

    /// <summary>
    /// Initializes a new instance of <see cref="FolderController"/>.
    /// </summary>
    /// <param name="repository"><see cref="FolderEf6Repository"/></param>
    public FolderController(FolderEf6Repository repository) : base(repository)
        => folderRepository = repository;

    /// <summary>
    /// Requests all folders by filter (if any) 
    /// via <see cref="FolderEf6Repository">folder repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="FolderFilterSet">FolderFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="Folder">Colibri categorised folders (file system simulation)</see></returns>
    [HttpPost]
    public async Task<IList<Folder>> Post([FromBody] FolderFilterSet filter, CancellationToken cancellationToken)
    {
        // The scope is created before the query. Because the await sits inside the using block,
        // the scope is disposed only after the repository result has arrived. Returning the task
        // without awaiting it would end the scope before the query finished.
        using (new LoadSaveHandlersDisabledContext())
        {
            // The repository's list is returned as is, so how the filter is applied, including an
            // empty filter, is decided entirely by GetByFilterAsync.
            return await folderRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// Requests single folder based on the oid and incorporating 
    /// the UserGroups in which this folder is contained and 
    /// all also all direct child folders regardless what folder/job type 
    /// via <see cref="FolderEf6Repository">folder repository GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync</see>.
    /// </summary>
    /// <param name="data">the <see cref="FolderTreeWithUserGroupsRequestData">request data</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="Folder">Colibri categorised folders (file system simulation)</see></returns>
    [HttpPost("folderTreeWithUserGroups")]
    public async Task<AbstractFolder> FolderTreeWithUserGroupsAsync(
        [FromBody] FolderTreeWithUserGroupsRequestData data, CancellationToken cancellationToken)
    {
        // The scope stays open across both the awaited tree load and the unwrapping step below.
        using (new LoadSaveHandlersDisabledContext())
        {
            // Oid selects the starting folder, and NumLevels is passed through unchanged as the
            // number of levels to load.
            var f = await folderRepository
                .GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(data.Oid, data.NumLevels, cancellationToken);
            // The repository result is not serialized directly. The folder it wraps is taken out
            // with GetUnderLyingFolderForSerializationOnly and returned as AbstractFolder.
            return f.GetUnderLyingFolderForSerializationOnly();
        }
    }

    /// <summary>
    /// Requests single slim folder based on the oid
    /// via <see cref="FolderEf6Repository">folder repository</see> GetSingleSlimAsync.
    /// </summary>
    /// <param name="data">the <see cref="FolderSlimParameters">request data</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="Folder">Colibri categorised folder (file system simulation)</see></returns>
    [HttpPost("FolderSlim")]
    public async Task<AbstractFolder> FolderSlimAsync(
        [FromBody] FolderSlimParameters data, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // Only Oid is read from the parameters. The slim load returns the same wrapper type as
            // the tree load, so it is unwrapped the same way.
            var f = await folderRepository.GetSingleSlimAsync(data.Oid, cancellationToken);
            return f.GetUnderLyingFolderForSerializationOnly();
        }
    }

    /// <summary>
    /// Requests count of folders by filter if any via <see cref="FolderEf6Repository">folder repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="FolderFilterSet">FolderFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="int">count of folders</see></returns>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] FolderFilterSet filter, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // This takes the same FolderFilterSet type as Post, so a client can request the count
            // and then the list with an identical filter.
            return await folderRepository.CountAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// Returns all library folders as folder node hierarchy
    /// </summary>
    /// <param name="data">the <see cref="AllFoldersParameters">request parameters</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>async a list of <see cref="FolderNodeDto">all library folders</see></returns>
    [HttpPost("allLibraryFolders")]
    public async Task<IList<FolderNodeDto>> AllLibraryFolders([FromBody] AllFoldersParameters data, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {

            // Each requested enum value is converted with FolderType.GetFolderType, and the
            // results are collected into a list before the query starts. An empty FolderTypeEnums
            // list is passed on as an empty list.
            var result = await folderRepository.GetAllLibraryFoldersAsync(
                data.FolderTypeEnums.Select(folderType =>
                {
                    return FolderType.GetFolderType(folderType);
                }).ToList(), cancellationToken);

            // Every top-level LibraryFolder from the repository becomes one FolderNodeDto tree
            // through the recursive mapper. For example, a root with two childless children yields
            // one DTO whose Children list holds two DTOs with empty Children lists.
            return result.Select(i => MapFolderNodeDto(i)).ToList();
        }
    }

    /// <summary>
    /// This copies Oid, ParentFolderOid as ParentOid, and Name, and converts FolderTypeClass back
    /// to the DTO enum with FolderTypeDtoMap.Reverse. It then calls itself for each entry in
    /// RealChildFolders, so the recursion depth equals the depth of the loaded tree.
    /// </summary>
    private static FolderNodeDto MapFolderNodeDto(Domain.DbModelFragments.Folder.LibraryFolder i)
    {
        // Children are mapped eagerly with ToList, so a node's whole subtree is built before the
        // node itself is returned.
        return new FolderNodeDto
        {
            Oid = i.Oid,
            ParentOid = i.ParentFolderOid,
            FolderType = FolderTypeDtoMap.Reverse(i.FolderTypeClass),
            Name = i.Name,
            Children = i.RealChildFolders.Select(j => MapFolderNodeDto(j)).ToList()
        };
    }

    /// <summary>
    /// Returns all library folders flat (no hierarchy)
    /// </summary>
    /// <param name="data">the <see cref="AllFoldersParameters">request parameters</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>async a list of <see cref="Folder">all library folders flat</see></returns>
    [HttpPost("allLibraryFoldersFlat")]
    public async Task<IList<Folder>> AllLibraryFoldersFlat([FromBody] AllFoldersParameters data, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // Folder types are converted exactly as in AllLibraryFolders, but this repository call
            // returns the folders as one flat sequence with no hierarchy.
            var result = await folderRepository.GetAllLibraryFoldersFlatAsync(
                data.FolderTypeEnums.Select(folderType =>
                {
                    return FolderType.GetFolderType(folderType);
                }).ToList(), cancellationToken);
            // The null-conditional turns a null repository result into a null response instead of
            // an exception. Otherwise each item is wrapped with Folder.Create, one Folder per
            // item, in repository order.
            return result?.Select(f => Folder.Create(f)).ToList();
        }
    }


    /// <summary>
    /// Returns all library child folders (list of <see cref="Folder">Colibri library folder</see> 
    /// which are direct child folders of the given parent folder oids
    /// </summary>
    /// <param name="data">the <see cref="LibraryFolderByParentParameters">request parameters</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>async list of <see cref="Folder">Colibri library folders</see></returns>
    [HttpPost("foldersByParentFolderOids")]
    public async Task<IList<Folder>> FoldersByParentFolderOids([FromBody] LibraryFolderByParentParameters data, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // All three request values go to the repository unchanged. Unlike the folder-type
            // actions, nothing is converted here.
            var result = await folderRepository.GetByParentFolderOidAsync(data.ParentFolderOids, data.ExcludeCustomProperties, cancellationToken);
            return result;
        }
    }

    /// <summary>
    /// Returns all library root folder children (list of <see cref="Folder">Colibri library folder</see>) 
    /// which are direct child folders of root folder 
    /// e.g. customer files or search folders 
    /// </summary>
    /// <param name="data">the <see cref="RootFolderChildrenParameters">request parameters</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>async list of <see cref="Folder">Colibri root folder children</see></returns>
    [HttpPost("RootFolderChildren")]
    public async Task<IList<Folder>> RootFolderChildren([FromBody] RootFolderChildrenParameters data, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // Folder types are converted as in AllLibraryFolders, and ExcludeCustomProperties is
            // forwarded unchanged alongside the converted list.
            var result = await folderRepository.GetRootFolderChildrenAsync(
                data.FolderTypeEnums.Select(ft => FolderType.GetFolderType(ft)).ToList(), 
                data.ExcludeCustomProperties, 
                cancellationToken);
            return result;
        }
    }

    /// <summary>
    /// Returns all library folders (list of <see cref="Folder">Colibri library folder</see>) 
    /// which are child folders of the given parent folder oids up to the given depth
    /// </summary>
    /// <param name="data"><see cref="LibraryFolderWithChildFoldersParameters">request parameters</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>async list of <see cref="Folder">Colibri library folders and its children</see></returns>
    [HttpPost("folderWithChildFolders")]
    public async Task<IList<Folder>> FolderWithChildFolders([FromBody] LibraryFolderWithChildFoldersParameters data, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // Depth is forwarded unchanged, so its allowed range and the meaning of zero are set
            // by GetFolderWithChildFoldersAsync, not by this action.
            var result = await folderRepository.GetFolderWithChildFoldersAsync(data.ParentFolderOids, data.Depth, data.ExcludeCustomProperties, cancellationToken);
            return result;
        }
    }

    /// <summary>
    /// Returns the library folder (<see cref="Folder">Colibri library folder</see>) 
    /// with given oid
    /// </summary>
    /// <param name="folderSlimParameters"><see cref="FolderSlimParameters">request parameters</see></param>
    /// <param name="ct"><see cref="CancellationToken"/></param>
    /// <returns>async <see cref="Folder">Colibri library folder</see></returns>
    [HttpPost("GetSingleLibraryFolder")]
    public async Task<Folder> GetSingleLibraryFolderAsync([FromBody] FolderSlimParameters folderSlimParameters, CancellationToken ct)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            var result = await folderRepository.GetSingleLibraryFolderAsync(folderSlimParameters.Oid, ct);
            // The repository's library folder is wrapped with Folder.Create before it leaves the
            // action, the same wrapping AllLibraryFoldersFlat applies to each item.
            return Folder.Create(result);
        }
    }

    /// <summary>
    /// The repository builds these FolderNodeDto lists itself, so the local MapFolderNodeDto is not
    /// involved. The request carries user group ids and a single folder type.
    /// </summary>
    [HttpPost("GetOnlyTopLevelFolders")]
    public async Task<List<FolderNodeDto>> GetOnlyTopLevelFolders([FromBody] OnlyTopLevelFolderParameters parameters, CancellationToken ct)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // UserGroups is copied into a HashSet, so duplicate ids collapse to one before the
            // query. A null UserGroups makes the HashSet constructor throw ArgumentNullException.
            return await folderRepository.GetOnlyTopLevelFoldersDtoAsync(new HashSet<Guid>(parameters.UserGroups), FolderType.GetFolderType(parameters.FolderTypeEnum));
        }
    }

    [HttpPost("GetChildFolders")]
    public async Task<List<FolderNodeDto>> GetChildFolders([FromBody] ChildFoldersParameters parameters, CancellationToken ct)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // User groups are handled as in GetOnlyTopLevelFolders, but ParentFolderOid, rather
            // than a folder type, selects whose children are returned.
            return await folderRepository.GetChildFoldersDtoAsync(new HashSet<Guid>(parameters.UserGroups), parameters.ParentFolderOid);
        }
    }
}

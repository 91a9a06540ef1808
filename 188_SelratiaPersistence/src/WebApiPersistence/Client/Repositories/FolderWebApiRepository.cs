/*
 * Client-side folder repository that turns folder queries into HTTP requests against the web API
 * and maps the JSON replies into domain folder shapes. Filter and count calls go through the
 * generic repository held by the base class. The specialised queries build a request-parameter
 * object and get an endpoint URI from that same repository using a fixed path segment. They POST
 * the serialized body with a shared HTTP client, read the reply as text through the response
 * interpreter, and deserialize it with the WebApi serialization context. Each specialised query
 * disposes its response once the text has been read and converted.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using Selratia.Persistence.WebApiPersistence.RequestModels;

// ReSharper disable StringLiteralTypo
// ReSharper disable ArrangeObjectCreationWhenTypeEvident

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <inheritdoc />
public class FolderWebApiRepository : WebApiRepositoryBase<Folder>, IFolderRepository
{
    /// <summary>
    /// Created once per repository through the object factory in the constructor and reused by
    /// every specialised query.
    /// </summary>
    private readonly IColibriHttpClient httpClient;

    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    /// <summary>
    /// Kept after construction so that GetAllFoldersByTypeAsync can resolve the current IUserState
    /// when it is called, not when the repository is built.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    private readonly ISerializationService serializationService;


    public FolderWebApiRepository(IEntityWebApiRepository<Folder> repository, IObjectFactory objectFactory, ISerializationService serializationService, IHttpResponseMessageInterpreter httpResponseMessageInterpreter) :
        base(repository)
    {
        httpClient = objectFactory.Create<IColibriHttpClient>();
        this.objectFactory = objectFactory;
        this.serializationService = serializationService;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    /*
     * Attention: This implementation is an async one but it should not be used in a fully(!) async context as it
     * will result in a deadlock.
     */

    /// <inheritdoc />
    public async Task<IList<Folder>> GetByFilterAsync(FolderFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<Folder> GetByFilter(FolderFilterSet filterSet, CancellationToken cancellationToken)
    {
#pragma warning restore 1998
        // Runs GetByFilterAsync on a thread-pool thread and blocks on Result, so its awaits do not
        // need the blocked caller's synchronization context; exceptions arrive wrapped in an
        // AggregateException.
        return Task.Run(async () => await GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    /* ATTENTION: IF USING THIS IN A SERVICE, LOOK AT THE BEST WINDOW COLLECTION POPULATING EXAMPLE TO PREVENT A SOCKET EXHAUSTION */
    /// <inheritdoc />
    public async Task<IList<Folder>> GetAllFoldersByTypeAsync(IReadOnlyCollection<FolderType> folderTypes,
        CancellationToken cancellationToken)
    {
        // A fresh filter is built on every call, so no restriction carries over between calls; the
        // user groups come from the IUserState resolved at this moment.
        var filterSet = new FolderFilterSet();
        ((HasUserGroupFolderPkFilterSet)filterSet).AddUserGroups(objectFactory.Create<IUserState>().GetUserGroups());
        filterSet.AddFolderTypes(folderTypes);
        // Goes through the generic filter path rather than a dedicated endpoint, so the result
        // matches what GetByFilterAsync returns for the same filter.
        return await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    /* ATTENTION: IF USING THIS IN A SERVICE, LOOK AT THE BEST WINDOW COLLECTION POPULATING EXAMPLE TO PREVENT A SOCKET EXHAUSTION */

    public async Task<FolderSlim> GetSingleSlimAsync(Guid oid, CancellationToken ct)
    {
        // The reply is deserialized as a full Folder and then reduced by FolderSlim.Create, so the
        // endpoint has to answer with a folder-shaped JSON object.
        var parameters = new FolderSlimParameters
        {
            Oid = oid
        };

        var uri = Repository.CreateRequestUriWithAdditionalPath("FolderSlim");

        // The same token is passed to both the POST and the body read, so cancellation can stop
        // either step.
        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);

            return FolderSlim.Create(DeserializeItem(json));
        }
    }

    public async Task<IList<LibraryFolder>> GetByParentLibraryFolderOidAsync(ICollection<Guid> parentFolderOids, bool excludeCustomProperties,
        CancellationToken ct)
    {
        // ToList takes a snapshot of the caller's collection when the call starts, so later
        // changes to that collection do not alter the request body.
        var parameters = new LibraryFolderByParentParameters
        {
            ParentFolderOids = parentFolderOids.ToList(),
            ExcludeCustomProperties = excludeCustomProperties
        };

        var uri = Repository.CreateRequestUriWithAdditionalPath("FoldersByParentFolderOids");

        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);

            return LibraryFolder.Create(DeserializeItems(json));
        }
    }

    public async Task<IList<LibraryFolder>> GetRootLibraryFolderChildrenAsync(IReadOnlyCollection<FolderType> folderTypes,
        bool excludeCustomProperties, CancellationToken ct)
    {
        // Only the Enum value of each FolderType goes over the wire, not the FolderType objects
        // themselves.
        var parameters = new RootFolderChildrenParameters
        {
            FolderTypeEnums = folderTypes.Select(ft => ft.Enum).ToList(),
            ExcludeCustomProperties = excludeCustomProperties
        };

        var uri = Repository.CreateRequestUriWithAdditionalPath("RootFolderChildren");

        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);

            return LibraryFolder.Create(DeserializeItems(json));
        }
    }

    public async Task<IList<LibraryFolder>> GetAllLibraryFoldersAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct)
    {
        var parameters = new AllFoldersParameters
        {
            FolderTypeEnums = folderTypes.Select(folderType => folderType.Enum).ToList()
        };

        var uri = Repository.CreateRequestUriWithAdditionalPath("AllLibraryFolders");

        var libraryFolders = new List<LibraryFolder>();
        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);
            // Unlike the flat variant, this reply is read as FolderNodeDto items, and each is
            // converted on its own by the DTO overload of LibraryFolder.Create; an empty reply
            // array gives an empty list.
            foreach (var dto in DeserializeDtos(json))
            {
                libraryFolders.Add(LibraryFolder.Create(dto));
            }

            return libraryFolders;
        }
    }

    public async Task<IList<LibraryFolder>> GetAllLibraryFoldersFlatAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct)
    {
        var parameters = new AllFoldersParameters
        {
            FolderTypeEnums = folderTypes.Select(folderType => folderType.Enum).ToList()
        };

        // Same request body as GetAllLibraryFoldersAsync but a different endpoint, whose reply is
        // read as Folder entities and converted in a single call.
        var uri = Repository.CreateRequestUriWithAdditionalPath("AllLibraryFoldersFlat");

        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);

            return LibraryFolder.Create(DeserializeItems(json));
        }
    }

    public async Task<IList<LibraryFolder>> GetLibraryFolderWithChildFoldersAsync(
        IList<Guid> oid, int depth, bool excludeCustomProperties, CancellationToken ct)
    {
        // The caller's oid list is placed in the body as is, without a copy, and this method makes
        // no range check on depth.
        var parameters = new LibraryFolderWithChildFoldersParameters
        {
            ParentFolderOids = oid,
            Depth = depth,
            ExcludeCustomProperties = excludeCustomProperties
        };


        var uri = Repository.CreateRequestUriWithAdditionalPath("FolderWithChildFolders");

        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);
            return LibraryFolder.Create(DeserializeItems(json));
        }
    }

    public async Task<LibraryFolder> GetSingleLibraryFolderAsync(Guid oid, CancellationToken ct)
    {
        var uri = Repository.CreateRequestUriWithAdditionalPath("GetSingleLibraryFolder");
        var parameters = new FolderSlimParameters
        {
            Oid = oid
        };

        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);
            // The cast selects the IPreviewFolder overload of LibraryFolder.Create; if the
            // deserialized Folder did not implement that interface, the cast would throw
            // InvalidCastException.
            return LibraryFolder.Create((IPreviewFolder)DeserializeItem(json));
        }
    }

    /// <inheritdoc />
    public async Task<FolderTreeNodeWithUserGroups> GetFolderTreeWithUserGroupsAsync(Guid oid, CancellationToken ct) =>
        await GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(oid, -1, ct);

    /* ATTENTION: IF USING THIS IN A SERVICE, LOOK AT THE BEST WINDOW COLLECTION POPULATING EXAMPLE TO PREVENT A SOCKET EXHAUSTION */
    /// <inheritdoc />
    public async Task<IList<Folder>> GetAllFoldersByTypeAsync(FolderType folderType, CancellationToken cancellationToken) =>
        await GetAllFoldersByTypeAsync(new[] { folderType }, cancellationToken).ConfigureAwait(false);

    /* ATTENTION: IF USING THIS IN A SERVICE, LOOK AT THE BEST WINDOW COLLECTION POPULATING EXAMPLE TO PREVENT A SOCKET EXHAUSTION */
    public async Task<IList<IPreviewFolder>> GetOnlyTopLevelFoldersAsync(ISet<Guid> userGroups, FolderType folderType, CancellationToken ct)
    {
        // Both arguments are checked before any URI or request body is built.
        Check.ArgumentNullCheck(userGroups, nameof(userGroups), nameof(GetOnlyTopLevelFoldersAsync));
        Check.ArgumentNullCheck(folderType, nameof(folderType), nameof(GetOnlyTopLevelFoldersAsync));

        var uri = Repository.CreateRequestUriWithAdditionalPath("GetOnlyTopLevelFolders");

        // The user-group set is copied into a list for the body, and the folder type is reduced to
        // its Enum value.
        var parameters = new OnlyTopLevelFolderParameters
        {
            UserGroups = userGroups.ToList(),
            FolderTypeEnum = folderType.Enum,
        };

        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);
            // The reply is read as FolderNodeDto items, and each is wrapped in a
            // LibraryPreviewFolder typed as IPreviewFolder; ToList materializes the list before
            // the response is disposed.
            return serializationService.Deserialize<List<FolderNodeDto>>(json, SerializationContext.WebApi).Select(i => (IPreviewFolder)new LibraryPreviewFolder(i)).ToList();
        }
    }

    public async Task<IList<IPreviewFolder>> GetChildFoldersAsync(ISet<Guid> userGroups, Guid parentFolderOid, CancellationToken ct)
    {
        // Only userGroups is checked, because parentFolderOid is a Guid value and cannot be null.
        Check.ArgumentNullCheck(userGroups, nameof(userGroups), nameof(GetChildFoldersAsync));

        var uri = Repository.CreateRequestUriWithAdditionalPath("GetChildFolders");

        var parameters = new ChildFoldersParameters
        {
            UserGroups = userGroups.ToList(),
            ParentFolderOid = parentFolderOid,
        };

        using (var response = await httpClient.PostAsync(uri, Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);
            return serializationService.Deserialize<List<FolderNodeDto>>(json, SerializationContext.WebApi).Select(i => (IPreviewFolder)new LibraryPreviewFolder(i)).ToList();
        }
    }

    /// <inheritdoc />
    public async Task<int> CountAsync(FolderFilterSet filterSet, CancellationToken cancellationToken) =>
        await Repository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(FolderFilterSet filterSet, CancellationToken cancellationToken)
    {
#pragma warning restore 1998
        // Same thread-pool blocking pattern as GetByFilter, returning the count from CountAsync.
        return Task.Run(async () => await CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    #region Helpers

    /// <summary>
    /// GetFolderTreeWithUserGroupsAsync calls this method with a fixed numLevels of -1. Both oid
    /// and numLevels are sent to the server unchanged in the request body, and no check is made on
    /// them here.
    /// </summary>
    public async Task<FolderTreeNodeWithUserGroups> GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(Guid oid, int numLevels, CancellationToken ct)
    {
        var parameters = new FolderTreeWithUserGroupsRequestData
        {
            Oid = oid,
            NumLevels = numLevels
        };

        var uri = Repository.CreateRequestUriWithAdditionalPath("FolderTreeWithUserGroups");

        using (var response = await httpClient.PostAsync(uri,
                   Serialize(parameters), ct).ConfigureAwait(false))
        {
            var json = await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);

            // The whole tree is built by FolderTreeNodeWithUserGroups.Create from a single
            // deserialized Folder.
            return FolderTreeNodeWithUserGroups.Create(DeserializeItem(json));
        }
    }

    #endregion

    #region Json helpers

    /// <summary>
    /// Every specialised query uses this helper, so all of their request bodies are written with
    /// the WebApi serialization context.
    /// </summary>
    private string Serialize(object o) => serializationService.Serialize(o, SerializationContext.WebApi);

    private Folder DeserializeItem(string json) => serializationService.Deserialize<Folder>(json, SerializationContext.WebApi);

    private List<Folder> DeserializeItems(string json) => serializationService.Deserialize<List<Folder>>(json, SerializationContext.WebApi);

    /// <summary>
    /// Used only by GetAllLibraryFoldersAsync; the other methods that read FolderNodeDto lists
    /// deserialize them inline.
    /// </summary>
    private List<FolderNodeDto> DeserializeDtos(string json) => serializationService.Deserialize<List<FolderNodeDto>>(json, SerializationContext.WebApi);

    #endregion
}

/*
 * Fetches library color-quality records from the web API. Each method resolves the current user's
 * database connection through a freshly created user state and builds a request URI for its own
 * route. It then serializes a request object, posts it, and lets the response interpreter turn the
 * reply into typed results. Nothing is cached between calls, so each request uses whatever
 * connection the user state reports at that moment.
 */
using Selratia.Domain;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.Search;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class LibraryColorQualityWebApiRepository : IWebApiProxyRepository, ILibraryColorQualityRepository
{
    /// <summary>
    /// The five dependencies are set once in the constructor and only read afterwards; no method
    /// keeps other state on the instance.
    /// </summary>
    private readonly UriCreationService uriCreationService;
    private readonly IColibriHttpClient colibriHttpClient;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;
    private readonly Domain.Abstractions.Interfaces.ISerializationService serializationService;
    private readonly IObjectFactory objectFactory;

    public LibraryColorQualityWebApiRepository(UriCreationService uriCreationService, IColibriHttpClient colibriHttpClient, Domain.Abstractions.Interfaces.ISerializationService serializationService, IObjectFactory objectFactory, IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.uriCreationService = uriCreationService;
        this.colibriHttpClient = colibriHttpClient;
        this.serializationService = serializationService;
        this.objectFactory = objectFactory;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    public async Task<IReadOnlyCollection<LibraryColorQualityDto>> GetColorQualityByFolderAsync(Guid folderOid, CancellationToken ct = default)
    {
        // The user state is created per call rather than captured in the constructor, so the URI
        // is built from the connection current at call time.
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryColorQuality");
        Domain.Tuples.LibraryColorQualityFolderRequestDto folderRequest = new() { FolderOid = folderOid };
        // The body is serialized with the BlobDeblob context, as are the other request bodies in
        // these repositories.
        string jsonRequest = serializationService.Serialize(folderRequest, SerializationContext.BlobDeblob);
        HttpResponseMessage response = await colibriHttpClient.PostAsync(requestUri, jsonRequest, ct).ConfigureAwait(false);
        // Status handling and decoding are left to the interpreter; the response is not checked
        // here.
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<IReadOnlyCollection<LibraryColorQualityDto>>(response, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Search term, page size, page number and sort settings go unchanged into the request body, so
    /// no paging or sorting is done on the client.
    /// </summary>
    public async Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>> GetColorQualityTemplatesByNameContainsAsync(string searchTerm, int pageSize, int pageNumber, ColorQualitySortingKeyEnum sortKey, SortingDirectionEnum sortDirection, CancellationToken ct = default)
    {
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryColorQuality/Templates");
        Domain.Tuples.LibraryColorQualityTemplatesRequestDto templatesRequest = new()
        {
            SearchTerm = searchTerm,
            PageSize = pageSize,
            PageNumber = pageNumber,
            SortKey = sortKey,
            SortDirection = sortDirection
        };
        string jsonRequest = serializationService.Serialize(templatesRequest, SerializationContext.BlobDeblob);
        HttpResponseMessage response = await colibriHttpClient.PostAsync(requestUri, jsonRequest, ct).ConfigureAwait(false);
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>>(response, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Search takes its criteria from a search object instead of separate arguments and returns one
    /// page of matches.
    /// </summary>
    public async Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>> SearchColorQualityJobsAsync(LibraryColorQualitySearch libraryColorQualitySearch, CancellationToken ct = default)
    {
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryColorQuality/Search");
        // The request record is built positionally as name, start date, end date, page size, page
        // number; the compiler will not catch swapped values of the same type, such as the two
        // dates or the two paging numbers.
        Domain.Tuples.LibraryColorQualitySearchRequestDto searchRequest = new(
            libraryColorQualitySearch.Name,
            libraryColorQualitySearch.ModificationDateStart,
            libraryColorQualitySearch.ModificationDateEnd,
            libraryColorQualitySearch.PageSize,
            libraryColorQualitySearch.PageNumber);
        string jsonRequest = serializationService.Serialize(searchRequest, SerializationContext.BlobDeblob);
        HttpResponseMessage response = await colibriHttpClient.PostAsync(requestUri, jsonRequest, ct).ConfigureAwait(false);
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>>(response, ct).ConfigureAwait(false);
    }

}

/*
 * Loads library QC jobs for one folder from the web API. The single method builds a URI from the
 * current user's connection and serializes a folder request. It then posts the request and lets
 * the response interpreter decode the returned list.
 */
using Selratia.Domain.DbModelFragments.QualityControl;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.DbModelFragments.Folder;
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

public class LibraryQcJobWebApiRepository : IWebApiProxyRepository, ILibraryQcJobRepository
{
    private readonly UriCreationService uriCreationService;
    private readonly IColibriHttpClient colibriHttpClient;
    private readonly Domain.Abstractions.Interfaces.ISerializationService serializationService;
    private readonly IObjectFactory objectFactory;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    public LibraryQcJobWebApiRepository(UriCreationService uriCreationService, IColibriHttpClient colibriHttpClient, Domain.Abstractions.Interfaces.ISerializationService serializationService, IObjectFactory objectFactory, IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.uriCreationService = uriCreationService;
        this.colibriHttpClient = colibriHttpClient;
        this.serializationService = serializationService;
        this.objectFactory = objectFactory;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    public async Task<IReadOnlyCollection<LibraryQcJobDto>> GetQcJobsByFolderAsync(Guid folderOid, CancellationToken ct = default)
    {
        // The connection is looked up per call through a new user state, so no connection is held
        // between requests.
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryQcJob");
        // Only the folder id is sent, and it is posted without any validation here.
        Domain.Tuples.LibraryQcJobFolderRequestDto request = new() { FolderOid = folderOid };
        string jsonRequest = serializationService.Serialize(request, SerializationContext.BlobDeblob);
        HttpResponseMessage response = await colibriHttpClient.PostAsync(requestUri, jsonRequest, ct).ConfigureAwait(false);
        // Status handling and deserialization belong to the interpreter; this method adds neither.
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<IReadOnlyCollection<LibraryQcJobDto>>(response, ct).ConfigureAwait(false);
    }
}

/*
 * Reads library recipe data for the current user's connection from the web API. Recipes and their
 * calculation parameters are fetched per folder by posting a folder request. The long result code
 * warning comes from a plain GET with no body. Every method builds its URI from the connection
 * reported by a newly created user state and hands the raw response to the interpreter for
 * decoding.
 */
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class LibraryRecipeWebApiRepository : IWebApiProxyRepository, ILibraryRecipeRepository
{
    private readonly UriCreationService uriCreationService;
    private readonly IColibriHttpClient colibriHttpClient;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;
    private readonly Domain.Abstractions.Interfaces.ISerializationService serializationService;
    private readonly IObjectFactory objectFactory;

    public LibraryRecipeWebApiRepository(UriCreationService uriCreationService, IColibriHttpClient colibriHttpClient, Domain.Abstractions.Interfaces.ISerializationService serializationService, IObjectFactory objectFactory, IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.uriCreationService = uriCreationService;
        this.colibriHttpClient = colibriHttpClient;
        this.serializationService = serializationService;
        this.objectFactory = objectFactory;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    /// <summary>
    /// Returns the recipes of one folder as decoded by the interpreter.
    /// </summary>
    public async Task<IReadOnlyCollection<LibraryRecipeDto>> GetRecipeByFolderAsync(Guid folderOid, CancellationToken ct = default)
    {
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryRecipe");
        Domain.Tuples.LibraryRecipeFolderRequestDto request = new() { FolderOid = folderOid };
        string jsonRequest = serializationService.Serialize(request, SerializationContext.BlobDeblob);
        HttpResponseMessage response = await colibriHttpClient.PostAsync(requestUri, jsonRequest, ct).ConfigureAwait(false);
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<IReadOnlyCollection<LibraryRecipeDto>>(response, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Sends the same folder request shape as GetRecipeByFolderAsync; only the route differs.
    /// </summary>
    public async Task<IReadOnlyDictionary<Guid, LibraryRecipeCalculationParametersDto>> GetCalculationParametersByFolderAsync(Guid folderOid, CancellationToken ct = default)
    {
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryRecipe/CalculationParameters");
        Domain.Tuples.LibraryRecipeFolderRequestDto request = new() { FolderOid = folderOid };
        string jsonRequest = serializationService.Serialize(request, SerializationContext.BlobDeblob);
        HttpResponseMessage response = await colibriHttpClient.PostAsync(requestUri, jsonRequest, ct).ConfigureAwait(false);
        // The body is decoded into a concrete Dictionary keyed by Guid and returned through the
        // read-only dictionary interface.
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<Dictionary<Guid, LibraryRecipeCalculationParametersDto>>(response, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Needs no folder or request body, so it uses GET instead of the POST used by the folder
    /// methods.
    /// </summary>
    public async Task<string?> GetLongResultCodeWarningAsync(CancellationToken ct = default)
    {
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryRecipe/LongResultCodeWarning");
        HttpResponseMessage response = await colibriHttpClient.GetAsync(requestUri, ct).ConfigureAwait(false);
        // The nullable return type tells callers that a missing warning may come back as null.
        return await httpResponseMessageInterpreter.ReadAsTypeAsync<string?>(response, ct).ConfigureAwait(false);
    }

}

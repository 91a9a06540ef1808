/*
 * Reads SQL Server details through the web API rather than over a database connection. Each call
 * builds its URI from the current user's database connection and sends a GET with the HTTP client
 * created at construction. The response is handed to the interpreter and disposed afterwards.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common;

// ReSharper disable StringLiteralTypo

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <inheritdoc cref="IInfrastructureRepository" />
public class InfrastructureWebApiRepository : IWebApiProxyRepository, IInfrastructureRepository
{
    private readonly IColibriHttpClient httpClient;

    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    private readonly IObjectFactory objectFactory;

    private readonly UriCreationService uriCreationService;


    public InfrastructureWebApiRepository(UriCreationService uriCreationService, IObjectFactory objectFactory, IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.uriCreationService = uriCreationService;
        this.objectFactory = objectFactory;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
        // The client is created once, here. The URI is rebuilt on every call because CreateUri
        // resolves IUserState each time, so a change of the user's database connection takes
        // effect on the next request.
        httpClient = objectFactory.Create<IColibriHttpClient>();
    }

    /// <inheritdoc />
    public async Task<string> GetSqlServerVersionStringAsync(CancellationToken ct)
    {
        // Returns the response body text unchanged, without any parsing.
        var uri = CreateUri("Infrastructure/SqlServerVersionString");
        using (var response = await httpClient.GetAsync(uri, ct).ConfigureAwait(false))
        {
            return await httpResponseMessageInterpreter.ReadAsStringAsync(response, ct).ConfigureAwait(false);
        }
    }

    public async Task<byte?> GetSqlServerCompatibilityLevelAsync(CancellationToken ct)
    {
        var uri = CreateUri("Infrastructure/SqlServerCompatibilityLevel");
        using (var response = await httpClient.GetAsync(uri, ct).ConfigureAwait(false))
        {
            // Read as a non-nullable byte and widened to byte? on return, so this path yields a
            // number rather than null.
            var dbName = await httpResponseMessageInterpreter.ReadAsTypeAsync<byte>(response, ct).ConfigureAwait(false);
            return dbName;
        }
    }

    /// <summary>
    /// Just a shortcut for creating a proper URI.
    /// This depends on the database connection of the current user state.
    /// </summary>
    /// <param name="baseRoute"></param>
    /// <returns></returns>
    private Uri CreateUri(string baseRoute) =>
        uriCreationService.CreateRequestUri(objectFactory.Create<IUserState>().GetCurrentUserDbConnection(), baseRoute);
}

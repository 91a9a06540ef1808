/*
 * Fetches new numeric ids from the Web API for samples, user groups and folders. Each public
 * method names a counter. The shared helper then resolves the current user's database connection,
 * builds a CounterId/{name} URI for it, posts an empty body and reads the response as an int.
 */
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    /// <inheritdoc/>
    public class CounterIdWebApiRepository: ICounterIdRepository
    {
        private readonly IColibriHttpClient colibriHttpClient;
        private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;
        private readonly IObjectFactory objectFactory;
        private readonly UriCreationService uriCreationService;

        public CounterIdWebApiRepository(IObjectFactory objectFactory,
            UriCreationService uriCreationService, 
            IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
        {
            // The HTTP client is created once here and reused for every request this instance
            // makes.
            this.colibriHttpClient = objectFactory.Create<IColibriHttpClient>();
            this.objectFactory = objectFactory;
            this.uriCreationService = uriCreationService;
            this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
        }

        public Task<int> GetAndUpdateSampleIdAsync(CancellationToken ct = default)
        {
            return GetAndUpdateIdAsync("SampleId", ct);
        }
        public Task<int> GetAndUpdateColibriUserGroupIdAsync(CancellationToken ct = default)
        {
            return GetAndUpdateIdAsync("ColibriUserGroupId", ct);
        }
        public Task<int> GetAndUpdateFolderIdAsync(CancellationToken ct = default)
        {
            return GetAndUpdateIdAsync("FolderId", ct);
        }

        private async Task<int> GetAndUpdateIdAsync(string actionName, CancellationToken ct = default)
        {
            // User state is created on each call rather than cached, so the database connection of
            // whichever user is current at call time is used.
            var user = objectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>();
            var userDbConnection = user.GetCurrentUserDbConnection();
            var requestUri = uriCreationService.CreateRequestUri(userDbConnection, $"CounterId/{actionName}");

            // The POST carries an empty string as content. The counter name in the URI selects
            // which id comes back.
            var response = await colibriHttpClient.PostAsync(requestUri, "", ct)
                .ConfigureAwait(false);

            var newId = await httpResponseMessageInterpreter.ReadAsTypeAsync<int>(response, ct)
                .ConfigureAwait(false);
            return newId;
        }
    }
}

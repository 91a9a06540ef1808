/*
 * Sends a user's language change to the web API as a serialized POST. The constructor takes one
 * HTTP client from the object factory and keeps it for the repository's lifetime. Each
 * ChangeLanguageAsync call asks the factory for a fresh user database connection, builds the
 * request URI from it, serializes a DTO holding the user id and language code, and posts it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class UserLanguageChangeWebApiRepository : IUserLanguageChangeRepository
    {
        private readonly UriCreationService uriCreationService;
        private readonly IColibriHttpClient selratiaHttpClient;
        private readonly ISerializationService serializationService;
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// Creates a new instance of <see cref="UserLanguageChangeWebApiRepository"/>
        /// </summary>
        public UserLanguageChangeWebApiRepository(
            IObjectFactory objectFactory, 
            UriCreationService uriCreationService, 
            ISerializationService serializationService)
        {
            // Created once here and reused by every call, unlike the database connection, which is
            // created per call.
            this.selratiaHttpClient = objectFactory.Create<IColibriHttpClient>();
            this.objectFactory = objectFactory;
            this.uriCreationService = uriCreationService;
            this.serializationService = serializationService;
        }

        public async Task ChangeLanguageAsync(string userId, string languageCode, CancellationToken ct)
        {
            var dbConnection = objectFactory.Create<Domain.Interfaces.Persistence.IUserDbConnection>();
            var requestUri = uriCreationService.CreateRequestUri(dbConnection, "UserLanguageChange");

            var dto = new UserLanguageChangeDto();
            dto.LanguageCode = languageCode;
            dto.UserId = userId;
            // Serialized with the BlobDeblob context; EnsureSuccessStatusCode on the response then
            // turns a non-success status into an exception, so the returned task faults rather
            // than completing.
            var content = serializationService.Serialize(dto, SerializationContext.BlobDeblob);
            (await selratiaHttpClient.PostAsync(requestUri, content,CancellationToken.None)).EnsureSuccessStatusCode();
        }
    }
}

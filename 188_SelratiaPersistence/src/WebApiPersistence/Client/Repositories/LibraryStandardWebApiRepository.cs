/*
 * Loads library standards for a folder from the web API and attaches typed custom properties to
 * each one. After the standards are decoded, all custom property types are fetched from the
 * property type cache and indexed by their type id. Each raw property on a standard is paired with
 * its type, and properties whose type is not in the cache are dropped.
 */
using Selratia.Domain.DbModelFragments.Standards;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class LibraryStandardWebApiRepository : IWebApiProxyRepository, ILibraryStandardRepository
{
    private readonly UriCreationService uriCreationService;
    private readonly IColibriHttpClient colibriHttpClient;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;
    private readonly Domain.Abstractions.Interfaces.ISerializationService serializationService;
    private readonly IObjectFactory objectFactory;

    public LibraryStandardWebApiRepository(UriCreationService uriCreationService, IColibriHttpClient colibriHttpClient, Domain.Abstractions.Interfaces.ISerializationService serializationService, IObjectFactory objectFactory, IHttpResponseMessageInterpreter httpResponseMessageInterpreter)
    {
        this.uriCreationService = uriCreationService;
        this.colibriHttpClient = colibriHttpClient;
        this.serializationService = serializationService;
        this.objectFactory = objectFactory;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    public async Task<IReadOnlyCollection<LibraryStandardDto>> GetStandardsByFolderAsync(Guid folderOid, CancellationToken ct = default)
    {
        IUserDbConnection userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
        Uri requestUri = uriCreationService.CreateRequestUri(userDbConnection, "LibraryStandard");
        Domain.Tuples.LibraryStandardFolderRequestDto folderRequest = new() { FolderOid = folderOid };
        string jsonRequest = serializationService.Serialize(folderRequest, SerializationContext.BlobDeblob);
        HttpResponseMessage response = await colibriHttpClient.PostAsync(requestUri, jsonRequest, ct).ConfigureAwait(false);
        IReadOnlyCollection<LibraryStandardDto> samples = await httpResponseMessageInterpreter.ReadAsTypeAsync<IReadOnlyCollection<LibraryStandardDto>>(response, ct).ConfigureAwait(false);
        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customPropertyTypesDictionary = await objectFactory.Create<IPropertyTypeCache>().GetAllAsync(ct).ConfigureAwait(false);
        // ToDictionary throws if two cached types share a PropertyTypeId, so the cache has to
        // return unique ids.
        Dictionary<string, CustomPropertyTypeReadOnlyModel> typeDictionary = customPropertyTypesDictionary.ToDictionary(i => i.PropertyTypeId, j => j);
        // Iterations run in parallel; each only reads typeDictionary and writes only its own
        // sample, and new code in the loop has to keep to that so it needs no lock.
        Parallel.ForEach(samples, sample =>
        {
            List<DomainCustomProperty> properties = [];
            // A null Properties list counts as empty and leaves the sample with an empty
            // DomainProperties list.
            foreach (var prop in sample.Properties ?? [])
            {
                // A null type id is looked up under an empty-string key, because Dictionary
                // rejects null keys. For example, three raw properties where one has an unknown id
                // yield two domain properties.
                var exists = typeDictionary.GetValueOrDefault(prop.PropertyTypeId ?? "");
                if (exists != null)
                {
                    DomainCustomProperty property = new(prop, exists);
                    properties.Add(property);
                }
            }
            // DomainProperties is replaced, not appended to, so any earlier value on the sample is
            // discarded.
            sample.DomainProperties = properties;
        });
        return samples;
    }
}

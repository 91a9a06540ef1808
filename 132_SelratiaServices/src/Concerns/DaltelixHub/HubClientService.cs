/*
 * Serializes DTOs for the hub with one fixed set of serializer settings and hands the actual work
 * to the injected serialization service.
 */
using Selratia.Domain.Abstractions.Constants;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Services.Concerns.DaltelixHub;

public class HubClientService
{
    private readonly ISerializationService serializationService;

    public HubClientService(ISerializationService serializationService)
    {
        this.serializationService = serializationService;
    }

    /// <summary>
    /// Property names are camel-cased except dictionary keys, no type names are written, and
    /// default values are kept, so every property appears even when it holds its default.
    /// </summary>
    private readonly SerializerSettings serializerSettings = new SerializerSettings
    {
        ContractResolverType = SelratiaSerializationContractResolverType.
            NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver,
        SelratiaTypeNameHandling = SelratiaTypeNameHandling.None,
        DefaultValueHandling = SelratiaDefaultValueHandling.Include,
    };

    public string Serialize(object dto)
    {
        return serializationService.Serialize(dto, serializerSettings);
    }
}

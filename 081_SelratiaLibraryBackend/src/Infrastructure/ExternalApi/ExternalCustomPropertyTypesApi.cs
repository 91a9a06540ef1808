/*
 * Serves the custom property type definitions for brands and for SKUs. Each call awaits the
 * matching PropertyFacade query and converts the result with the ToDto mapping extension.
 */
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Facades;

namespace Selratia.Library.Backend.Infrastructure.ExternalApi;

public class ExternalCustomPropertyTypesApi(PropertyFacade propertyFacade) : IExternalCustomPropertyTypesApi
{
    public async Task<IReadOnlyCollection<ICustomPropertyTypeDefinitionDto>> GetBrandPropertyTypeDefinitionsAsync()
    {
        var result = await propertyFacade.PropertyTypesForBrandAsync();
        return result.ToDto();
    }

    public async Task<IReadOnlyCollection<ICustomPropertyTypeDefinitionDto>> GetSkuPropertyTypeDefinitionsAsync()
    {
        var result = await propertyFacade.PropertyTypesForSkusAsync();
        return result.ToDto();
    }
}

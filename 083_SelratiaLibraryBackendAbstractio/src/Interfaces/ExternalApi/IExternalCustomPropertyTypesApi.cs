/*
 * Asynchronously supplies custom property type definitions through two separate calls, one for
 * brands and one for SKUs, each returning a read-only collection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

public interface IExternalCustomPropertyTypesApi
{
    Task<IReadOnlyCollection<ICustomPropertyTypeDefinitionDto>> GetBrandPropertyTypeDefinitionsAsync();
    
    Task<IReadOnlyCollection<ICustomPropertyTypeDefinitionDto>> GetSkuPropertyTypeDefinitionsAsync();
}

/*
 * Async contract for reading user groups, custom property definitions and paged custom property
 * values from an external platform; each call takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Selratia.CustomProperties.Abstractions;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;

namespace Selvera.Evaluation.Application.ExternalServices.Interfaces;

public interface IExternalPlatformService
{
    Task<IEnumerable<UserGroupDto>> GetUserGroupsAsync(CancellationToken ct);
    Task<IEnumerable<ColibriUserGroupDto>> GetUserGroupsByLabelAsync(CancellationToken ct);
    Task<IReadOnlyList<PropertyTypeDto>> GetCustomPropertiesDefinitionsAsync(CancellationToken ct);
    /// <summary>
    /// Takes a property type id, a search term, and pageSize and page for paging.
    /// </summary>
    Task<CustomPropertyValuesResponseDto> GetCustomPropertyValuesAsync(string propertyTypeId, string searchTerm, int pageSize, int page, CancellationToken ct);
}

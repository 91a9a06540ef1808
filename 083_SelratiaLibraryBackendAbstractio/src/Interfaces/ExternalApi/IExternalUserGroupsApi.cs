/*
 * Asynchronously fetches a read-only collection of user groups for a property type identified by a
 * string.
 */
using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

public interface IExternalUserGroupsApi
{
    Task<IReadOnlyCollection<ColibriUserGroupDto>> GetAllowedUserGroupsForPropertyTypeAsync(string propertyId);
}

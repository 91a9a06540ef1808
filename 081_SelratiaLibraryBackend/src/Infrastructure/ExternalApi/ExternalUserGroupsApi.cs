/*
 * Answers which user groups may use a custom property type, by looking up the property type id in
 * PropertyTypeUserGroupSearchFacade.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Library.Backend.Adapters.Facades;

namespace Selratia.Library.Backend.Infrastructure.ExternalApi;

public class ExternalUserGroupsApi(PropertyTypeUserGroupSearchFacade propertyTypeUserGroupFacade) : IExternalUserGroupsApi
{
    public Task<IReadOnlyCollection<ColibriUserGroupDto>> GetAllowedUserGroupsForPropertyTypeAsync(string propertyTypeId)
    {
        // The facade call is synchronous, and its result is wrapped in an already completed task
        // to fit the asynchronous interface.
        var result = propertyTypeUserGroupFacade.PropertyUserId(propertyTypeId);
        return Task.FromResult<IReadOnlyCollection<ColibriUserGroupDto>>(result);
    }
}

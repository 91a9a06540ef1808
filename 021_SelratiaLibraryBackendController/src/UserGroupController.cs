/*
 * Serves the user group GUIDs linked to legacy property types, reading them from a repository
 * injected through the constructor. GET handles one property type id taken from the query string.
 * POST takes many ids in the body and returns the groups per type inside a response DTO.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Repositories;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class UserGroupController
{
    private readonly IPropertyTypeUserGroupSearchRepository propertyTypeUserGroupSearchRepository;

    public UserGroupController(IPropertyTypeUserGroupSearchRepository propertyTypeUserGroupSearchRepository)
    {
        this.propertyTypeUserGroupSearchRepository = propertyTypeUserGroupSearchRepository;
    }

    /// <summary>
    /// Gets user group GUIDs for a legacy PropertyType.
    /// </summary>
    [HttpGet("UserGroups")]
    [ProducesResponseType(200)]
    public List<Guid> Get([FromQuery] string propertyTypeId)
    {
        // The repository's list is returned as is, with no mapping or filtering.
        var result = propertyTypeUserGroupSearchRepository.PropertyTypeUserGroups(propertyTypeId);
        return result;
    }

    /// <summary>
    /// Gets user group GUIDs for multiple legacy PropertyTypes.
    /// </summary>
    [HttpPost("UserGroupsById")]
    [ProducesResponseType(200)]
    public ActionResult<LibraryBackendPropertyTypeUserGroupResponseDto> Post([FromBody] LibraryBackendPropertyTypeUserGroupRequestDto request)
    {
        // If the body is null, request?. passes null on to the repository instead of throwing at
        // this line.
        var groupsPerType = propertyTypeUserGroupSearchRepository.PropertyTypeUserGroups(request?.PropertyTypeIds);
        
        var response = new LibraryBackendPropertyTypeUserGroupResponseDto
        {
            GroupsPerType = groupsPerType
        };
        
        // OkObjectResult gives status 200, and the response DTO is serialized as JSON.
        return new OkObjectResult(response);
    }
}

/*
 * Serves an authenticated JSON endpoint listing user groups: the action asks the matching
 * user-group service for groups and turns them into DTOs with UserGroupMapper.
 */
using Selratia.Produce.Matching.Application.UserGroupContext;
using Selratia.Produce.Matching.Mappers.WebMatching;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Produce.Matching.Controllers.WebMatching;

[ApiController]
[Authorize]
[Produces("application/json")]
[Route("api/[controller]")]
public class UserGroupsController(IMatchingUserGroupService matchingUserGroupService) : ControllerBase
{
	/// <summary>
	/// Combined with the class route, the full path is GET api/UserGroups/UserGroups.
	/// </summary>
	[HttpGet("UserGroups")]
	public async Task<UserGroupDto[]> GetUserGroupsAsync(CancellationToken cancellationToken)
	{
		var userGroups = await matchingUserGroupService.GetUserGroupByPrincipalAsync();

		return UserGroupMapper.ToDto(userGroups);
	}
}

/*
 * Contract for fetching the user groups tied to the current principal.
 */
namespace Selratia.Produce.Matching.Application.UserGroupContext;

public interface IMatchingUserGroupService
{
    Task<IList<MatchingUserGroup>> GetUserGroupByPrincipalAsync();
}

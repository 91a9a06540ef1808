/*
 * Looks up the user groups for the current caller. The principal comes from the provider, its
 * group oids are read from claims, the repository loads those groups, and the mapper turns each
 * loaded entity into a matching view.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;

namespace Selratia.Produce.Matching.Application.UserGroupContext;

public class MatchingUserGroupService : IMatchingUserGroupService
{
    private readonly IColibriPrincipalProvider principalProvider;
    private readonly IColibriUserGroupRepository userGroupRepository;

    public MatchingUserGroupService(
        IColibriPrincipalProvider principalProvider,
        IColibriUserGroupRepository userGroupRepository)
    {
        this.principalProvider = principalProvider;
        this.userGroupRepository = userGroupRepository;
    }

    public async Task<IList<MatchingUserGroup>> GetUserGroupByPrincipalAsync()
    {
        var principal = principalProvider.GetClaimsPrincipal();
        // If the provider returns no principal, the null-conditional leaves the set null, and that
        // null goes to the repository. ToHashSet drops duplicate oids, so a group named twice in
        // the claims is asked for once.
        var accessedUserGroupOids = principal?.GetClaimsPrincipal().UserGroupsFromClaims().ToHashSet();

        var userGroups = await userGroupRepository.GetByOidsAsync(accessedUserGroupOids, false);

        // The result is a new list, one entry per group the repository returned, in its order.
        return userGroups.Select(MatchingUserGroupMapper.ToMatchingUserGroup).ToList();
    }
}

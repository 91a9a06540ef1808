namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Maps external group names to user group ids, then builds authentication data from the user's
/// groups and roles.
/// </summary>
public interface IAuthenticationService
{
    IDictionary<Guid, string> GetUserGroupIDs(ISet<string> externalLinkNameList, CancellationToken cancellationToken);

    /// <summary>
    /// Populates UsetGroup to roles and grives back user name and encrypted token.
    /// </summary>
    ISet<string> GetAuthentication(string userName, IDictionary<Guid, string> userGroups, IDictionary<Guid, string> userRoles, CancellationToken cancellationToken);
}

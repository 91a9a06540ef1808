/*
 * GetAuthentication takes a user name, the user's roles, all roles and the current permissions,
 * and returns a string set. GetColibriUserGroups turns all groups and a set of external link names
 * into a Guid-to-name dictionary.
 */
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface ILdapService
    {
        ISet<string> GetAuthentication(string userName, IDictionary<Guid, string> userRoles,
            IList<RoleDto> allRolesFromDatabase, ISet<string> permissions);


        IDictionary<Guid, string> GetColibriUserGroups(IEnumerable<ColibriUserGroupDto> allUserGroups,
            ISet<string> externalLinkNameList);
    }
}

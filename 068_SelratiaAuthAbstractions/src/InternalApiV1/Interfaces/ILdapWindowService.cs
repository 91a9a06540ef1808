/*
 * Extends ILdapService with a GetColibriUserGroups overload that also takes an IPrincipal and the
 * LDAP settings; calls without those two arguments still bind to the inherited version.
 */
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface ILdapWindowService : ILdapService
    {
        IDictionary<Guid, string> GetColibriUserGroups(IEnumerable<ColibriUserGroupDto> allUserGroups,
            ISet<string> externalLinkNameList, IPrincipal principal, LdapConfigDto ldapConfig);
    }
}

/*
 * Immutable user group with an id, a name, an external link, a link name and its roles.
 * ILdapService.GetColibriUserGroups takes these groups with a set of external link names and
 * returns a Guid-to-name dictionary. Roles are stored by reference.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.InternalApiV1.DataContracts
{
    public class ColibriUserGroupDto
    {
        public ColibriUserGroupDto(Guid oid, string name, string externalLink, string externalLinkName, IReadOnlyCollection<ColibriRoleDto> roles)
        {
            Oid = oid;
            Name = name;
            ExternalLink = externalLink;
            ExternalLinkName = externalLinkName;
            Roles = roles;
        }

        public Guid Oid { get; }
        public string Name { get; }
        public string ExternalLink { get; }
        public string ExternalLinkName { get; }
        public IReadOnlyCollection<ColibriRoleDto> Roles { get; }
    }
}

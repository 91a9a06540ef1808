/*
 * Maps user groups to the Guid-to-name pairs the caller qualifies for. Each group's
 * comma-separated external link names are tested in order, first against a set of known names,
 * then against the principal's roles both plain and prefixed with each configured domain; the
 * first hit admits the group.
 */
using System.Security.Principal;

using Selratia.Auth.Abstractions.InternalApiV1;
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;

namespace Selratia.Auth.Windows.Adapters.Facades
{
    public class LdapWindowsService:LdapFacade, ILdapWindowService
    {
        /// <summary>
        /// Returns an empty dictionary when allUserGroups is empty or nothing matches; a null
        /// principal leaves only the externalLinkNameList check.
        /// </summary>
        public IDictionary<Guid, string> GetColibriUserGroups(IEnumerable<ColibriUserGroupDto> allUserGroups, ISet<string> externalLinkNameList, IPrincipal? principal, LdapConfigDto ldapConfig)
        {

            IDictionary<Guid, string> userGroups = new Dictionary<Guid, string>();

            foreach (var ug in allUserGroups)
            {
                if (string.IsNullOrEmpty(ug.ExternalLinkName))
                {
                    continue;
                }

                try
                {
                    // For "Admins,,Staff" this yields "Admins" and "Staff"; entries are not
                    // trimmed, so a space after a comma stays part of the name.
                    var names = ug.ExternalLinkName.Split(',', StringSplitOptions.RemoveEmptyEntries);
                    foreach (var name in names)
                    {
                        if (CheckIfNameFitsGroup(name, externalLinkNameList, principal, ldapConfig))
                        {
                            // Dictionary.Add throws on a duplicate Oid, so the catch below skips
                            // any later group with the same Oid and the first one is kept.
                            userGroups.Add(ug.Oid, ug.Name);
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore this specific group if an error occurs while adding and continue with next group
                    continue;
                }
            }

            return userGroups;
        }

        private bool CheckIfNameFitsGroup(string name, ISet<string> externalLinkNameList, IPrincipal? principal, LdapConfigDto ldapConfig)
        {
            if (externalLinkNameList.Contains(name))
            {
                return true;
            }

            if (principal is not null)
            {
                if (principal.IsInRole(name))
                {
                    return true;
                }

                if (string.IsNullOrEmpty(ldapConfig?.DomainPrefix))
                {
                    return false;
                }

                // With DomainPrefix "CORP,EU" and name "Admins", the roles "CORP\Admins" and then
                // "EU\Admins" are checked.
                var domainList = ldapConfig!.DomainPrefix.Split(',');
                foreach (var domain in domainList)
                {
                    if (principal.IsInRole(domain + @"\" + name))
                    {
                        return true;
                    }
                }
            }


            return false;
        }
    }
}

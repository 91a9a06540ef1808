/*
 * Works out a user's roles, permissions and groups from database records and external group names.
 * GetAuthentication adds missing database roles to the caller's role map and fills the caller's
 * permission set, then returns that same set. A user named administrator, in any casing, also gets
 * a fixed list of admin permissions. GetColibriUserGroups keeps each database group whose
 * comma-separated external link names include one from the given name list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Permissions;

namespace Selratia.Auth.Adapters.Facades
{

    public class LdapFacade : ILdapService
    {
        public ISet<string> GetAuthentication(string userName, IDictionary<Guid, string> userRoles, IList<RoleDto> allRolesFromDatabase, ISet<string> permissions)
        {
            // add all roles from the database
            // permissions / roles are "OR - verknüpft" 
            foreach (var dbRole in allRolesFromDatabase)
            {
                // Roles already in userRoles are skipped together with their permissions, so
                // permissions come only from roles added here.
                if (!userRoles.ContainsKey(dbRole.Oid))
                {
                    userRoles.Add(dbRole.Oid, dbRole.Name);
                    foreach (var p in dbRole.Permissions)
                    {
                        // Guid.ToString yields lower-case hex; upper-casing stores the Oids in one
                        // consistent form.
                        permissions.Add(p.PermissionOid.ToString().ToUpper());
                    }
                }
            }

            // Comparison goes through ToLower, so Administrator and ADMINISTRATOR both get the
            // extra permissions.
            if (userName.ToLower() != "administrator")
            {
                return permissions;
            }

            // Administrator has all permissions
            permissions.Add(Permission.AdminDbAllowed.Id);
            permissions.Add(Permission.AdminUserAllowed.Id);
            permissions.Add(Permission.AdminGroupAllowed.Id);
            permissions.Add(Permission.AdminRoleAllowed.Id);
            permissions.Add(Permission.ChangePasswordAllowed.Id);
            permissions.Add(Permission.ShowAllGroupsAllowed.Id);
            permissions.Add(Permission.ChangeDefaultGroupAllowed.Id);
            return permissions;
        }

        public IDictionary<Guid, string> GetColibriUserGroups(IEnumerable<ColibriUserGroupDto> allUserGroups, ISet<string> externalLinkNameList)
        {
            IDictionary<Guid, string> groups = new Dictionary<Guid, string>();
            foreach (var dbGroup in allUserGroups)
            {
                if (!string.IsNullOrEmpty(dbGroup.ExternalLinkName))
                {
                    try
                    {
                        // Empty segments are dropped but spaces are not trimmed, so "A, B" yields
                        // "A" and " B", and " B" only matches an identical entry.
                        string[] elementsExternalLinkName = dbGroup.ExternalLinkName.Split(',', StringSplitOptions.RemoveEmptyEntries);
                        foreach (var element in elementsExternalLinkName)
                        {
                            var nameFits = CheckIfNameFitsGroup(element, externalLinkNameList);
                            if (nameFits)
                            {
                                // break stops at the first matching element, so a group is added
                                // at most once. A repeated Oid from another group makes Add throw,
                                // which the catch swallows, leaving that group out.
                                groups.Add(dbGroup.Oid, dbGroup.Name);
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }
            return groups;
        }

        private bool CheckIfNameFitsGroup(string name, ISet<string> externalLinkNameList)
        {
            // The membership test uses the set's own comparer, so case sensitivity depends on how
            // the caller built the set.
            return externalLinkNameList.Contains(name);
        }
    }
}

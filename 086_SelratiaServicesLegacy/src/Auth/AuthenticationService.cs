/*
 * Reads user groups and roles from the repositories, turns them into DTOs and hands them to an
 * ILdapService that produces the results. GetUserGroupIDs matches stored groups against a set of
 * external link names. GetAuthentication loads the roles linked to the given group ids and passes
 * them, with the user's name and roles, to the same service. The service is looked up on each use
 * rather than injected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Auth;

public class AuthenticationService : IAuthenticationService
{
   protected readonly IColibriUserGroupRepository ColibriUserGroupRepository;
   private readonly IRoleRepository roleRepository;

   public AuthenticationService(IColibriUserGroupRepository colibriUserGroupRepository, IRoleRepository roleRepository)
   {
      ColibriUserGroupRepository = colibriUserGroupRepository;
      this.roleRepository = roleRepository;
   }

   public IDictionary<System.Guid, string> GetUserGroupIDs(ISet<string> externalLinkNameList,
      CancellationToken cancellationToken)
   {
      var filterSet = new ColibriUserGroupFilterSet() { ForNavigation = true};
      // The query is copied into a list before the LDAP call, and each DTO gets an empty role
      // array, so the groups are passed on without any roles.
      List<ColibriUserGroupDto> colibriUserGroupDtoList = new List<ColibriUserGroupDto>(ColibriUserGroupRepository
         .GetByFilter(filterSet, cancellationToken)
         .Select(cug => new ColibriUserGroupDto(
            cug.Oid,
            cug.Name,
            cug.ExternalLink,
            cug.ExternalLinkName,
            new ColibriRoleDto[] { })));
      return ldapService.GetColibriUserGroups(colibriUserGroupDtoList, externalLinkNameList);
   }

   /// <summary>
   /// This is an expression-bodied property, so it calls Domain.DiContainer.CreateScoped again
   /// every time it is read. Neither method keeps the instance it gets.
   /// </summary>
   ILdapService ldapService => Domain.DiContainer.CreateScoped<ILdapService>();

   public ISet<string> GetAuthentication(string userName,
      IDictionary<System.Guid, string> userGroups, IDictionary<System.Guid, string> userRoles,
      CancellationToken cancellationToken)
   {
      ISet<string> result = new HashSet<string>();
      var filterSet = new RoleFilterSet();
      // Only the group ids (the keys) filter the roles; the group names in the values are not used
      // here.
      filterSet.AddColibriUserGroupOids(userGroups.Keys);
      // A role permission with a null PermissionOid becomes Guid.Empty in its DTO instead of being
      // skipped.
      List<RoleDto> roleDtoList = new List<RoleDto>(roleRepository
         .GetByFilter(filterSet, cancellationToken)
         .Select(r => new RoleDto(r.Oid, r.Name, new List<RolePermissionDto>(r.RolePermission.Select(rp =>
            new RolePermissionDto(rp.PermissionOid ?? System.Guid.Empty))))));

      // A new, empty HashSet is passed in as the result argument, and userRoles is forwarded
      // unchanged.
      return ldapService.GetAuthentication(userName, userRoles, roleDtoList, result);
   }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.EfCore.Infrastructure.Persister.Contexts;
using Selratia.Auth.EfCore.Infrastructure.Persister.DbModels;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.Queries;

internal static class UserQueries
{
    /// <summary>
    /// Name and password both match regardless of case, by upper-casing both sides. Returns users
    /// only, with no groups loaded.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, string, string, IEnumerable<SelratiaUser>> ShallowColibriUsersByNameAndPassword =
        EF.CompileQuery(((SelratiaUserDbContext db, string name, string password) =>
            from singleUser in db.ColibriUsers.AsNoTracking()
            where string.Equals(singleUser.Name.ToUpper(), name.ToUpper()) &&
                  string.Equals(singleUser.Password.ToUpper(), password.ToUpper())
            select singleUser));

    /// <summary>
    /// Left joins down from user to group, role and permission keep a user who has none of them.
    /// Only the user is selected, so the same user repeats once per joined row and callers must
    /// de-duplicate.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, string, string, IEnumerable<SelratiaUser>> ColibriUsers =
        EF.CompileQuery(((SelratiaUserDbContext db, string name, string encryptedPw) =>
            from singleUser in db.ColibriUsers.AsNoTracking()
            where string.Equals(singleUser.Name.ToUpper(), name.ToUpper()) &&
                  string.Equals(singleUser.Password.ToUpper(), encryptedPw.ToUpper())
            join groupToUser in db.ColibriUsersGroups.AsNoTracking() on singleUser.Oid equals groupToUser.ColibriUserOid into groupToUserGrp
            from groupToUser in groupToUserGrp.DefaultIfEmpty()
            join userGroup in db.ColibriUserGroups.AsNoTracking() on groupToUser.ColibriUserGroupOid equals userGroup.Oid into userGroupGrp
            from userGroup in userGroupGrp.DefaultIfEmpty()
            join groupRole in db.ColibriUserGroupsRoles.AsNoTracking() on userGroup.Oid equals groupRole.ColibriUserGroupOid into groupRoleGrp
            from groupRole in groupRoleGrp.DefaultIfEmpty()
            join userRole in db.ColibriUserRoles.AsNoTracking() on groupRole.ColibriUserRoleOid equals userRole.Oid into roleGrp
            from userRole in roleGrp.DefaultIfEmpty()
            join rolePerm in db.ColibriUserRolesPermissions.AsNoTracking() on userRole.Oid equals rolePerm.ColibriUserRoleOid into permRoleGrp
            from rolePerm in permRoleGrp.DefaultIfEmpty()
            join userPerm in db.ColibriUserPermissions.AsNoTracking() on rolePerm.ColibriUserPermissionOid equals userPerm.Oid into permGrp
            from userPerm in permGrp.DefaultIfEmpty()
            select singleUser));
}

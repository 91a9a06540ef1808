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
    /// The name matches regardless of case, by upper-casing both sides; the encoded password must
    /// match exactly. Returns users only, with no groups loaded.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, string, string, IEnumerable<SelratiaUser>> ShallowColibriUsersByNameAndPassword =
        EF.CompileQuery(((SelratiaUserDbContext db, string name, string password) =>
            from singleUser in db.SelratiaUser.AsNoTracking()
            where string.Equals(singleUser.Name.ToUpper(), name.ToUpper()) &&
                  singleUser.Password == password
            select singleUser));

    /// <summary>
    /// Loads the user with its groups, their roles and the roles' permissions, so the repository can
    /// read them through the navigations; a user without any of them is still returned, once.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, string, string, IEnumerable<SelratiaUser>> ColibriUsers =
        EF.CompileQuery(((SelratiaUserDbContext db, string name, string encryptedPw) =>
            from singleUser in db.SelratiaUser.AsNoTracking()
                .Include(u => u.SelratiaUserGroupUser).ThenInclude(gu => gu.SelratiaUserGroupO)
                .ThenInclude(g => g.SelratiaUserGroupRole).ThenInclude(gr => gr.RoleO)
                .ThenInclude(r => r.RolePermission)
            where string.Equals(singleUser.Name.ToUpper(), name.ToUpper()) &&
                  singleUser.Password == encryptedPw
            select singleUser));
}

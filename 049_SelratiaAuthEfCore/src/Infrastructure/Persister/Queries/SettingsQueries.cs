/*
 * Compiled query returning a user's group settings rows: the user is found by upper-cased name,
 * then joined to Settings on the exact name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.EfCore.Infrastructure.Persister.Contexts;
using Selratia.Auth.EfCore.Infrastructure.Persister.DbModels;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.Queries;

internal static class SettingsQueries
{
    private const int GroupSettingsType = 0;

    /// <summary>
    /// Compiled once; an unknown name, or a user without settings rows of this type, yields an
    /// empty sequence.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, string, IEnumerable<Settings>> GetDefaultGroupSettingsByUserId =
        EF.CompileQuery(((SelratiaUserDbContext db, string name) =>
            from cu in db.SelratiaUser.AsNoTracking()
            where string.Equals(cu.Name.ToUpper(), name.ToUpper())
            join s in db.Settings.AsNoTracking() on cu.Name equals s.UserName
            where s.SettingsType == GroupSettingsType
            select s));
}

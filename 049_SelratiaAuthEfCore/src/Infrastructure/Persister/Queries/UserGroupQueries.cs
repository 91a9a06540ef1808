/*
 * Compiled async queries that take a given set of group oids. One returns the oid and name of the
 * groups carrying a chosen label, the other those labelled Colibri or carrying no label. Both run
 * without tracking and yield results as an async stream, so nothing is read until the caller
 * enumerates. An empty oid set yields no groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Entities.ColibriUser;
using Selratia.Auth.EfCore.Infrastructure.Persister.Contexts;
using Selratia.Auth.EfCore.Infrastructure.Persister.DbModels;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.Queries;

internal static class UserGroupQueries
{
    /// <summary>
    /// Inner join on labels: a group without a label of the requested type is left out, and a group
    /// appears once per matching label row, so two InkMatch rows give two results.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, HashSet<Guid>, ColibriUserGroupLabelType, IAsyncEnumerable<ColibriUserGroupAndName>>
        GetGroupsByLabelType =
            EF.CompileAsyncQuery((SelratiaUserDbContext db, HashSet<Guid> groupOids, ColibriUserGroupLabelType labelType) =>
                from userGroup in db.SelratiaUserGroup.AsNoTracking()
                join label in db.SelratiaUserGroupLabel.AsNoTracking() on userGroup.SelratiaUserGroupOid equals label.SelratiaUserGroupOid
                where groupOids.Contains(userGroup.SelratiaUserGroupOid) &&
                      label.Label == labelType
                select new ColibriUserGroupAndName(userGroup.SelratiaUserGroupOid, userGroup.Name));

    /// <summary>
    /// Keeps groups labelled Colibri plus groups with no label at all, each group once even when it
    /// has several labels.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, HashSet<Guid>, IAsyncEnumerable<ColibriUserGroupAndName>> GetGroupsByColibriLabelTypeAndUnLabeled =
        EF.CompileAsyncQuery((SelratiaUserDbContext db, HashSet<Guid> groupOids) =>
            from userGroup in db.SelratiaUserGroup.AsNoTracking()
            where groupOids.Contains(userGroup.SelratiaUserGroupOid) &&
                  (db.SelratiaUserGroupLabel.Any(label => label.SelratiaUserGroupOid == userGroup.SelratiaUserGroupOid && label.Label == ColibriUserGroupLabelType.Colibri) ||
                   !db.SelratiaUserGroupLabel.Any(ml => ml.SelratiaUserGroupOid == userGroup.SelratiaUserGroupOid))
            select new ColibriUserGroupAndName(userGroup.SelratiaUserGroupOid, userGroup.Name));
}

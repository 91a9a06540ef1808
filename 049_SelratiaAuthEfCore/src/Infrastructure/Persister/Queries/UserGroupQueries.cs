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
    /// Returns only groups from the given set that carry a label of the given type.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, HashSet<Guid>, ColibriUserGroupLabelType, IAsyncEnumerable<ColibriUserGroupAndName>>
        GetGroupsByLabelType =
            EF.CompileAsyncQuery((SelratiaUserDbContext db, HashSet<Guid> groupOids, ColibriUserGroupLabelType labelType) =>
                from userGroup in db.ColibriUserGroups.AsNoTracking()
                join label in db.ColibriUserGroupLabels.AsNoTracking() on userGroup.Oid equals label.ColibriUserGroupOid
                where groupOids.Contains(userGroup.Oid) &&
                      label.LabelType == labelType
                select new ColibriUserGroupAndName
                {
                    Oid = userGroup.Oid,
                    Name = userGroup.Name
                });

    /// <summary>
    /// Keeps groups labelled Colibri plus groups with no label at all. Grouping by Oid with First
    /// yields each group once even when it has several labels.
    /// </summary>
    public static readonly Func<SelratiaUserDbContext, HashSet<Guid>, IAsyncEnumerable<ColibriUserGroupAndName>> GetGroupsByColibriLabelTypeAndUnLabeled =
        EF.CompileAsyncQuery((SelratiaUserDbContext db, HashSet<Guid> groupOids) =>
            from userGroup in db.ColibriUserGroups.AsNoTracking()
            join label in db.ColibriUserGroupLabels.AsNoTracking() on userGroup.Oid equals label.ColibriUserGroupOid
            where groupOids.Contains(userGroup.Oid) && (label.LabelType == ColibriUserGroupLabelType.Colibri || !db.ColibriUserGroupLabels.Any(ml => ml.ColibriUserGroupOid == userGroup.Oid))
            group new ColibriUserGroupAndName
            {
                Oid = userGroup.Oid,
                Name = userGroup.Name
            } by userGroup.Oid
            into grp
            select grp.First());
}

/*
 * Filters a sequence of user groups down to those whose type is partner. Null entries are skipped
 * before the type check, so a sequence containing nulls can be passed in safely.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Biz.SearchBizServices {
    internal static class ColibriUserGroupSequenceExtensions {
        public static IEnumerable<ColibriUserGroup> Partners(
            this IEnumerable<ColibriUserGroup> groups
        ) {
            return groups.Where(group => group is { } && group.GetColibriUserGroupTypeOrDefault() == COLIBRIUSERGROUP_TYPE.PARTNER);
        }
    }
}

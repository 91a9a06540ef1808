using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries;

/// <summary>
/// Compiled queries against the PropertyTypeUserGroup link table
/// (PropertyTypeOid + UserGroupOid).
/// </summary>
public static class PropertyTypeUserGroupQueries
{
    /// <summary>
    /// All UserGroupOids that grant access to property types matching the given PropertyTypeId string.
    /// </summary>
    public static readonly Func<DbSearchContext, string, IEnumerable<Guid>> UserGroups 
        = EF.CompileQuery((DbSearchContext searchContext, string propertyTypeId) =>
            from link in searchContext.PropertyTypeUserGroups
            join type in searchContext.PropertyType on link.PropertyTypeOid equals type.PropertyTypeOid
            where type.PropertyTypeId == propertyTypeId
            select link.UserGroupOid);
}

/*
 * Holds two EF Core queries that are compiled once when the class initializes and reused with
 * whatever CustomPropertiesDbContext is passed in; both read enumerations by property type ID
 * without change tracking.
 */
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Queries;

/// <summary>
/// Compiled EF Core queries for Property Enumerations.
/// </summary>
public static class PropertyEnumerationQueries
{

  /// <summary>
  /// Single makes this throw unless exactly one row matches both the type ID and the value, so it
  /// does not return null for a missing row.
  /// </summary>
  public static readonly Func<CustomPropertiesDbContext, string, string, Task<PropertyEnumeration>> GetReadOnlyPropertyEnumerationByIdAndValue =
    EF.CompileAsyncQuery((CustomPropertiesDbContext context, string propertyTypeId, string internalValue) =>
      context.PropertyEnumerations
        .AsNoTracking()
        .Single(e => e.PropertyTypeId == propertyTypeId
            && e.PropertyValue == internalValue));

  /// <summary>
  /// Rows stream as the result is enumerated, so the context must stay open until enumeration
  /// finishes.
  /// </summary>
  public static readonly Func<CustomPropertiesDbContext, string, IAsyncEnumerable<PropertyEnumeration>> GetReadOnlyPropertyEnumerationsById =
    EF.CompileAsyncQuery((CustomPropertiesDbContext context, string propertyTypeId) =>
      context.PropertyEnumerations
        .AsNoTracking()
        .AsSplitQuery()
        .Where(e => e.PropertyTypeId == propertyTypeId));
}

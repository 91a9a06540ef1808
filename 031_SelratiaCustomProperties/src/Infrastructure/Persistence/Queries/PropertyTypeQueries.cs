/*
 * Builds read-only lookups of property types by the entity type constants stored in their
 * TableName column. One compiled query fetches a single type by exact name with its enumerations,
 * while the other builds an OR of LIKE patterns that treats TableName as a comma-separated list.
 */
using System.Linq.Expressions;
using Selratia.CustomProperties.Infrastructure.Persistence.Context;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Queries;

public static class PropertyTypeQueries
{
    /// <summary>
    /// Compiled once and reused; FirstOrDefault yields null when no TableName equals the constant
    /// exactly.
    /// </summary>
    public static readonly Func<CustomPropertiesDbContext, string, Task<PropertyType>> GetReadOnlyPropertyTypesById =
        EF.CompileAsyncQuery(
            (CustomPropertiesDbContext context, string entityTypeConstant) =>
                context.PropertyTypes
                    .Include(t => t.PropertyEnumerations)
                    .AsNoTracking()
                    .FirstOrDefault(t => t.TableName == entityTypeConstant)
        );

    /// <summary>
    /// Returns null rather than an empty query when no constants are given.
    /// </summary>
    public static IQueryable<PropertyType>? GetReadOnlyPropertyTypesByEntityTypeConstants(
        CustomPropertiesDbContext context,
        IEnumerable<string> entityTypeConstants
    )
    {
        Expression<Func<PropertyType, bool>>? combinedPredicate = null;

        foreach (var entityTypeConstant in entityTypeConstants)
        {
            // Wrapping both sides in ", " makes only whole entries match: ", Orders, Items, "
            // matches "%, Items, %" but not "%, Item, %".
            var pattern = $"%, {entityTypeConstant}, %";

            Expression<Func<PropertyType, bool>> predicate = pt =>
                EF.Functions.Like(", " + pt.TableName + ", ", pattern);

            // Invoke rebinds each new predicate to the first lambda's parameter, so the chain
            // stays one single-parameter lambda.
            combinedPredicate = combinedPredicate == null
                ? predicate
                : Expression.Lambda<Func<PropertyType, bool>>(
                    Expression.OrElse(combinedPredicate.Body,
                        Expression.Invoke(predicate, combinedPredicate.Parameters[0])),
                    combinedPredicate.Parameters[0]);
        }

        return combinedPredicate == null
            ? null
            : context.PropertyTypes.Where(combinedPredicate);
    }
}

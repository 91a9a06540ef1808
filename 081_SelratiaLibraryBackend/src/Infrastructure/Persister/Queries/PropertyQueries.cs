/*
 * Holds a precompiled Entity Framework query that loads the custom property definitions attached
 * to one table, each with its enumeration values. EF.CompileQuery lets the query be translated
 * once and reused for every call with a DbSearchContext and a table name. The results are turned
 * into DTOs by MappingExtensions.ToDto.
 */
using Microsoft.EntityFrameworkCore;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries;

/// <summary>
/// Enumeration values are loaded by a subquery correlated on PropertyTypeId inside the projection,
/// so each definition carries its own list, empty when it has none.
/// </summary>
public static class PropertyQueries
{
    /// <summary>
    /// The oid parameter is matched against TableName, so callers pass a table name. The result is
    /// an IEnumerable, so rows are read when it is enumerated, which must happen while the context
    /// is still usable. Null SortOrder, Private and Mandatory become 0, false and false, and
    /// DataType is cast to PropertyDataType unchecked, so an unmatched integer only fails later in
    /// MapCustomPropertiesTypeEnum.
    /// </summary>
    public static readonly Func<DbSearchContext, 
        string, 
        IEnumerable<CustomPropertyDefinition>> CustomPropertyDefinitions =
        EF.CompileQuery(
            (DbSearchContext context, string oid) =>
                context.PropertyType
                    .Where(x =>
                        x.TableName == oid)
                    .Select(x => new CustomPropertyDefinition()
                    {
                        PropertyTypeId = x.PropertyTypeId,
                        DisplayName = x.DefaultLabel,
                        CustomPropertiesType = (PropertyDataType)x.DataType,
                        MinValue = x.MinValue,
                        MaxValue = x.MaxValue,
                        RegEx = x.RegEx,
                        Label = x.DefaultLabel,
                        SortOrder = x.SortOrder ?? 0,
                        Private = x.Private ?? false,
                        Mandatory = x.Mandatory ?? false,
                        DefaultValue = x.DefaultValue,
                        ParentId = x.ParentId,
                        PropertyEnumerations = context.PropertyEnumeration
                            .Where(xx => xx.PropertyTypeId == x.PropertyTypeId)
                            .Select(xx => new PropertyEnumerationDefinition()
                            {
                                PropertyValue = xx.PropertyValue,
                                DisplayName = xx.Label,
                                SortOrder = xx.SortOrder ?? 0,
                                AllowedParentValuesRegEx = xx.AllowedParentValuesRegEx
                            })
                            .ToList()
                    })
        );
}

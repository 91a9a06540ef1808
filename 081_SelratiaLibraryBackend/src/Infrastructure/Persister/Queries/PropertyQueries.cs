using Microsoft.EntityFrameworkCore;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries;

public static class PropertyQueries
{
    /// <summary>
    /// Compiled once and shared across contexts. Returns all definitions attached to the given oid,
    /// each with its enumerations loaded by property type id.
    /// </summary>
    public static readonly Func<DbSearchContext, 
        string, 
        IEnumerable<CustomPropertyDefinition>> CustomPropertyDefinitions =
        EF.CompileQuery(
            (DbSearchContext context, string oid) =>
                context.MasterMetaModel
                    .Where(x =>
                        x.Oid == Guid.Parse(oid))
                    .Select(x => new CustomPropertyDefinition()
                    {
                        PropertyTypeId = x.PropertyTypeId,
                        DisplayName = x.DisplayName,
                        CustomPropertiesType = (PropertyDataType)(x.Type??0),
                        MinValue = x.MinValue,
                        MaxValue = x.MaxValue,
                        RegEx = x.RegEx,
                        Label = x.Label,
                        SortOrder = x.SortOrder,
                        Private = x.Private,
                        Mandatory = x.Mandatory,
                        DefaultValue = x.DefaultValue,
                        ParentId = x.ParentId,
                        PropertyEnumerations = context.MasterMetaPropertyEnum
                            .Where(xx => xx.PropertyTypeFk == x.PropertyTypeId)
                            .Select(xx => new PropertyEnumerationDefinition()
                            {
                                PropertyValue = xx.PropertyValue,
                                DisplayName = xx.DisplayName,
                                SortOrder = xx.SortOrder,
                                AllowedParentValuesRegEx = xx.AllowedParentValuesRegEx
                            })
                            .ToList()
                    })
        );
}

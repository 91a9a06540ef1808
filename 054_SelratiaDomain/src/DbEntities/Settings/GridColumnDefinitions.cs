using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

/// <summary>
/// Column layout for a single grid, keyed by property name.
/// </summary>
public class GridColumnDefinitions
{
    private Dictionary<string, GridColumnDefinitionModel> columnSettingsByPropertyName;
    /// <summary>
    /// The settings that define each colum.
    /// The key is the property name of the short list object.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoSe")]
    public Dictionary<string, GridColumnDefinitionModel> ColumnSettingsByPropertyName
    {
        // Lazily created so lookups never hit null, even after null is assigned.
        get => columnSettingsByPropertyName ??= new Dictionary<string, GridColumnDefinitionModel>();
        set => columnSettingsByPropertyName = value;
    }
}

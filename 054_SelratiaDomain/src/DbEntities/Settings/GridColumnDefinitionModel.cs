using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

/// <summary>
/// All members are nullable or reference types, so an absent value means the grid keeps its own
/// default.
/// </summary>
public class GridColumnDefinitionModel
{
    /// <summary>
    /// The width of the column.
    /// </summary>
    [ModelProperty(PropertyAlias = "Wi")]
    public string Width { get; set; }

    /// <summary>
    /// Flag if this column has been hidden. If null the column is visible.
    /// </summary>
    [ModelProperty(PropertyAlias = "Hi")]
    public bool? Hidden { get; set; }

    /// <summary>
    /// The sort direction for this column.
    /// </summary>
    [ModelProperty(PropertyAlias = "So")]
    public Tuple<string, int> Sort { get; set; }

    /// <summary>
    /// The position of this column.
    /// </summary>
    [ModelProperty(PropertyAlias = "Po")]
    public int? Position { get; set; }
}

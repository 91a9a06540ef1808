/*
 * Holds one set of file-based settings: port, connection string, user name, encrypted password,
 * recipe save path overrides, recipe age limit and three penalty weighting overrides. Each
 * property carries a ModelProperty alias that equals its own name.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.DORRORO.Colibri.Domain.Objects;

public class EvmeriaControlFileSetting
{
    [ModelProperty(PropertyAlias = "Port")]
    public int? Port { get; set; }
    [ModelProperty(PropertyAlias = "ConnectionString")]
    public string ConnectionString { get; set; }
    [ModelProperty(PropertyAlias = "ColibriUsername")]
    public string ColibriUsername { get; set; }
    [ModelProperty(PropertyAlias = "ColibriPasswordEncrypted")]
    public string ColibriPasswordEncrypted { get; set; }
    [ModelProperty(PropertyAlias = "RecipeSaveDestinationPathOverride")]
    public string RecipeSaveDestinationPathOverride { get; set; }
    [ModelProperty(PropertyAlias = "RecipeSavePathSchemaOverride")]
    public string RecipeSavePathSchemaOverride { get; set; }
    /// <summary>
    /// Stored as a string, so any conversion to a number is left to the code that reads it.
    /// </summary>
    [ModelProperty(PropertyAlias = "NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted")]
    public string NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted { get; set; }
    /// <summary>
    /// The three weighting overrides are nullable strings; null means no override is given.
    /// </summary>
    [ModelProperty(PropertyAlias = "DeltaEPenaltyWeightingOverride")]
    public string? DeltaEPenaltyWeightingOverride { get; set; }
    [ModelProperty(PropertyAlias = "BatchAdditionPenaltyWeightingOverride")]
    public string? BatchAdditionPenaltyWeightingOverride { get; set; }
    [ModelProperty(PropertyAlias = "MetamerismPenaltyWeightingOverride")]
    public string? MetamerismPenaltyWeightingOverride { get; set; }
}

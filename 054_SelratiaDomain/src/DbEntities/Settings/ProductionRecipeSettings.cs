/*
 * Two recipe save-path overrides, null until set, whose aliases match the same-named
 * ProductionAssessmentSettings properties.
 */
namespace Selratia.Domain.DbEntities.Settings;

using global::Selratia.Domain.Abstractions;

public class ProductionRecipeSettings
{
    [ModelProperty(PropertyAlias = "RecipeSaveDestinationPathOverride")]
    public string RecipeSaveDestinationPathOverride { get; set; }

    [ModelProperty(PropertyAlias = "RecipeSavePathSchemaOverride")]
    public string RecipeSavePathSchemaOverride { get; set; }
}

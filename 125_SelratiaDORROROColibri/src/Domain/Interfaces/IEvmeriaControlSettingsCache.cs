/*
 * Nullable settings that can be read and set in memory; their names match the override values in
 * IEvmeriaControlConfig.
 */
namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlSettingsCache
{
    string? RecipeDestinationPathOverride { get; set; }
    string? RecipeSavePathSchemaOverride { get; set; }
    int? NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted { get; set; }
    double? DeltaEPenaltyWeighting { get; set; }
    double? MetamerismPenaltyWeighting { get; set; }
    double? BatchAdditionPenaltyWeighting { get; set; }
}

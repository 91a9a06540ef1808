/*
 * Contract that reads and writes the module configuration as ten optional values. GetFromConfig
 * and SetInConfig take them in the same order, and WriteToCache is a separate call.
 */
namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlConfig
{
    /// <summary>
    /// The values are passed by position, so swapping two arguments of the same type, such as the
    /// double? weightings, still compiles.
    /// </summary>
    void GetFromConfig
    (
        out int? port,
        out string? connectionString,
        out string? colibriUserId,
        out string? colibriEncryptedPassword,
        out string? recipeSaveDestinationPathOverride,
        out string? recipeSavePathSchemaOverride,
        out int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted,
        out double? deltaEPenaltyWeightingOverride,
        out double? batchAdditionPenaltyWeightingOverride,
        out double? metamerismPenaltyWeightingOverride);

    void SetInConfig
    (
        int? port,
        string? connectionString,
        string? colibriUserId,
        string? colibriEncryptedPassword,
        string? recipeSaveDestinationPathOverride,
        string? recipeSavePathSchemaOverride,
        int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeletedOverride,
        double? deltaEPenaltyWeightingOverride,
        double? batchAdditionPenaltyWeightingOverride,
        double? metamerismPenaltyWeightingOverride);

    void WriteToCache();
}

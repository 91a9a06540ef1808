/*
 * Holds the recipe import options as an immutable record, given directly or taken from a
 * UserSettings instance.
 */
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Constants;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.ImportExportUI;

/// <summary>
/// Recipe import options taken from the user settings:
/// ImportRecipeOptions, ImportRecipeCorrect, ImportRecipeStandardMode, ImportNonColorantsAsFixed, ImportRecipeAmountMode, ImportRecipeUseOpticalDataForPrediction
/// </summary>
public record RecipeImportSettings(
    IMPORT_OPTIONS Options,
    bool Correct,
    IMPORT_STANDARD_MODE StandardMode,
    bool ImportNonColorantsAsFixed,
    IMPORT_AMOUNT_MODE AmountMode,
    bool ImportRecipeUseOpticalDataForPrediction
) {
    /// <summary>
    /// Reads the six settings once at construction; later changes to userSettings do not reach an
    /// existing record.
    /// </summary>
    public RecipeImportSettings(UserSettings userSettings) : this( userSettings.ImportRecipeOptions,
        userSettings.ImportRecipeCorrect,
        userSettings.ImportRecipeStandardMode,
        userSettings.ImportNonColorantsAsFixed,
        userSettings.ImportRecipeAmountMode,
        userSettings.ImportRecipeUseOpticalDataForPrediction)
    {
    }
}

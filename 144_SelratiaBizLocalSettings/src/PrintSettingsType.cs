/*
 * Lists the print settings kinds, numbered 0 to 12; each of the three report kinds is followed
 * directly by its two option variants.
 */
namespace Selratia.Biz.LocalSettings
{
    public enum PrintSettingsType
    {
        /// <summary>
        /// Each value is set explicitly, so moving a member keeps its number.
        /// </summary>
        PrintSettingsRecipe = 0,
        PrintSettingsQc = 1,
        PrintSettingsStandardReport = 2,
        PrintSettingsStandardReportOption1 = 3,
        PrintSettingsStandardReportOption2 = 4,
        PrintSettingsRecipeReport = 5,
        PrintSettingsRecipeReportOption1 = 6,
        PrintSettingsRecipeReportOption2 = 7,
        PrintSettingsDispenserRecipe = 8,
        PrintSettingsDispenserLabel = 9,
        PrintSettingsQcReport = 10,
        PrintSettingsQcReportOption1 = 11,
        PrintSettingsQcReportOption2 = 12,
    }
}

/*
 * Names the admin settings pages by fixed integer values from 0 to 22, one value per page.
 */
namespace Selratia.Domain.Constants;

/// <summary>
/// The admin settings pages; GlobalSettingsType holds the display name and permissions of each.
/// </summary>
public enum GlobalSettingsTypeEnum
{
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting members leaves the existing
    /// numbers alone. A new page takes the next free number, 23. Renumbering a member changes what
    /// any stored integer maps to.
    /// </summary>
    ColorQualityGeneralSettings = 0,
    ColorQualityVisibilitySettings = 1,
    ColorQualityDefaultJobInformation = 2,
    ColorQualityDefaultTarget = 3,
    ColorQualityDefaultCondition = 4,
    ColorQualityDefaultLimit = 5,
    ColorQualityDefaultDisplay = 6,
    ColorQualityReportTemplateDefaultInformation = 7,
    ColorQualityReportTemplateDefaultHeader = 8,
    ColorQualityReportTemplateDefaultFooter = 9,
    ColorQualityReportTemplateDefaultLayout = 10,
    EditThicknessDefinitions = 11,
    EditAniloxRollers = 12,
    EditAbsorbencyDefinitions = 13,
    EditIngredientCombiLists = 14,
    EditStorageConfiguration = 15,
    EditCustomProperties = 16,
    CxfSettings = 17,
    B01Settings = 18,
    DatabaseDefaultSettings = 19,
    CorrectionWorkflowSettings = 20,
    ProductionRecipeSettings = 21,
    GlobalMaintenanceMessageSettings = 22
}

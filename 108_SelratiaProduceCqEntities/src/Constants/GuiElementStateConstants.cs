/*
 * Compile-time default visibility states for screen elements, each HIDDEN, DISABLED or ENABLED.
 * Because these are const, their values are copied into calling assemblies at compile time, so a
 * change here reaches other assemblies only after they are rebuilt.
 */
namespace Selratia.Produce.Cq.Entities.Constants;

public class GuiElementStateConstants
{
    /// <summary>
    /// Job summary and memo fields default to read-only DISABLED, while the job information id is
    /// HIDDEN.
    /// </summary>
    public const GuiElementStateEnum DefaultEditableJobCustomPropertiesSummaryState = GuiElementStateEnum.DISABLED;
    public const GuiElementStateEnum DefaultEditableJobMemoSummaryState = GuiElementStateEnum.DISABLED;
    public const GuiElementStateEnum DefaultEditableJobInformationIdState = GuiElementStateEnum.HIDDEN;
    public const GuiElementStateEnum DefaultEditableJobInformationMemoState = GuiElementStateEnum.DISABLED;
    /// <summary>
    /// Substrate, measurement limits, TVI nominal, manual density, target editing and shade
    /// selection all start HIDDEN.
    /// </summary>
    public const GuiElementStateEnum DefaultJobSubstrateState = GuiElementStateEnum.HIDDEN;
    public const GuiElementStateEnum DefaultTargetJobMeasurementLimitsState = GuiElementStateEnum.HIDDEN;
    public const GuiElementStateEnum DefaultTviNominalState = GuiElementStateEnum.HIDDEN;
    public const GuiElementStateEnum DefaultManualDensityState = GuiElementStateEnum.HIDDEN;
    public const GuiElementStateEnum DefaultEditTargetState = GuiElementStateEnum.HIDDEN;
    public const GuiElementStateEnum DefaultSelectShadeState = GuiElementStateEnum.HIDDEN;
    /// <summary>
    /// Every CMYK patch definition source button, the nominal TVI and SCTV entries and job settings
    /// default to ENABLED.
    /// </summary>
    public const GuiElementStateEnum DefaultCmykPatchDefinitionMeasurementButtonState = GuiElementStateEnum.ENABLED;
    public const GuiElementStateEnum DefaultCmykPatchDefinitionCxFImportButtonState = GuiElementStateEnum.ENABLED;
    public const GuiElementStateEnum DefaultCmykPatchDefinitionDatabaseImportButtonState = GuiElementStateEnum.ENABLED;
    public const GuiElementStateEnum DefaultCmykPatchDefinitionCieLabButtonState = GuiElementStateEnum.ENABLED;
    public const GuiElementStateEnum DefaultNominalTviState = GuiElementStateEnum.ENABLED;
    public const GuiElementStateEnum DefaultNominalSctvState = GuiElementStateEnum.ENABLED;
    public const GuiElementStateEnum DefaultJobSettingsState = GuiElementStateEnum.ENABLED;
}

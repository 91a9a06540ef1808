/*
 * Declares per-step validation for a ColorQuality wizard. Each step check returns a boolean, and
 * most also output a list of ColibriWarning. AreAllStepsValid reports an invalid step through a
 * nullable out parameter, and AreLayoutSettingsValid returns only a boolean.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services.Job;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Validation for the ColorQuality wizard UI steps.
/// </summary>
public interface IColorQualityUiValidationService
{
    bool AreAllStepsValid(ColorQuality colorQuality, out ColorQualityWizardStepEnumeration? invalidStep);

    /// <summary>
    /// Besides the warnings, reports separately whether the job type and the job name are valid.
    /// </summary>
    bool IsJobInformationStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings,
        out bool jobTypeIsValid, out bool jobNameIsValid);

    bool IsConditionStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    bool IsLimitsStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    /// <summary>
    /// Also outputs a dictionary, keyed by Guid, of invalid-measurement information for the strip
    /// chart.
    /// </summary>
    bool IsStripChartStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings,
        out Dictionary<Guid, IStripChartInvalidInformation> invalidMeasurements);

    /// <summary>
    /// Checks a single measurement, given flags for membership in an invalid group and for template
    /// use, and returns nullable invalid-measurement information.
    /// </summary>
    IStripChartInvalidInformation? ValidateStripChartStepJobMeasurement(JobMeasurement jobMeasurement,
        bool isMemberOfAnInvalidGroup, bool isTemplate);

    bool IsSingleAndMultiTargetStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    bool IsSingleAndMultiTargetSelectionWithAveragingStepValid(ColorQuality colorQuality,
        out List<ColibriWarning> warnings);

    /// <summary>
    /// Also outputs a flag indicating whether the colormatch template is not valid.
    /// </summary>
    bool IsRecipeStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings,
        out bool isColormatchTemplateNotValid);

    bool IsDisplayStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    bool AreLayoutSettingsValid(ColorQuality colorQuality);
}

using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Contains various validation logic for ColorQuality entity. This interface is for non-UI specific validation.
/// UI specific validation (Wizard) is in IColorQualityUiValidationService.
/// </summary>
public interface IColorQualityValidationService
{
    /// <summary>
    /// Each check returns true when valid, and fills warnings with the reasons when it fails.
    /// </summary>
    bool HasValidJobType(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    bool HasValidJobName(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    bool HasValidCustomProperties(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    /// <summary>
    /// True when the color quality has at least one condition.
    /// </summary>
    bool HasAtLeastOneCondition(ColorQuality colorQuality);

    /// <summary>
    /// Checks each condition, not only whether any exist.
    /// </summary>
    bool AreConditionsValid(ColorQuality colorQuality, out List<ColibriWarning> warnings);

    /// <summary>
    /// Check whether the new condition name already exists in the list of conditions.
    /// </summary>
    /// <param name="jobConditions"></param>
    /// <param name="conditionName"></param>
    /// <returns></returns>
    bool ContainsAlreadyAConditionWithTheSameNewConditionName(IList<JobCondition> jobConditions,
        string conditionName);

    /// <summary>
    /// Check whether the new condition already exists in the list of conditions.
    /// </summary>
    bool ContainsAlreadyAConditionWhichFitsTheGivenCondition(
        IList<JobCondition> jobConditions, JobCondition newCondition);
}

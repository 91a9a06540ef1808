using Selratia.Domain;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Architecture;

namespace Selratia.Services.Job;

/// <summary>
/// Each check returns true when the job passes and hands back a fresh warnings list, empty on
/// success, so callers can run every check and merge the results.
/// </summary>
public class ColorQualityValidationService : IColorQualityValidationService
{
    public ColorQualityValidationService(
        IColibriLoggerSingleton log,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        ICustomPropertyBizService customPropertyBizService)
    {
        this.log = log;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        this.customPropertyBizService = customPropertyBizService;
    }
    private readonly IColibriLoggerSingleton log;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    private readonly ICustomPropertyBizService customPropertyBizService;

    public bool HasValidJobType(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof (HasValidJobType));
        warnings = [];
        // Any job type other than none is accepted; only the unset value yields a warning.
        if (colorQuality.JobTypeEnum != Selratia.Domain.Constants.JobTypeEnum.Undefined)
        {
            return true;
        }

        log.DebugFormat("JobType is not valid. Was '{0}'.", colorQuality.JobTypeEnum);
                warnings.Add(new ColibriWarning
                {
                    //No valid Job Type defined.
                    Name = LiteralsResx.Validation,
                    Description = LiteralsResx.JobTypeMissing
                });
                return false;
            }

    public bool HasValidJobName(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof (HasValidJobName));
        warnings = [];
        // A missing name only fails when the template data marks the job name as mandatory; an
        // empty string counts as missing, whitespace does not.
        if (colorQuality.Settings.TemplateData.JobNameMandatory && string.IsNullOrEmpty(colorQuality.Name))
        {
            log.Debug("Name is mandatory but is empty.");
                    warnings?.Add(new ColibriWarning
                    {
                        //No valid Job Name.
                        Name = LiteralsResx.Validation,
                        Description = LiteralsResx.NameIsMandatoryAndMustBeFilled
                    });
                    return false;
                }

                return true;
            }

    public bool HasValidCustomProperties(ColorQuality colorQuality,
        out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof (HasValidCustomProperties));
        warnings = [];
        // Templates skip custom property validation entirely and always pass with no warnings.
        if (colorQuality.IsTemplate)
        {
            return true;
        }

        var invalidProperties = colorQuality.GetInvalidPropertiesAsWarnings(
            selratiaClaimsPrincipalProvider, customPropertyBizService);

        warnings?.AddRange(invalidProperties);

        // The result follows the number of warnings returned, so one warning per invalid property
        // means any invalid property fails the job.
        return invalidProperties.Count == 0;
    }

    /// <summary>
    /// Checks if the color conditions are valid.
    /// </summary>
    /// <param name="colorQuality">The color quality.</param>
    /// <param name="warnings">The warnings.</param>
    /// <returns></returns>
    public bool AreConditionsValid(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(AreConditionsValid));
        warnings = [];
        // With no conditions the duplicate checks are not run, since both require a non-empty
        // condition list and would throw.
        if (!HasAtLeastOneCondition(colorQuality))
        {
            warnings.Add(new ColibriWarning
            {
                //No color conditions defined.
                Name = LiteralsResx.NoCondition,
                Description = LiteralsResx.NoConditionDefined
            });
            return false;
        }

        // Both duplicate checks always run so the caller receives name and parameter warnings
        // together rather than stopping at the first failure.
        var hasDuplicateNames = HasDuplicateConditionNames(colorQuality, out var duplicateNameWarnings);
        warnings.AddRange(duplicateNameWarnings);
        var hasDuplicateParameters = HasDuplicateConditionParameters(colorQuality, out var duplicateParamWarnings);
        warnings.AddRange(duplicateParamWarnings);
        return !hasDuplicateNames && !hasDuplicateParameters;
    }

    /// <summary>
    /// Determines whether this instance has duplicate color condition names.
    /// </summary>
    /// <param name="colorQuality">The color quality.</param>
    /// <param name="warnings">The warnings.</param>
    /// <returns>
    /// 	<c>true</c> if this instance has duplicate color condition names; otherwise <c>false</c>.
    /// </returns>
    private bool HasDuplicateConditionNames(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(HasDuplicateConditionNames));
        Check.ArgumentListIsNotNullOrEmpty(colorQuality.Conditions, nameof(colorQuality.Conditions), nameof(HasDuplicateConditionNames));
        warnings = [];
        if (colorQuality.Conditions.Count == 1)
        {
            return false;
        }

        // Skipping the first item of each group lists every extra occurrence, so names A, A, A, B
        // report "A,A", and the whole set goes into one warning. Names are compared with the
        // default ordinal string equality.
        var duplicateNames = colorQuality.Conditions.Select(x => x.Name).GroupBy(x => x).SelectMany(g => g.Skip(1))
            .ToList();
        if (!duplicateNames.Any())
        {
            return false;
        }

        warnings.Add(new ColibriWarning
        {
            //Found duplicate color condition names
            Name = LiteralsResx.DUPLICATE,
            Description = string.Format(LiteralsResx.FoundDuplicateVConditionNames0, string.Join(",", duplicateNames))
        });
        return true;
    }

    /// <summary>
    /// Determines whether [contains already A condition with the same new condition name] [the specified job conditions].
    /// </summary>
    /// <param name="jobConditions">The job conditions.</param>
    /// <param name="conditionName">Name of the condition.</param>
    /// <returns>
    /// 	<c>true</c> if [contains already A condition with the same new condition name] [the specified job conditions]; otherwise, <c>false</c>.
    /// </returns>
    public bool ContainsAlreadyAConditionWithTheSameNewConditionName(IList<JobCondition> jobConditions,
        string conditionName)
    {
        // Both arguments are checked up front, so an empty list or a blank name throws rather than
        // returning false.
        Check.ArgumentListIsNotNullOrEmpty(jobConditions, nameof(jobConditions), nameof(ContainsAlreadyAConditionWithTheSameNewConditionName));
        Check.ArgumentStringIsNotNullOrWhiteSpace(conditionName, nameof(conditionName), nameof(ContainsAlreadyAConditionWithTheSameNewConditionName));
        var actualConditionWithTheSameName = jobConditions.FirstOrDefault(x => x.Name == conditionName);
        return actualConditionWithTheSameName != null;
    }

    /// <summary>
    /// Determines whether this instance has duplicate color conditions.
    /// </summary>
    /// <param name="colorQuality">The color quality.</param>
    /// <param name="warnings">The warnings.</param>
    /// <returns>
    /// 	<c>true</c> if this instance has duplicate color conditions; otherwise <c>false</c>.
    /// </returns>
    private static bool HasDuplicateConditionParameters(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(HasDuplicateConditionParameters));
        Check.ArgumentListIsNotNullOrEmpty(colorQuality.Conditions, nameof(colorQuality.Conditions), nameof(HasDuplicateConditionParameters));
        warnings = [];
        if (colorQuality.Conditions.Count == 1)
        {
            return false;
        }

        var hasDuplicatesOfParameters = false;
        var count = colorQuality.Conditions.Count;
        for (var index1 = 0; index1 < count; index1++)
        {
            // The last index has no later partner, so the outer loop stops one short.
            if (index1 + 1 >= count)
            {
                break;
            }

            var condition1 = colorQuality.Conditions[index1];
            // Starting the inner loop after index1 compares each unordered pair once, giving
            // count*(count-1)/2 comparisons, for example 6 for four conditions.
            for (var index2 = index1 + 1; index2 < count; index2++)
            {
                var condition2 = colorQuality.Conditions[index2];
                // Two conditions count as duplicates only when each fits the other's filter;
                // one-way fitting, such as a narrower condition inside a broader one, is allowed.
                if (!condition1.FitsFilter(condition2) || !condition2.FitsFilter(condition1))
                {
                    continue;
                }

                hasDuplicatesOfParameters = true;
                // A warning is added for every overlapping pair, so three mutually overlapping
                // conditions produce three warnings.
                warnings.Add(new ColibriWarning
                {
                    //Found at least two color conditions with same parameters definition
                    Name = LiteralsResx.DUPLICATE,
                    Description = string.Format(LiteralsResx.FoundDuplicateConditions0and1, condition1.Name, condition2.Name)
                });
            }
        }

        return hasDuplicatesOfParameters;
    }

    /// <summary>
    /// Determines whether [contains already A condition which fits the given condition] [the specified new condition].
    /// </summary>
    /// <param name="jobConditions">The job conditions.</param>
    /// <param name="newCondition">The new condition.</param>
    /// <returns>
    /// 	<c>true</c> if [contains already A condition whch fits the given condition] [the specified new condition]; otherwise, <c>false</c>.
    /// </returns>
    public bool ContainsAlreadyAConditionWhichFitsTheGivenCondition(
        IList<JobCondition> jobConditions,
        JobCondition newCondition)
    {
         // Uses the same two-way fit rule as the parameter duplicate check so that adding a
         // condition and validating the job agree.
         return jobConditions.Any(condition2 => newCondition.FitsFilter(condition2) && condition2.FitsFilter(newCondition));
    }

    public bool HasAtLeastOneCondition(ColorQuality colorQuality)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof (HasAtLeastOneCondition));
        // A null condition list is treated the same as an empty one.
        return (colorQuality.Conditions != null) && colorQuality.Conditions.Any();
    }
}

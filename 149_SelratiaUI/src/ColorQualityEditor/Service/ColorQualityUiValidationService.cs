/*
 * Checks a color-quality job step by step for a wizard UI, handing field-level checks to injected
 * domain validation services and collecting ColibriWarning objects that describe each problem.
 * AreAllStepsValid runs the step checks in wizard order and reports only the first failing step.
 * The target step dispatches on the job type to one of three validators. The strip-chart validator
 * first records individually invalid measurements in a dictionary keyed by Oid. It then groups
 * primary and spot-color measurements under their fulltone and marks members of rule-breaking
 * groups in that same dictionary. The instance holds only the injected services, and every call
 * builds its own lists and dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.ColorQualityEditor.Service;


/// <summary>
/// Service in charge of checking whether an ColorQuality is valid or not.
/// </summary>
public class ColorQualityUiValidationService : IColorQualityUiValidationService
{
    #region Private members

    /// <summary>
    /// Used for a debug message when a target has no recipe and for an error when a layout tab type
    /// is unknown.
    /// </summary>
    private readonly IColibriLoggerSingleton log;
    /// <summary>
    /// Used only by ValidateStripChartStepJobMeasurement for the per-measurement ink, measurement
    /// and custom-property checks.
    /// </summary>
    private readonly ICmykJobMeasurementValidationService cmykJobMeasurementValidationService;
    /// <summary>
    /// Supplies the job-information and condition checks; these step methods only merge or forward
    /// its results.
    /// </summary>
    private readonly IColorQualityValidationService colorQualityValidationService;
    /// <summary>
    /// Passed through, together with customPropertyBizService, to GetInvalidPropertiesAsWarnings
    /// for each target measurement.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private readonly ICustomPropertyBizService customPropertyBizService;

    #endregion


    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="log">Instance of the <see cref="IColibriLoggerSingleton"/></param>
    /// <param name="cmykJobMeasurementValidationService">Service in charge of validating CMYK job measurements.</param>
    /// <param name="colorQualityValidationService">Service in charge of providing methods to validate the ColorQuality object.</param>
    /// <param name="colibriClaimsPrincipalProvider">Instance of the <see cref="IColibriClaimsPrincipalProvider"/>.</param>
    /// <param name="customPropertyBizService">Instance of the <see cref="ICustomPropertyBizService"/>.</param>
    public ColorQualityUiValidationService(
        IColibriLoggerSingleton log,
        ICmykJobMeasurementValidationService cmykJobMeasurementValidationService,
        IColorQualityValidationService colorQualityValidationService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        ICustomPropertyBizService customPropertyBizService)
    {
        // The dependencies are stored as given with no null checks, so a missing service only
        // shows up when a method that uses it runs.
        this.log = log;
        this.cmykJobMeasurementValidationService = cmykJobMeasurementValidationService;
        this.colorQualityValidationService = colorQualityValidationService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.customPropertyBizService = customPropertyBizService;
    }


    /// <summary>
    /// Checks validation for all wizard steps.
    /// </summary>
    /// <param name="colorQuality">ColorQuality to validate.</param>
    /// <param name="invalidStep">If method returns false, invalidStep contains the first invalid step.</param>
    /// <returns>True if all steps are valid; false otherwise.</returns>
    public bool AreAllStepsValid(ColorQuality colorQuality, out ColorQualityWizardStepEnumeration? invalidStep)
    {
        // This runs before any step because the step methods dereference colorQuality without
        // guarding it themselves.
        Check.NullCheck(colorQuality, nameof(colorQuality), nameof(AreAllStepsValid));

        // Steps are checked in wizard order and the first failure returns at once, so later steps
        // are never evaluated. Each step's warnings are discarded here; the caller learns only
        // which step failed. For example, if job information passes but conditions fail,
        // invalidStep is Conditions and the target step is never run.
        if (false == IsJobInformationStepValid(colorQuality, out _, out _, out _))
        {
            invalidStep = ColorQualityWizardStepEnumeration.JobInformation;
            return false;
        }

        if (false == IsConditionStepValid(colorQuality, out _))
        {
            invalidStep = ColorQualityWizardStepEnumeration.Conditions;
            return false;
        }

        // Unlike the other steps, IsTargetStepValid can throw instead of returning false when the
        // job type is Undefined or not handled by its switch.
        if (false == IsTargetStepValid(colorQuality))
        {
            invalidStep = ColorQualityWizardStepEnumeration.Targets;
            return false;
        }

        if (false == IsRecipeStepValid(colorQuality, out _, out _))
        {
            invalidStep = ColorQualityWizardStepEnumeration.Recipe;
            return false;
        }

        if (false == IsLimitsStepValid(colorQuality, out _))
        {
            invalidStep = ColorQualityWizardStepEnumeration.Limits;
            return false;
        }

        if (false == IsDisplayStepValid(colorQuality, out _))
        {
            invalidStep = ColorQualityWizardStepEnumeration.Display;
            return false;
        }

        // invalidStep is null only when every step passed.
        invalidStep = null;
        return true;
    }


    /// <summary>
    /// Checks validation for Job Information (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <returns></returns>
    public bool IsJobInformationStepValid(
        ColorQuality colorQuality,
        out List<ColibriWarning> warnings,
        out bool jobTypeIsValid,
        out bool jobNameIsValid)
    {
        // All three checks run even when an earlier one fails, so a single call collects warnings
        // for every failing field. The two separate flags let the caller mark the job type and the
        // job name individually. The custom-property result affects only the return value.
        warnings = new List<ColibriWarning>();

        jobTypeIsValid = colorQualityValidationService
            .HasValidJobType(colorQuality, out var jobTypeWarnings);
        warnings.AddRange(jobTypeWarnings);

        jobNameIsValid = colorQualityValidationService
            .HasValidJobName(colorQuality, out var jobNameWarnings);
        warnings.AddRange(jobNameWarnings);

        var customPropertiesAreValid = colorQualityValidationService.HasValidCustomProperties(
            colorQuality, out var customPropertiesWarnings);
        warnings.AddRange(customPropertiesWarnings);

        return jobTypeIsValid && jobNameIsValid && customPropertiesAreValid;
    }


    /// <summary>
    /// Checks validation for Condition step (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <returns></returns>
    public bool IsConditionStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        // Pure delegation: both the result and the warnings come straight from the domain
        // validation service.
        return colorQualityValidationService.AreConditionsValid(colorQuality, out warnings);
    }


    /// <summary>
    /// Checks validation for Target step (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <param name="colorQuality"></param>
    /// <returns></returns>
    private bool IsTargetStepValid(ColorQuality colorQuality)
    {
        // This list serves only as the out target for the chosen validator; its warnings are
        // dropped, and only the bool leaves this method.
        var warnings = new List<ColibriWarning>();

        // Colorimetric correction jobs use the plain target check, colormatch correction jobs add
        // the over-black rules, and colorimetric control jobs use the strip-chart rules.
        switch (colorQuality.JobTypeEnum)
        {
            case JobTypeEnum.Undefined:
                // An undefined job type is reported by throwing rather than by returning false.
                throw new UndefinedJobTypeException();

            case JobTypeEnum.SingleColorimetricColorCorrection:
            case JobTypeEnum.MultipleColorimetricColorCorrectionWithFixedStandard:
                return IsSingleAndMultiTargetStepValid(colorQuality, out warnings);

            case JobTypeEnum.SingleColormatchColorCorrection:
            case JobTypeEnum.MultipleColormatchColorCorrectionWithFixedStandard:
                return IsSingleAndMultiTargetSelectionWithAveragingStepValid(colorQuality, out warnings);

            case JobTypeEnum.SingleColorimetricColorControl:
            case JobTypeEnum.MultipleColorimetricColorControl:
                return IsStripChartStepValid(colorQuality, out warnings, out _);

            case JobTypeEnum.MultidensityColorControl:
                throw new NotImplementedException();

            default:
                throw new ArgumentOutOfRangeException(nameof(colorQuality.JobTypeEnum), colorQuality.JobTypeEnum, "Unknown job-type.");
        }
    }


    /// <summary>
    /// Validates an step for <see cref="JobTypeEnum.SingleColorimetricColorControl"/> or <see cref="JobTypeEnum.MultipleColorimetricColorControl"/>.
    /// </summary>
    /// <param name="jobMeasurement"></param>
    /// <param name="isMemberOfAnInvalidGroup"></param>
    /// <param name="isTemplate"></param>
    /// <returns></returns>
    public IStripChartInvalidInformation ValidateStripChartStepJobMeasurement(JobMeasurement jobMeasurement, bool isMemberOfAnInvalidGroup, bool isTemplate)
    {
        // The ink definition is always checked. For templates, the `||` short-circuits the
        // measurement and custom-property checks, so those count as valid. The flags are inverted
        // because StripChartInvalidInformation stores invalidity. For example, a template with a
        // bad ink definition yields (true, false, false, isMemberOfAnInvalidGroup).
        var inkDefinitionValid = cmykJobMeasurementValidationService.IsInkDefinitionValid(jobMeasurement);
        var measurementValid = isTemplate || cmykJobMeasurementValidationService.HasValidMeasurement(jobMeasurement);
        var customPropertiesValid = isTemplate || cmykJobMeasurementValidationService.AreCustomPropertiesValid(jobMeasurement);
        return new StripChartInvalidInformation(!inkDefinitionValid, !measurementValid, !customPropertiesValid, isMemberOfAnInvalidGroup);
    }


    /// <summary>
    /// Checks validation for SingleColorimetricColorCorrection or MultipleColorimetricColorCorrectionWithFixedStandard target step (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <param name="colorQuality"></param>
    /// <returns></returns>
    public bool IsSingleAndMultiTargetStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(IsSingleAndMultiTargetStepValid));

        warnings = new List<ColibriWarning>();

        // Templates skip every check; the warning list stays empty, so a template always returns
        // true.
        if (colorQuality.IsTemplate is false)
        {
            if (colorQuality.JobType.IsCorrection)
            {
                // A correction job without a substrate returns at once with a single warning, so
                // no target warnings are collected in that case.
                if (false == colorQuality.HasSubstrate())
                {
                    warnings.Add(new ColibriWarning{ Name = LiteralsResx.WARNING, Description = LiteralsResx.MissingSubstrate });
                    return false;
                }
            }

            // If no target is defined.
            if ((null == colorQuality.Target?.Measurements) || (false == colorQuality.Target.Measurements.Any()))
            {
                // A missing or empty target list produces a warning that makes the result false,
                // but no early return.
                warnings.Add(new ColibriWarning { Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidNoTarget });
            }
            else
            {
                // Check if more than one target is defined but Single-Target-Option is On
                if (colorQuality.Settings.TemplateData.SingleTargetJob && (1 < colorQuality.Target.Measurements.Count))
                {
                    warnings.Add(new ColibriWarning { Name = LiteralsResx.WARNING, Description = LiteralsResx.SingleTargetJobOptionEnabledWithManyTargetsDefined });
                }

                foreach (var measurement in colorQuality.Target.Measurements)
                {
                    // Null entries in the measurement list are skipped rather than reported.
                    if (null != measurement)
                    {
                        warnings.AddRange(measurement.GetInvalidPropertiesAsWarnings(colibriClaimsPrincipalProvider, customPropertyBizService));
                    }
                }
            }
        }

        // Validity means an empty warning list, so entries named WARNING make the step invalid
        // just as INVALID ones do.
        return !warnings.Any();
    }


    /// <summary>
    /// Checks validation for SingleColormatchColorCorrection or MultipleColormatchColorCorrectionWithFixedStandard Target with Averaging step (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <param name="colorQuality"></param>
    /// <returns></returns>
    public bool IsSingleAndMultiTargetSelectionWithAveragingStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(IsSingleAndMultiTargetSelectionWithAveragingStepValid));

        warnings = new List<ColibriWarning>();

        // The plain target check runs first and its warnings become this method's list. Its bool
        // result is ignored because validity is worked out again from the combined list at the
        // end.
        IsSingleAndMultiTargetStepValid(colorQuality, out warnings);

        if (colorQuality.IsTemplate is false)
        {
            // The over-black rules apply only to non-templates with the option on. A null Settings
            // or TemplateData counts as off.
            if (colorQuality.Settings?.TemplateData?.OverBlackMeasurementMandatory is true)
            {
                // A missing target gives an empty loop; the base check has already warned about
                // it. The loop breaks after the first missing over-black reading,
                // so the warning appears once.
                foreach (var measurement in colorQuality.Target?.Measurements ?? Enumerable.Empty<JobMeasurement>())
                {
                    if (measurement.HasOverBlackMeasurement is false)
                    {
                        warnings.Add(new ColibriWarning { Name = LiteralsResx.WARNING, Description = LiteralsResx.TargetNeedsOverWhiteAndOverBlackMeasurements });
                        break;
                    }
                }

                // The substrate is checked separately from the targets, so one call can add both
                // over-black warnings.
                if (colorQuality.Substrate is not null)
                {
                    if (colorQuality.Substrate.HasOverBlackMeasurement is false)
                    {
                        warnings.Add(new ColibriWarning { Name = LiteralsResx.WARNING, Description = LiteralsResx.SubstrateNeedsOverWhiteAndOverBlackMeasurements });
                    }
                }
            }
        }

        // For example, a base check with no warnings plus one target lacking an over-black reading
        // gives one warning and a result of false.
        return !warnings.Any();
    }


    /// <summary>
    /// Checks validation for Recipe step (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <returns></returns>
    public bool IsRecipeStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings, out bool isColormatchTemplateNotValid)
    {
        // Only correction jobs that have a target are checked; every other job passes this step
        // with no warnings.
        warnings = new List<ColibriWarning>();

        // Recipe step is only applicable to Colorimetric and Colormatch jobs
        if (colorQuality.JobType.IsCorrection && colorQuality.Target is not null)
        {
            // The first spot-color or single/multi measurement without a recipe stops the scan. It
            // produces one warning naming that target and a debug log with its Id and Oid, and it
            // sets the out flag. The out flag must be assigned on both exits, which is why it is
            // also set to false further down.
            foreach (var jobMeasurement in colorQuality.Target.GetSingleMultiOrSpotColorMeasurements())
            {
                if (jobMeasurement.MeasurementRecipe is null)
                {
                    isColormatchTemplateNotValid = true;
                    log.DebugFormat("Missing recipe object on target '{0}' ({1}).", jobMeasurement.Id, jobMeasurement.Oid);
                    warnings.Add(new ColibriWarning { Name = LiteralsResx.WARNING, Description = string.Format(LiteralsResx.MissingRecipeForTarget0, jobMeasurement.Name) });
                    return false;
                }
            }
        }

        isColormatchTemplateNotValid = false;
        return true;
    }


    /// <summary>
    /// Checks validation for Limits step (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <returns></returns>
    public bool IsLimitsStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        warnings = new List<ColibriWarning>();

        return true;
    }


    /// <summary>
    /// Checks validation for Display step (ColorQualityWizardStepEnumeration step).
    /// </summary>
    /// <returns></returns>
    public bool IsDisplayStepValid(ColorQuality colorQuality, out List<ColibriWarning> warnings)
    {
        warnings = new List<ColibriWarning>();

        // Layout validity is computed for every job type, but the warning is added only for
        // correction jobs. A non-correction job whose layout fails the basic checks, such as
        // having no tabs, therefore returns false with an empty warning list.
        var layoutIsValid = AreLayoutSettingsValid(colorQuality);

        if (false == layoutIsValid)
        {
            // Invalid layout is only relevant for Mixing Job Types
            if (colorQuality.JobType.IsCorrection)
            {
                warnings.Add(new ColibriWarning { Name = LiteralsResx.INVALID, Description = LiteralsResx.FormulationGridAndRecipeHistoryMustBeDefinedInLayout });
            }
        }

        return layoutIsValid;
    }


    /// <summary>
    /// Checks whether the current <see cref="ColorQuality.Settings.LayoutSettings"/> are valid for the given <see cref="ColorQuality"/>.
    /// </summary>
    /// <param name="colorQuality"></param>
    /// <returns></returns>
    public bool AreLayoutSettingsValid(ColorQuality colorQuality)
    {
        // Unlike some of the step methods, this throws for a null argument instead of failing
        // later with a null dereference.
        Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(AreLayoutSettingsValid));

        // Only the first condition needs null-conditionals: once Tabs is known to be non-null,
        // `&&` guarantees the whole path is set for the later reads. For example, a layout saved
        // for a different job type fails the last comparison and makes the method return false.
        bool layoutIsValid = (
            (colorQuality.Settings?.LayoutSettings?.JobLayoutTabSettings?.Tabs is not null) // No Layout defined!!
            && (colorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs.Count > 0) // No Layout defined!!
            && (colorQuality.JobTypeEnum != JobType.Undefined.TypeEnum) // No Job Type defined
            && (colorQuality.Settings.LayoutSettings.JobLayoutTabSettings.JobTypeEnum == colorQuality.JobTypeEnum) // Layout Job Type doesn't mach Job Type
            );

        if (!layoutIsValid)
            return false;

        // Invalid layout is only relevant for Mixing Job Types
        if (!colorQuality.JobType.IsCorrection)
            return true;

        bool formulationGridPresent = false;
        bool recipeEditorPresent = false;


        // Both widgets must be found somewhere across the correction tabs. They may sit on
        // different tabs or pages.
        foreach (var layoutTabItem in colorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs)
        {
            // An unknown tab type is logged and skipped, so it neither fails the layout nor
            // contributes widgets.
            var jobLayoutType = JobLayoutTabType.TryGetFromGuid(layoutTabItem.JobLayoutTabTypeOid);
            if (null == jobLayoutType)
            {
                log.ErrorFormat("Unknown JobLayoutTabType '{0}'.", layoutTabItem.JobLayoutTabTypeOid);
                continue;
            }

            // Widgets on tabs whose type is not a correction type do not count toward the two
            // required widgets.
            if (!jobLayoutType.JobType.IsCorrection)
            {
                continue;
            }

            foreach (var jobLayoutPageItem in layoutTabItem.LayoutPages)
            {
                foreach (var jobGridsterItem in jobLayoutPageItem.JobGridsterItems)
                {
                    if (jobGridsterItem.WidgetTypeOid == WidgetType.RecipeCorrectionHistoryGrid.Oid)
                    {
                        formulationGridPresent = true;
                    }
                    else if (jobGridsterItem.WidgetTypeOid == WidgetType.EditJobMeasurementRecipe.Oid)
                    {
                        recipeEditorPresent = true;
                    }
                }
            }
        }

        // For example, a correction layout with a recipe-history grid but no recipe editor returns
        // false.
        return formulationGridPresent && recipeEditorPresent;
    }

    #region Strip Chart Step

    /// <summary>
    /// Checks whether the StripChart step is valid or not. If it's invalid, the <paramref name="invalidMeasurements"/> dictionary will contain the invalid elements.
    /// </summary>
    /// <param name="colorQuality"></param>
    /// <param name="warnings"></param>
    /// <param name="invalidMeasurements"></param>
    public bool IsStripChartStepValid(
        ColorQuality colorQuality,
        out List<ColibriWarning> warnings,
        out Dictionary<Guid, IStripChartInvalidInformation> invalidMeasurements)
    {
        // Fresh collections are created on every call, so callers always receive non-null outputs,
        // even on the early returns.
        warnings = new List<ColibriWarning>();
        invalidMeasurements = new Dictionary<Guid, IStripChartInvalidInformation>();

        // The measurements are copied to a list once, because they are enumerated twice: in the
        // loop below and again in GetGroups.
        var jobMeasurements = colorQuality.Target?.Measurements?.ToList();
        if (null == jobMeasurements || false == jobMeasurements.Any())
        {
            // An empty chart is valid for a template. A non-template gets one INVALID warning and
            // an empty invalid-measurement dictionary.
            if (colorQuality.IsTemplate)
                return true;

            warnings.Add(new ColibriWarning { Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidEmptyChart });
            return false;
        }

        // The substrate warnings do not stop the scan, but like any warning they make the final
        // result false.
        if (colorQuality.JobType.IsCorrection && (false == colorQuality.HasSubstrate()))
        {
            warnings.Add(new ColibriWarning { Name = LiteralsResx.WARNING, Description = LiteralsResx.MissingSubstrate });
        }

        // Settings.TemplateData is read without a null check, so it must be set whenever the chart
        // has measurements.
        if (colorQuality.Settings.TemplateData.ForceSubstrateMeasurement && (false == colorQuality.HasSubstrate()))
        {
            warnings.Add(new ColibriWarning { Name = LiteralsResx.WARNING, Description = LiteralsResx.ForceSubstrateMeasurementEnabledAndNoSubstrateIsDefined });
        }

        foreach (var jobMeasurement in jobMeasurements)
        {
            // Still needed to determine whether a color group is valid
            var info = ValidateStripChartStepJobMeasurement(jobMeasurement, false, colorQuality.IsTemplate);
            if (info.InkDefinitionInvalid || info.NoMeasurement || info.CustomPropertiesInvalid)
            {
                // Only measurements with at least one individual failure are recorded here; group
                // membership starts as false and is filled in by ValidateGroups.
                invalidMeasurements[jobMeasurement.Oid] = info;
            }
        }

        // This must run after the per-measurement pass. Group marking updates existing entries in
        // place, which keeps their individual flags instead of overwriting them.
        ValidateGroups(jobMeasurements, warnings, invalidMeasurements);

        // One summary warning is added however many entries there are. Entries created only by
        // group rules trigger it too, so a bad group yields both InvalidGroup and this warning.
        if (invalidMeasurements.Any())
        {
            warnings.Add(new ColibriWarning { Name = LiteralsResx.INVALID, Description = LiteralsResx.OneOrMoreInvalidPatches });
        }

        return false == warnings.Any();
    }


    /// <summary>
    /// Parses the measurement list and groups measurements belonging to a group (together with their respectives tonevalues)
    /// </summary>
    /// <param name="targets"></param>
    /// <returns></returns>
    private static Dictionary<int, List<GroupMemberDescriptor>> GetGroups(List<JobMeasurement> targets)
    {
        var result = new Dictionary<int, List<GroupMemberDescriptor>>();

        foreach (var target in targets)
        {
            // A measurement is keyed by its own Id if it is a fulltone, otherwise by its
            // FulltoneId. A fulltone and its tone values therefore share a key. For example, a
            // cyan solid with Id 7 and a cyan 50% with FulltoneId 7 both land in the list under
            // key 7.
            var metaData = target.GetMetaData<JobMeasurementMetaDataCmykPrint>();

            int key;
            bool isMaster;
            // The ink color is set only for pure cyan, magenta, yellow or black primaries; other
            // primaries and all spot colors stay Undefined.
            GroupMemberDescriptor.InkColorType inkColor = GroupMemberDescriptor.InkColorType.Undefined;

            if (metaData.IsPrimary())
            {
                isMaster = metaData.IsFullTone();
                key = isMaster ? target.Id : metaData.FulltoneId;

                if (metaData.IsPrimaryPureCyan())
                {
                    inkColor = GroupMemberDescriptor.InkColorType.Cyan;
                }
                else if (metaData.IsPrimaryPureMagenta())
                {
                    inkColor = GroupMemberDescriptor.InkColorType.Magenta;
                }
                else if (metaData.IsPrimaryPureYellow())
                {
                    inkColor = GroupMemberDescriptor.InkColorType.Yellow;
                }
                else if (metaData.IsPrimaryPureBlack())
                {
                    inkColor = GroupMemberDescriptor.InkColorType.Black;
                }
            }
            else if (metaData.IsSpotColor())
            {
                isMaster = metaData.IsFullToneSpotColor();
                key = isMaster ? target.Id : metaData.FulltoneId;
            }
            else
            {
                // Measurement is custom or overBlack
                continue;
            }

            // Each key's list is created on first use, so the lists keep the order in which the
            // targets appear.
            if (false == result.ContainsKey(key))
            {
                result[key] = new List<GroupMemberDescriptor>();
            }
            result[key].Add(new GroupMemberDescriptor(target.Oid, isMaster, metaData.Classification, inkColor));
        }

        return result;
    }


    private static void ValidateGroups(
        List<JobMeasurement> targets,
        List<ColibriWarning> warnings,
        Dictionary<Guid, IStripChartInvalidInformation> invalidMeasurements)
    {
        var groups = GetGroups(targets);

        // Both flags start true and only ever change to false, so each related warning is added at
        // most once per call.
        bool toneValueWithNoFulltone = true;
        bool isGroupValid = true;

        foreach (var group in groups)
        {
            var masterId = group.Key;
            var groupMembers = group.Value;

            // Group members with no master => add all not fulltone measurements to invalidMeasurements
            if (-1 == masterId)
            {
                foreach (var invalidToneValue in groupMembers.Where(g => false == g.IsMaster))
                {
                    toneValueWithNoFulltone = false;
                    AddGroupDescriptorToInvalidMeasurements(invalidToneValue, invalidMeasurements);
                }
                continue;
            }

            // `&=` calls ValidateGroup for every group without short-circuiting, so all invalid
            // groups are marked even after the first failure.
            isGroupValid &= ValidateGroup(groupMembers, invalidMeasurements);
        }

        if (false == toneValueWithNoFulltone)
        {
            warnings.Add(new ColibriWarning { Name = LiteralsResx.INVALID, Description = LiteralsResx.ToneValueMustBeGroupedWithAFulltone });
        }

        if (false == isGroupValid)
        {
            warnings.Add(new ColibriWarning { Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidGroup });
        }
    }


    /// <summary>
    /// Rules in order: groups of at most one member pass; all members must share a single
    /// classification; it must be pure color or spot color; pure-color members must share one ink
    /// color; there must be exactly one fulltone. Any failure marks the whole group.
    /// </summary>
    private static bool ValidateGroup(List<GroupMemberDescriptor> groupMembers, Dictionary<Guid, IStripChartInvalidInformation> invalidMeasurements)
    {
        if (1 >= groupMembers.Count)
        {
            // A lone tone value whose fulltone is not in the chart forms a one-member group under
            // its FulltoneId and passes here.
            return true;
        }

        var groupClassifications = groupMembers.Select(g => g.Classification).Distinct().ToList();
        if (1 != groupClassifications.Count)
        {
            AddGroupToInvalidMeasurements(groupMembers, invalidMeasurements);
            return false;
        }

        var classification = groupClassifications[0];
        if ((PrintMeasurementClassification.PureColor != classification) && (PrintMeasurementClassification.SpotColor != classification))
        {
            AddGroupToInvalidMeasurements(groupMembers, invalidMeasurements);
            return false;
        }

        if (PrintMeasurementClassification.PureColor == classification)
        {
            // For example, a cyan solid, a cyan 50% and a magenta 50% that all point at the same
            // fulltone have two ink colors, so all three members are marked.
            var inkColor = groupMembers.Select(g => g.InkColor).Distinct().ToList();
            if (1 != inkColor.Count)
            {
                AddGroupToInvalidMeasurements(groupMembers, invalidMeasurements);
                return false;
            }
        }

        // Two or more tone values sharing a FulltoneId with no matching fulltone in the chart have
        // zero masters and fail here.
        var numberOfFulltones = groupMembers.Count(g => g.IsMaster);
        if (1 != numberOfFulltones)
        {
            AddGroupToInvalidMeasurements(groupMembers, invalidMeasurements);
            return false;
        }

        return true;
    }


    private static void AddGroupToInvalidMeasurements(List<GroupMemberDescriptor> groupMembers, Dictionary<Guid, IStripChartInvalidInformation> invalidMeasurements)
    {
        foreach (var invalidMember in groupMembers)
        {
            AddGroupDescriptorToInvalidMeasurements(invalidMember, invalidMeasurements);
        }
    }

    private static void AddGroupDescriptorToInvalidMeasurements(GroupMemberDescriptor groupMemberDescriptor, Dictionary<Guid, IStripChartInvalidInformation> invalidMeasurements)
    {
        // An existing entry, from the per-measurement pass or from an earlier group, keeps its
        // individual flags and only has its group flag raised in place. An entry of another
        // IStripChartInvalidInformation type throws. A new entry sets only the group flag.
        if (invalidMeasurements.TryGetValue(groupMemberDescriptor.Oid, out var invalidInformation))
        {
            if (invalidInformation is not StripChartInvalidInformation invalidInformationImplementation)
                throw new NullReferenceException();

            invalidInformationImplementation.IsMemberOfAnInvalidGroup = true;
            return;
        }

        invalidMeasurements[groupMemberDescriptor.Oid] = new StripChartInvalidInformation(false, false, false, true);
    }


    /// <summary>
    /// Helper class for holding the result of a group member scanning process.
    /// </summary>
    private class GroupMemberDescriptor
    {
        /// <summary>
        /// An immutable snapshot of the fields the group rules compare; Oid matches the key used in
        /// the invalid-measurement dictionary.
        /// </summary>
        public Guid Oid { get; }
        public bool IsMaster { get; }
        public PrintMeasurementClassification Classification { get; }
        public InkColorType InkColor { get; }


        public GroupMemberDescriptor(Guid oid, bool isMaster, PrintMeasurementClassification classification, InkColorType inkColor)
        {
            Oid = oid;
            IsMaster = isMaster;
            Classification = classification;
            InkColor = inkColor;
        }

        /// <summary>
        /// Undefined is used for spot colors and for primaries that are not pure; the ink-color
        /// rule is applied only to pure-color groups.
        /// </summary>
        public enum InkColorType
        {
            Undefined,
            Cyan,
            Magenta,
            Yellow,
            Black,
        }
    }

    #endregion
}

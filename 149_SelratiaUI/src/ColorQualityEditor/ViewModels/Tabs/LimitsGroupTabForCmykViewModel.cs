/*
 * Builds the rows for a CMYK color quality's limits tab and the choices for its limit-creation
 * dialog, restricted to the group types passed to Initialize. Initialize stores those group types
 * before InitializeInternal runs, and every Create override iterates them. Rows come from three
 * kinds of limit: All-group limits, group limits, and limits attached to one target. Each group or
 * All row carries the targets that no more specific limit covers for the same attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;
using Selratia.Ui.LimitCreation.ViewModels;
using Selratia.Ui.Widgets.LimitDetails.Interfaces;
using Selratia.Ui.Widgets.LimitDetails.Models;
using Selratia.Ui.Widgets.LimitDetails.ViewModels;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Tabs;

/// <summary>
/// CMYK variant of the limits tab; it resolves targets through colorQualityService by each
/// measurement's CMYK group type.
/// </summary>
public class LimitsGroupTabForCmykViewModel : LimitsGroupTabViewModel
{
    /// <summary>
    /// Null until Initialize assigns it; the Create overrides below dereference it.
    /// </summary>
    private List<JobLimitGroupType> associatedGroupTypes;
    private readonly ILimitIdentifierService limitIdentifierService;
    private readonly IColorQualityService colorQualityService;
    private readonly INumberToLetterConverter numberToLetterConverter;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

    public LimitsGroupTabForCmykViewModel(LimitCreationViewModel limitCreationViewModel,
        ILimitIdentifierService limitIdentifierService,
        LimitsDetailsViewModel limitsDetailsViewModel,
        IColorQualityService colorQualityService,
        IColibriLogger logger, IJobLimitFactory jobLimitFactory, IWhiteLabelService whiteLabelService,
        INumberToLetterConverter numberToLetterConverter,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider) :
        base(limitCreationViewModel, limitsDetailsViewModel, logger, jobLimitFactory, whiteLabelService)
    {
        this.limitIdentifierService = limitIdentifierService;
        this.colorQualityService = colorQualityService;
        this.numberToLetterConverter = numberToLetterConverter;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;

    }

    /// <summary>
    /// Check rejects a null or empty list. The field is assigned before InitializeInternal because
    /// the overrides read it.
    /// </summary>
    public void Initialize(ColorQuality aColorQuality, List<JobLimitGroupType> newAssociatedGroupTypes)
    {
        Check.ArgumentListIsNotNullOrEmpty(newAssociatedGroupTypes, nameof(newAssociatedGroupTypes));
        associatedGroupTypes = newAssociatedGroupTypes;
        InitializeInternal(aColorQuality);
    }

    /// <summary>
    /// Rows follow the order of associatedGroupTypes. A group type listed twice yields its rows
    /// twice.
    /// </summary>
    protected override List<LimitDetailsModel> CreateLimitDetailsModels()
    {
        var limitDetailsModels = new List<LimitDetailsModel>();

        foreach (var group in associatedGroupTypes)
        {
            // The All group is handled apart, because its targets are found by exclusion across
            // every group rather than by fitting one group.
            if (JobLimitGroupType.All == group)
            {
                limitDetailsModels.AddRange(CreateLimitDetailsModelsForJobGroup());
            }
            else
            {
                limitDetailsModels.AddRange(CreateLimitDetailsModelsForNonJobGroup(group));
            }
        }

        return limitDetailsModels;
    }

    private IEnumerable<LimitDetailsModel> CreateLimitDetailsModelsForJobGroup()
    {
        var limitDetailsModels = new List<LimitDetailsModel>();

        // Null when the color quality has no target; the All rows then get empty target lists.
        var targets = ColorQuality.Target?.Measurements;

        foreach (var condition in ColorQuality.Conditions)
        {
            foreach (var limit in condition.GetAllAndGroupJobLimits().Where(l => l.GroupType == JobLimitGroupType.All))
            {
                var associatedTargets = new List<ITargetModel>();
                if (null != targets)
                {
                    // This query is lazy, so it is re-evaluated for each target the predicate
                    // below tests.
                    var groupTypesWithSuchLimitsDefined = condition.GetAllAndGroupJobLimits()
                        .Where(l =>
                            l.GroupType != JobLimitGroupType.All && l.AttributeTypeOid == limit.AttributeTypeOid)
                        .Select(g => g.GroupType);

                    // A target is kept only if it has no own limit for this attribute and its CMYK
                    // group type has no group limit for it. Example: an All limit on attribute A
                    // plus a group limit on A for group G drops every target of G, and also drops
                    // targets of other groups that carry their own A limit.
                    associatedTargets.AddRange(targets.Where(t =>
                        {
                            var limitsAttachedToTarget = condition.GetTargetJobLimits(t.Oid);
                            return limitsAttachedToTarget.All(l => l.AttributeTypeOid != limit.AttributeTypeOid) &&
                                   !groupTypesWithSuchLimitsDefined.Contains(
                                       colorQualityService.GroupTypeOfCmykTarget(t));
                        })
                        .Select(target => CreateTargetModelForLimitDetail(target)));
                }


                limitDetailsModels.Add(new AllLimitDetailsModel(limit, condition.ConditionOid, condition.Name,
                    limit.GroupType.Name,
                    limit.AttributeTypeOid, limit.AttributeType.DisplayName,
                    associatedTargets, condition));
            }
        }


        return limitDetailsModels;
    }

    /// <summary>
    /// This runs in three passes: it gathers target-specific rows, then builds one group row per
    /// matching group limit, then appends the target rows after the group rows.
    /// </summary>
    private IEnumerable<LimitDetailsModel> CreateLimitDetailsModelsForNonJobGroup(JobLimitGroupType groupType)
    {
        var limitDetailsModels = new List<LimitDetailsModel>();
        var assignedTargetLimitDetailsModels = new List<TargetLimitDetailsModel>();

        // Stays empty when there are no target measurements, so the group rows built later list no
        // targets.
        IList<JobMeasurement> targets = new List<JobMeasurement>();

        if (null != ColorQuality.Target?.Measurements)
        {
            targets = colorQualityService.GetCmykTargetsFittingGroup(ColorQuality, groupType);

            foreach (var target in targets)
            {
                var jobMetaData = target.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>();
                // A target without CMYK print metadata is logged and gets no target rows. It stays
                // in targets, so the group pass below still considers it.
                if (jobMetaData == null)
                {
                    Logger.Error("wrong target type");
                    continue;
                }

                foreach (var condition in ColorQuality.Conditions)
                {
                    var jobLimits = condition.GetTargetJobLimits(target.Oid);

                    foreach (var jobLimit in jobLimits)
                    {
                        assignedTargetLimitDetailsModels.Add(new TargetLimitDetailsModel(target.Oid,
                            GetTargetNameWithCoordinates(target),
                            jobLimit, condition.Oid, condition.Name, colorQualityService
                                .GroupTypeOfCmykTarget(target).Name,
                            jobLimit.AttributeTypeOid, jobLimit.AttributeType.DisplayName,
                            target.ColorPreview, condition, jobMetaData.Coordinates));
                    }
                }
            }
        }


        foreach (var condition in ColorQuality.Conditions)
        {
            foreach (var limit in condition.GetAllAndGroupJobLimits().Where(l => l.GroupType == groupType))
            {
                // These are targets that already have their own limit for this attribute under
                // this condition. They are left out of the group row's target list.
                var targetOidWithAlreadyDefinedLimits = assignedTargetLimitDetailsModels
                    .Where(m => m.AttributeTypeOid == limit.AttributeTypeOid && m.ConditionOid == condition.Oid)
                    .Select(t => t.TargetOid).ToList();
                var deviceLimitTargets = targets.Where(t => !targetOidWithAlreadyDefinedLimits.Contains(t.Oid))
                    .Select(target => CreateTargetModelForLimitDetail(target)).ToList<ITargetModel>();

                limitDetailsModels.Add(new GroupLimitDetailsModel(limit, condition.ConditionOid,
                    condition.Name, limit.GroupType.Name,
                    limit.AttributeTypeOid, limit.AttributeType.DisplayName,
                    deviceLimitTargets, condition));
            }
        }


        // Target rows are added after the group rows, so they appear below them in the list.
        limitDetailsModels.AddRange(assignedTargetLimitDetailsModels);
        return limitDetailsModels;
    }


    /// <summary>
    /// Builds one model per associated group type. Each model lists all grouped limits from the
    /// service, followed by one single-attribute group per ordered limit for the job type's
    /// attribute list and the current user.
    /// </summary>
    protected override IList<Selratia.Ui.LimitCreation.Interfaces.IGroupTypeModel> CreateGroupTypeModels()
    {
        var result = new List<Selratia.Ui.LimitCreation.Interfaces.IGroupTypeModel>();

        foreach (var associatedGroupType in associatedGroupTypes)
        {
            var orderedLimits =
                limitIdentifierService.GetOrderedLimits(selratiaClaimsPrincipalProvider.ClaimsPrincipal,
                    ColorQuality.JobType.AttributeListEnum,
                    associatedGroupType);
            var voiceSpecificGroups = new List<Selratia.Ui.LimitCreation.Interfaces.IAttributeGroupModel>();
            // GetGroupedLimits takes no group type, so every group type model receives the same
            // attribute groups here.
            foreach (var (key, value) in limitIdentifierService.GetGroupedLimits())
            {
                // Each entry becomes a group keyed by its key and named by Item1, holding one
                // attribute model per limit in Item2.
                var attributeGroupModel = new AttributeGroupModel(key, value.Item1, [..value.Item2.Select(l => new AttributeModel(l.AttributeType.DisplayName, l.AttributeTypeOid))]);
                voiceSpecificGroups.Add(attributeGroupModel);
            }
            
            // The Select is lazy; it is enumerated when spread into the collection expression
            // below.
            var specialAttributeGroups =
                orderedLimits.Select(limitIdentifier =>
                {
                    var attributeModels = new List<Selratia.Ui.LimitCreation.Interfaces.IAttributeModel>()
                        { new AttributeModel(limitIdentifier.AttributeType.DisplayName, limitIdentifier.AttributeTypeOid) };
                    return new AttributeGroupModel(limitIdentifier.AttributeTypeOid,
                        limitIdentifier.AttributeType.DisplayName,
                        attributeModels);
                });

            result.Add(new GroupTypeModel(associatedGroupType.Name, associatedGroupType.Oid,
                [..voiceSpecificGroups,..specialAttributeGroups]));
        }

        return result;
    }

    /// <summary>
    /// The outer key is the group type Oid and the inner key is the condition Oid. Each value is
    /// the list of targets offered when a limit is created for that pair.
    /// </summary>
    protected override Dictionary<Guid, Dictionary<Guid, IList<Selratia.Ui.LimitCreation.Interfaces.ITargetModel>>>
        CreateTargetModelsPerGroupTypeAndCondition()
    {
        var result = new
            Dictionary<Guid, Dictionary<Guid, IList<Selratia.Ui.LimitCreation.Interfaces.ITargetModel>>>();
        foreach (var associatedGroupType in associatedGroupTypes)
        {
            var devices = colorQualityService.GetCmykTargetsFittingGroup(ColorQuality, associatedGroupType);

            var targetModels = new Dictionary<Guid, IList<Selratia.Ui.LimitCreation.Interfaces.ITargetModel>>();
            foreach (var condition in ColorQuality.Conditions)
            {
                var transformedDevices = new List<Selratia.Ui.LimitCreation.Interfaces.ITargetModel>();
                // The All group gets an empty list for each condition. Any other group gets its
                // fitting targets, converted into a new list for each condition.
                if (JobLimitGroupType.All != associatedGroupType)
                {
                    transformedDevices.AddRange(devices.Select(CreateTargetModelForLimitCreation));
                }

                targetModels[condition.Oid] = transformedDevices;
            }

            result[associatedGroupType.Oid] = targetModels;
        }

        return result;
    }


    private TargetModelForLimitCreation CreateTargetModelForLimitCreation(JobMeasurement target) =>
        new(target.Oid, target.ColorPreview, GetTargetNameWithCoordinates(target));

    private TargetModelForLimitDetail CreateTargetModelForLimitDetail(JobMeasurement target) =>
        new(target.ColorPreview, GetTargetNameWithCoordinates(target));

    /// <summary>
    /// Prefixes the name with a grid position: YCoord passed through numberToLetterConverter, then
    /// "-", then XCoord, all in parentheses. Without CMYK metadata the bare name is returned.
    /// </summary>
    private string GetTargetNameWithCoordinates(JobMeasurement target)
    {
        var measurementMetaData = target.GetMetaData<JobMeasurementMetaDataCmykPrint>();
        return null != measurementMetaData
            ? $"({numberToLetterConverter.Convert(measurementMetaData.YCoord)}-{measurementMetaData.XCoord}) {target.Name}"
            : target.Name;
    }
}

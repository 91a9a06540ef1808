/*
 * Builds the data behind a limits tab that covers only the All group type, using the inherited
 * ColorQuality as its single source. Initialize hands that ColorQuality to the base class through
 * InitializeInternal. The three overrides then turn it into three inputs for the base class: the
 * rows of existing limits, the attribute choices for creating limits, and the targets that can be
 * chosen under each condition. Each input is keyed or labelled by the fixed All group type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Interfaces;
using Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;
using Selratia.Ui.LimitCreation.Interfaces;
using Selratia.Ui.LimitCreation.ViewModels;
using Selratia.Ui.Utilities;
using Selratia.Ui.Widgets.LimitDetails.Interfaces;
using Selratia.Ui.Widgets.LimitDetails.ViewModels;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Tabs;

public class LimitsGroupTabForSingleMultiViewModel : LimitsGroupTabViewModel
{
    /// <summary>
    /// Fixed to All. Its Oid keys the target dictionary, its Name and Oid label the single group
    /// type model, and it filters the ordered limits.
    /// </summary>
    private static readonly JobLimitGroupType AssociatedGroupType = JobLimitGroupType.All;
    private readonly ILimitIdentifierService limitIdentifierService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    public LimitsGroupTabForSingleMultiViewModel(LimitCreationViewModel limitCreationViewModel, ILimitIdentifierService limitIdentifierService, LimitsDetailsViewModel limitsDetailsViewModel,
                                                 IColibriLogger logger, IJobLimitFactory jobLimitFactory, IWhiteLabelService whiteLabelService,
                                                 IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(limitCreationViewModel, limitsDetailsViewModel, logger, jobLimitFactory, whiteLabelService)
    {
        this.limitIdentifierService         = limitIdentifierService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    public void Initialize(ColorQuality aColorQuality)
    {
        InitializeInternal(aColorQuality);
    }

    /// <summary>
    /// Rows for target-specific limits are gathered first, because each All or group row must leave
    /// out every target that already has its own limit for the same attribute and condition. The
    /// returned list holds all All/group rows before the target rows.
    /// </summary>
    protected override List<Widgets.LimitDetails.Models.LimitDetailsModel> CreateLimitDetailsModels()
    {
        List<Widgets.LimitDetails.Models.LimitDetailsModel> limitDetailsModels = new();

        List<Widgets.LimitDetails.Models.TargetLimitDetailsModel> targetLimitDetailsModels = new();

        List<JobMeasurement> targets = new();
        // With no Target or no measurements, no target rows are built and the targets list stays
        // empty. Every All/group row then gets an empty target list.
        if (ColorQuality.Target?.Measurements != null)
        {
            targets = ColorQuality.Target.Measurements.ToList();
            // The loops run measurement, then condition, then limit, so target rows come out
            // grouped by measurement in that order.
            foreach (JobMeasurement jobMeasurement in targets)
            {
                foreach (JobCondition jobCondition in ColorQuality.Conditions)
                {
                    foreach (JobLimit jobLimit in jobCondition.GetTargetJobLimits(jobMeasurement.Oid))
                    {
                        targetLimitDetailsModels.Add(
                            new Widgets.LimitDetails.Models.TargetLimitDetailsModel(jobLimit.TargetMeasurementOid, jobMeasurement.Name, jobLimit, jobCondition.Oid, jobCondition.Name, null!,
                                                                                    jobLimit.AttributeTypeOid,
                                                                                    jobLimit.AttributeType.DisplayName, jobMeasurement.ColorPreview, jobCondition, "0"));
                    }
                }
            }
        }

        foreach (JobCondition condition in ColorQuality.Conditions)
        {
            foreach (JobLimit limit in condition.GetAllAndGroupJobLimits())
            {
                // For example, if condition C has a target limit on attribute A for measurement
                // M1, an All limit on A under C lists only the other measurements, such as M2 and
                // M3. M1 is left out.
                var targetOidWithAlreadyDefinedLimits = targetLimitDetailsModels
                                                        .Where(t => t.AttributeTypeOid == limit.AttributeTypeOid && t.ConditionOid == condition.Oid)
                                                        .Select(t => t.TargetOid).ToList();
                List<Widgets.LimitDetails.Interfaces.ITargetModel> targetModels = new();
                targetModels.AddRange(targets.Where(t => !targetOidWithAlreadyDefinedLimits.Contains(t.Oid))
                                             .Select(target => new TargetModelForLimitDetail(target.ColorPreview, target.Name)));

                // Each All/group limit gets its own new target list. Rows never share one.
                limitDetailsModels.Add(new Widgets.LimitDetails.Models.AllLimitDetailsModel(limit, condition.ConditionOid, condition.Name, limit.GroupType.Name, limit.AttributeTypeOid,
                                                                                            limit.AttributeType.DisplayName, targetModels, condition));
            }
        }

        // Target rows go last, after every All/group row.
        limitDetailsModels.AddRange(targetLimitDetailsModels);

        return limitDetailsModels;
    }

    /// <summary>
    /// Returns exactly one group type model, for All. Its attribute groups are the service's
    /// predefined groups first, followed by one single-attribute group for each ordered limit.
    /// </summary>
    protected override IList<IGroupTypeModel> CreateGroupTypeModels()
    {
        List<IGroupTypeModel> groupTypeModels = new();
        // The ordered limits depend on the current claims principal and on the job type's
        // attribute list, so the choices offered can differ by user and job type.
        var                   orderedLimits   = limitIdentifierService.GetOrderedLimits(colibriClaimsPrincipalProvider.ClaimsPrincipal, ColorQuality.JobType.AttributeListEnum, AssociatedGroupType);
        
        List<IAttributeGroupModel> attributeGroupModels = new();
        // Each predefined group keeps its own id and name and lists every attribute of its grouped
        // identifiers.
        foreach ((Guid key, (string? value, LimitIdentifier[]? groupedValue)) in limitIdentifierService.GetGroupedLimits())
        {
            IAttributeGroupModel outer = new AttributeGroupModel(key, value, groupedValue.Select(l => new AttributeModel(l.AttributeType.DisplayName, l.AttributeTypeOid)).Cast<IAttributeModel>().ToList());
            attributeGroupModels.Add(outer);
        }

        // Each ordered limit becomes a group whose id and name are those of its attribute type,
        // holding just that one attribute.
        var gaa = orderedLimits.Select(limitIdentifier => 
                                           new AttributeGroupModel(limitIdentifier.AttributeTypeOid, limitIdentifier.AttributeType.DisplayName, 
                                                                   new List<IAttributeModel>()
                                                                   {
                                                                       new AttributeModel(limitIdentifier.AttributeType.DisplayName, limitIdentifier.AttributeTypeOid)
                                                                   }.Cast<IAttributeModel>().ToList()))
                               .Cast<IAttributeGroupModel>().ToList();

        // The concatenation order fixes where things appear: predefined groups come before the
        // single-attribute groups.
        groupTypeModels.Add(new GroupTypeModel(AssociatedGroupType.Name, AssociatedGroupType.Oid, attributeGroupModels.Concat(gaa).ToList()));

        
        return groupTypeModels;
    }

    /// <summary>
    /// Outer key is the group type Oid, which is always All here. The inner key is the condition
    /// Oid.
    /// </summary>
    protected override Dictionary<Guid, Dictionary<Guid, IList<LimitCreation.Interfaces.ITargetModel>>> CreateTargetModelsPerGroupTypeAndCondition()
    {
        Dictionary<Guid, Dictionary<Guid, IList<LimitCreation.Interfaces.ITargetModel>>> targetModelsPerGroupTypeAndCondition = new();
        // A missing Target gives an empty measurement list, so each condition maps to an empty
        // target list.
        List<JobMeasurement>                                    measurements                          = (ColorQuality.Target?.Measurements.ToList()) ?? new List<JobMeasurement>();
        Dictionary<Guid, IList<LimitCreation.Interfaces.ITargetModel>>                   dictionary                            = new();
        foreach (JobCondition jobCondition in ColorQuality.Conditions)
        {
            // A fresh list is built per condition, so changing one condition's targets leaves the
            // others untouched.
            List<LimitCreation.Interfaces.ITargetModel> list = new();
            list.AddRange(measurements.Select(target => new TargetModelForLimitCreation(target.Oid, target.ColorPreview, target.Name)));
            dictionary[jobCondition.Oid] = list;
        }

        targetModelsPerGroupTypeAndCondition[AssociatedGroupType.Oid] = dictionary;

        return targetModelsPerGroupTypeAndCondition;
    }
}

/*
 * A limit-details model that also carries a list of target models. Every other argument goes to
 * the LimitDetailsModel base constructor.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Ui.Widgets.LimitDetails.Interfaces;

namespace Selratia.Ui.Widgets.LimitDetails.Models;

public class GroupLimitDetailsModel : LimitDetailsModel
{
    public GroupLimitDetailsModel(JobLimit jobLimit, Guid conditionOid, string condition, string groupName, Guid attributeTypeOid, string attributeDisplayName, IList<ITargetModel> targetModels, IEvaluationCondition evaluationCondition) :
        base(jobLimit, conditionOid, condition, groupName, attributeTypeOid, attributeDisplayName, evaluationCondition)
    {
        TargetModels = targetModels;
    }

    /// <summary>
    /// The list is stored exactly as passed, with no copy or null check, so changes the caller
    /// makes to it show up here.
    /// </summary>
    public IList<ITargetModel> TargetModels { get; }
}

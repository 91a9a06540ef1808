/*
 * A group limit model with no behaviour of its own. The constructor passes every argument
 * unchanged to GroupLimitDetailsModel, so LimitsDetailsViewModel treats it as a group when sorting
 * and when choosing a view model.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Ui.Widgets.LimitDetails.Interfaces;

namespace Selratia.Ui.Widgets.LimitDetails.Models;

public class AllLimitDetailsModel : GroupLimitDetailsModel
{
    public AllLimitDetailsModel(JobLimit jobLimit, Guid conditionOid, string condition, string groupName, Guid attributeTypeOid, string attributeDisplayName, IList<ITargetModel> targetModels, IEvaluationCondition evaluationCondition) :
        base(jobLimit, conditionOid, condition, groupName, attributeTypeOid, attributeDisplayName, targetModels, evaluationCondition)
    {
    }
}

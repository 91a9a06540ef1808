/*
 * Base data for one limit row in the details list: the job limit, the condition, group and
 * attribute it belongs to, and a string sort key. Only subclasses can build it, because the
 * constructor is protected. The evaluation condition is kept private and is read only through
 * GetEvaluationCondition.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Ui.Widgets.LimitDetails.Models;

public class LimitDetailsModel
{
    /// <summary>
    /// The key is compared as a string when LimitsDetailsViewModel sorts rows, so "10" orders
    /// before "9".
    /// </summary>
    protected const string DefaultSortOrder = "0";

    protected LimitDetailsModel(JobLimit jobLimit, Guid conditionOid, string condition, string groupName, Guid attributeTypeOid, string attributeDisplayName, IEvaluationCondition evaluationCondition, string sortOrder = DefaultSortOrder)
    {
        JobLimit = jobLimit;
        ConditionOid = conditionOid;
        Condition = condition;
        GroupName = groupName;
        AttributeTypeOid = attributeTypeOid;
        AttributeDisplayName = attributeDisplayName;
        EvaluationCondition = evaluationCondition;
        SortOrder = sortOrder;
    }

    /// <summary>
    /// Only the reference is get-only: LimitsDetailsViewModel.CreateModels writes SortingOrder on
    /// this same JobLimit object.
    /// </summary>
    public JobLimit JobLimit { get; }
    public Guid ConditionOid { get; }
    public string Condition { get; }
    public string GroupName { get; }
    public Guid AttributeTypeOid { get; }
    public string AttributeDisplayName { get; }
    public string SortOrder { get; }
    private IEvaluationCondition EvaluationCondition { get; }

    public IEvaluationCondition GetEvaluationCondition()
    {
        return EvaluationCondition;
    }
}

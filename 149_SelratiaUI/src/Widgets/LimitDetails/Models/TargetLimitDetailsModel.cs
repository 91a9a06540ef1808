/*
 * A limit model tied to one target, adding the target's Oid, its name and a colour preview string
 * to the base data. Like the base, it uses "0" as the default sort order.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;

namespace Selratia.Ui.Widgets.LimitDetails.Models;

public class TargetLimitDetailsModel : LimitDetailsModel
{
    public TargetLimitDetailsModel(Guid? targetOid, string targetName, JobLimit jobLimit, Guid conditionOid, string condition, string groupName, Guid attributeTypeOid, string attributeDisplayName, string colorPreview, IEvaluationCondition evaluationCondition, string sortOrder = DefaultSortOrder) :
        base(jobLimit, conditionOid, condition, groupName, attributeTypeOid, attributeDisplayName, evaluationCondition, sortOrder)
    {
        // The check runs before .Value is read. Reading .Value on a null Guid? would throw
        // InvalidOperationException.
        Check.ArgumentNullCheck(targetOid, nameof(targetOid), ".ctor");

        TargetOid = targetOid.Value;
        TargetName = targetName;
        ColorPreview = colorPreview;
    }

    public Guid TargetOid { get; }
    public string TargetName { get; }
    public string ColorPreview { get; }
}

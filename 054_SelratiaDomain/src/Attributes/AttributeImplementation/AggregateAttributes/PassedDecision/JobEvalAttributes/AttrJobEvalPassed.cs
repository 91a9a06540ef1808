/*
 * Job-evaluation pass result read from settings: the class only tells
 * AggregateAttributeFromSettings to use JobEvaluationPassedAttributeTypeOid from the job attribute
 * settings as its attribute type OID.
 */
using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;

public class AttrJobEvalPassed : AggregateAttributeFromSettings<AttrResultCompoundNullableBoolean>, IJobEvalAttr
{
    protected override Guid AttributeTypeOid => ColorQualitySettings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid;

    /// <summary>
    /// nameof gives the settings property name as text, not the OID value itself.
    /// </summary>
    protected override string AttributeTypeOidName => nameof(ColorQualitySettings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid);
}

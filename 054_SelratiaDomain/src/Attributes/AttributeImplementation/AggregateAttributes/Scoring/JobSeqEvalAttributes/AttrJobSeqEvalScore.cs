/*
 * Sequence-level score attribute whose calculation lives in AggregateAttributeFromSettings. It
 * supplies only the attribute type Guid taken from the job attribute settings, along with that
 * setting's property name written as text.
 */
using System;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobSeqEvalAttributes;

public class AttrJobSeqEvalScore :
    AggregateAttributeFromSettings<AttrResultCompoundDouble>, 
    IJobSequenceEvalAttr
{
    protected override Guid AttributeTypeOid =>
        ColorQualitySettings.JobAttributeSettings.JobSequenceEvaluationScoringAttributeTypeOid;

    protected override string AttributeTypeOidName => "JobSequenceEvaluationScoringAttributeTypeOid";
}

/*
 * Measurement-level score attribute whose calculation lives in AggregateAttributeFromSettings. It
 * supplies only the attribute type Guid taken from the job attribute settings, along with that
 * setting's property name written as text.
 */
using System;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.MeasEvalAttributes;

public class AttrMeasEvalScore :
    AggregateAttributeFromSettings<AttrResultCompoundDouble>, 
    IJobMeasEvalAttr
{
    protected override Guid AttributeTypeOid =>
        ColorQualitySettings.JobAttributeSettings.JobMeasurementEvaluationScoringAttributeTypeOid;

    protected override string AttributeTypeOidName => "JobMeasurementEvaluationScoringAttributeTypeOid";
}

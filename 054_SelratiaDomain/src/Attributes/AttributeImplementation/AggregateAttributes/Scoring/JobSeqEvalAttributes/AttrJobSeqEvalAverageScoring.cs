/*
 * Sequence-level attribute whose value comes entirely from the generic base
 * AggregateAttributeAverageCompound, set to aggregate AttrMeasEvalScore values. The constructor
 * only passes the logger on to that base.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.MeasEvalAttributes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobSeqEvalAttributes;

public class AttrJobSeqEvalAverageScoring
    : AggregateAttributeAverageCompound<AttrMeasEvalScore>,
        IJobSequenceEvalAttr
{
    public AttrJobSeqEvalAverageScoring(IColibriLoggerSingleton logger) : base(logger)
    {
    }
}

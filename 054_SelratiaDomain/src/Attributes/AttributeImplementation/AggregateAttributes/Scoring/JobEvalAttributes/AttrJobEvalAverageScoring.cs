/*
 * Job-level attribute whose value comes entirely from the generic base
 * AggregateAttributeAverageCompound, set to aggregate AttrJobSeqEvalScore values. The constructor
 * only passes the logger on to that base.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobSeqEvalAttributes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobEvalAttributes;

public class AttrJobEvalAverageScoring
    : AggregateAttributeAverageCompound<AttrJobSeqEvalScore>,
        IJobEvalAttr
{
    public AttrJobEvalAverageScoring(IColibriLoggerSingleton logger) : base(logger)
    {
    }
}

/*
 * Averages, at job level, the compound scores of the job-evaluation score attributes in its
 * collection context, logging through the supplied logger when a score is missing or NaN.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobAttributes
{
    public class AttrJobAverageScoring : AggregateAttributeAverageCompound<AttrJobEvalScore>, IJobAttr
    {
        public AttrJobAverageScoring(IColibriLoggerSingleton logger) : base(logger)
        {
        }
    }
}

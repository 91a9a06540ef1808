/*
 * Declares one method that builds a JobSequenceEvaluation from a job sequence and an IEvaluation
 * condition.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSequenceEvaluationFactory
    {
        JobSequenceEvaluation Create(AbstractJobSequence jobSequence, IEvaluation condition);
    }
}

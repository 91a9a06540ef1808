/*
 * Builds a JobSequenceEvaluation that is tied to a job sequence and takes over the evaluations,
 * facts and condition Oid of the given condition. It dates the evaluation by the newest
 * measurement of the sequence.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using System;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    public class JobSequenceEvaluationFactory : IJobSequenceEvaluationFactory
    {
        public JobSequenceEvaluation Create(AbstractJobSequence jobSequence, IEvaluation condition)
        {
            var evaluation = new JobSequenceEvaluation();

            evaluation.JobSequence = jobSequence;
            evaluation.JobSequenceOid = jobSequence.Oid;

            evaluation.TakeOverEvaluations(condition);
            evaluation.TakeOverFacts(condition);

            evaluation.ConditionOid = condition.ConditionOid;

            // When Measurements is null, the date stays DateTime.MinValue. When no measurement is
            // later than MinValue, for example an empty list, the date comes from the condition's
            // CreationDate if the condition is a JobEvaluation, and otherwise from the current UTC
            // time.
            var lastMeasurement = DateTime.MinValue;
            if (jobSequence.Measurements != null)
            {
                foreach (var measurement in jobSequence.Measurements)
                {
                    if (measurement.CreationDate > lastMeasurement)
                    {
                        lastMeasurement = measurement.CreationDate;
                    }
                }
                if (lastMeasurement == DateTime.MinValue)
                {
                    var jobEval = condition as JobEvaluation;
                    if (jobEval != null && lastMeasurement == DateTime.MinValue)
                    {
                        lastMeasurement = jobEval.CreationDate;
                    }
                    else
                    {
                        lastMeasurement = DateTime.UtcNow;
                    }
                }
            }
            evaluation.CreationDate = lastMeasurement;

            return evaluation;
        }
    }
}

using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Calculates the number of passed measurements in a job.
/// </summary>

    public class AttrNumberOfPassedSequences : AggregateAttribute<int>, IJobEvalAttr
    {
        protected override void InitDependencies()
        {
            // This registers a watch on the measurement-level AttrAllActiveLimitsPassed and on
            // the sequence attribute that is read.
            AttributeCollectionContext.RegisterWatch<AttrAllActiveLimitsPassed>(this);
            AttributeCollectionContext.RegisterWatch<AttrJobSequenceEvalPassed>(this);
        }

        /// <summary>
        /// Counts sequences whose AttrJobSequenceEvalPassed is true; null counts as not passed.
        /// </summary>
        protected override int CalculateValue()
        {
            int ret = 0;
            var limitAttributesAll =
                AttributeCollectionContext.GetAttributes<AttrJobSequenceEvalPassed>();
            foreach (var limitAttributesAll_ in limitAttributesAll)
            {
                if (limitAttributesAll_.Value.Value ?? false)
                {
                    ret++;
                }
            }
            return ret;
        }
    }

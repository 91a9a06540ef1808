/*
 * Counts the AttrJobSequenceEvalPassed attributes in the collection context whose result is false,
 * giving the number of failed sequences for a job.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Calculates the number of failed measurements in a job.
/// </summary>

    public class AttrNumberOfFailedSequences : AggregateAttribute<int>, IJobEvalAttr
    {
        protected override void InitDependencies()
        {
            // This registers a watch on the measurement-level attribute and on
            // AttrJobSequenceEvalPassed.
            AttributeCollectionContext.RegisterWatch<
                PassedDecision.JobMeasurementEvalAttributes.AttrAllActiveLimitsPassed>(this);
            AttributeCollectionContext.RegisterWatch<AttrJobSequenceEvalPassed>(this);
        }

        protected override int CalculateValue()
        {
            int ret = 0;
            var limitAttributesAll =
                AttributeCollectionContext.GetAttributes<AttrJobSequenceEvalPassed>();
            foreach (var limitAttributesAll_ in limitAttributesAll)
            {
                // Only an explicit false is counted and a null result is skipped, so the failed
                // and passed counts together can be fewer than the number of sequences. An empty
                // context gives 0.
                if (limitAttributesAll_.Value.Value == false)
                {
                    ret++;
                }
            }

            return ret;
        }
    }

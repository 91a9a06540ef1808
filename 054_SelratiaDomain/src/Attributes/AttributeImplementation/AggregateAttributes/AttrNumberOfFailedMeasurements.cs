/*
 * Counts the AttrAllActiveLimitsPassed attributes in the collection context whose result is false,
 * and recalculates when any of them changes.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Calculates the number of failed measurements in a job sequence.
/// </summary>

    public class AttrNumberOfFailedMeasurements : AggregateAttribute<int>, IJobSequenceEvalAttr
    {
        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<AttrAllActiveLimitsPassed>(this);
        }

        protected override int CalculateValue()
        {
            int ret = 0;
            var limitAttributesAll =
                AttributeCollectionContext.GetAttributes<AttrAllActiveLimitsPassed>();
            foreach (var limitAttributesAll_ in limitAttributesAll)
            {
                // Comparing the nullable result to false means an undecided (null) result is not
                // counted as failed. With no attributes the count is 0.
                if (limitAttributesAll_.Value.Value == false)
                {
                    ret++;
                }
            }

            return ret;
        }
    }

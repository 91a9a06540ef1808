/*
 * Counts the AttrAllActiveLimitsPassed attributes in the collection context whose result is true,
 * and recalculates when any of them changes.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Calculates the number of passed measurements in a job sequence.
/// </summary>

    public class AttrNumberOfPassedMeasurements : AggregateAttribute<int>, IJobSequenceEvalAttr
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
                // The null-coalescing test treats a null result as not passed, so it counts toward
                // neither this count nor the failed count. No attributes gives 0.
                if (limitAttributesAll_.Value.Value ?? false)
                {
                    ret++;
                }
            }

            return ret;
        }
    }

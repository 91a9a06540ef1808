/*
 * Gives the share, in percent, of AttrAllActiveLimitsPassed attributes in the collection context
 * whose result is true. Null results count as not passed but still enter the total.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Calculates the percentage of passed measurements in a job sequence.
/// </summary>

    public class AttrPercentOfPassedMeasurements : AggregateAttribute<double>, IJobSequenceEvalAttr
    {
        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<AttrAllActiveLimitsPassed>(this);
        }

        protected override double CalculateValue()
        {
            int ret = 0;
            var limitAttributesAll =
                AttributeCollectionContext.GetAttributes<AttrAllActiveLimitsPassed>();
            foreach (var limitAttributesAll_ in limitAttributesAll)
            {
                if (limitAttributesAll_.Value.Value ?? false)
                {
                    ret++;
                }
            }

            // Example: 3 of 4 passed gives 100.0 / 4 * 3 = 75. With no attributes, 100.0 / 0 is
            // infinity, and multiplied by 0 the result is NaN.
            return (100.0 / limitAttributesAll.Count) * ret;
        }
    }

/*
 * Gives the percentage of AttrJobSequenceEvalPassed attributes in the collection context whose
 * result is true for a job. It recalculates on changes of those and of the measurement-level
 * AttrAllActiveLimitsPassed.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Calculates the percentage of passed measurements in a job.
/// </summary>

    public class AttrPercentOfPassedSequences : AggregateAttribute<double>, IJobEvalAttr
    {
        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<PassedDecision.JobMeasurementEvalAttributes.AttrAllActiveLimitsPassed>(this);
            AttributeCollectionContext.RegisterWatch<AttrJobSequenceEvalPassed>(this);
        }

        protected override double CalculateValue()
        {
            int ret = 0;
            var limitAttributesAll =
                AttributeCollectionContext.GetAttributes<AttrJobSequenceEvalPassed>();
            foreach (var limitAttributesAll_ in limitAttributesAll)
            {
                // A null sequence result counts as not passed but stays in the divisor.
                if (limitAttributesAll_.Value.Value ?? false)
                {
                    ret++;
                }
            }

            // Example: 2 passed of 5 sequences gives 20 * 2 = 40, while an empty collection gives
            // NaN.
            return (100.0 / limitAttributesAll.Count) * ret;
        }
    }

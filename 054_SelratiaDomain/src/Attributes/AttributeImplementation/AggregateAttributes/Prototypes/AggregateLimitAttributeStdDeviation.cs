/*
 * Computes the sample standard deviation of the T limit attribute results and evaluates it against
 * this attribute's limit; the mean comes from an AggregateLimitAttributeAverage<T> in the same
 * collection context, which is watched along with the T attributes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateLimitAttributeStdDeviation<T> : AggregateLimitAttribute<T>
          where T : LimitAttribute<AttrResultCompoundDouble>
    {
        private AggregateLimitAttributeAverage<T> aggregateAttributeAverage;

        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);

            aggregateAttributeAverage = AttributeCollectionContext.GetOrCreateAttribute<AggregateLimitAttributeAverage<T>>();
            WatchDependencyChanges(aggregateAttributeAverage);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            IList<T> attributes = GetAttributes();
            if (attributes.Count < 2)
            {
                // Fewer than two values return an empty result without any limit evaluation,
                // unlike the sum, average, max and min attributes.
                return new AttrResultCompoundDouble();
            }

            double average = aggregateAttributeAverage.Value.Value;
            double totalSquaredDiff = 0;

            foreach (T attribute in attributes)
            {
                totalSquaredDiff += Math.Pow(attribute.Value.Value - average, 2);
            }
            // With n-1 as the divisor, values 1, 3 and 5 have mean 3, so sqrt((4 + 0 + 4) / 2)
            // gives 2.
            double stdDev = Math.Sqrt(totalSquaredDiff / (attributes.Count - 1));
            return CalcDoubleResultCompound(stdDev);
        }
    }
}

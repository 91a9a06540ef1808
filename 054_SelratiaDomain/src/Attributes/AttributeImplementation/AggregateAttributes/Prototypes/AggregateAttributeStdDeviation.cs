/*
 * Computes the sample standard deviation of the T attribute values in the collection context,
 * taking the mean from an AggregateAttributeAverage<T> fetched from that context and watching both
 * it and the T attributes.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateAttributeStdDeviation<T> : AggregateAttribute<double>
        where T : AttributeCore<double>
    {
        AggregateAttributeAverage<T> aggregateAttributeAverage;

        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);

            aggregateAttributeAverage = AttributeCollectionContext.GetOrCreateAttribute<AggregateAttributeAverage<T>>();
            WatchDependencyChanges(aggregateAttributeAverage);
        }

        protected override double CalculateValue()
        {
            IList<T> attributes = AttributeCollectionContext.GetAttributes<T>();
            // A single value has no sample spread, so fewer than two give NaN.
            if (attributes.Count < 2)
            {
                return double.NaN;
            }

            double average = aggregateAttributeAverage.Value;
            double totalSquaredDiff = 0;
            foreach (T attribute in attributes)
            {
                totalSquaredDiff += Math.Pow(attribute.Value - average, 2);
            }
            // Divides by n-1: values 2, 4 and 6 have mean 4 and squared differences 4, 0 and 4, so
            // sqrt(8 / 2) gives 2.
            double stdDev = Math.Sqrt(totalSquaredDiff / (attributes.Count - 1));

            return stdDev;
        }
    }
}

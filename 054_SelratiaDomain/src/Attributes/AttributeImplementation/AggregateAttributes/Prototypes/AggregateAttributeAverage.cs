/*
 * Averages the values of all T attributes in the collection context; the watch on T registered in
 * InitDependencies makes any change to them trigger a recalculation.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateAttributeAverage<T> : AggregateAttribute<double>
        where T : AttributeCore<double>
    {
        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);
        }

        protected override double CalculateValue()
        {
            double result = 0;

            IList<T> attributes = AttributeCollectionContext.GetAttributes<T>();
            if (attributes.Count == 0)
            {
                return double.NaN;
            }

            foreach (T attribute in attributes)
            {
                result += attribute.Value;
            }
            // Example: values 2, 4 and 9 sum to 15, and 15 / 3 gives 5.
            result /= attributes.Count;

            return result;
        }
    }
}

/*
 * Returns the largest value among the T attributes in the collection context, or NaN when there
 * are none; the watch on T triggers recalculation.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateAttributeMax<T> : AggregateAttribute<double>
        where T : AttributeCore<double>
    {
        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);
        }

        protected override double CalculateValue()
        {
            // Any finite value replaces double.MinValue; NaN never compares greater, so it is
            // skipped, e.g. NaN, 3 and 7 give 7.
            double result = double.MinValue;

            IList<T> attributes = AttributeCollectionContext.GetAttributes<T>();
            if (attributes.Count == 0)
            {
                return double.NaN;
            }

            foreach (T attribute in attributes)
            {
                if (attribute.Value > result)
                {
                    result = attribute.Value;
                }
            }

            return result;
        }
    }
}

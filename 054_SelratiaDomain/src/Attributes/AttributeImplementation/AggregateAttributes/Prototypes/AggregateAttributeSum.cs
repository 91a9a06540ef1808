/*
 * Adds up the values of the T attributes in the collection context; the watch set up in
 * InitDependencies makes any change to them trigger a recalculation.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateAttributeSum<T> : AggregateAttribute<double>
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
                // An empty collection gives NaN, not 0, so having no data stays distinct from a
                // real zero sum.
                return double.NaN;
            }

            foreach (T attribute in attributes)
            {
                result += attribute.Value;
            }

            return result;
        }
    }
}

/*
 * Takes the smallest result among the T limit attributes and evaluates it against this attribute's
 * limit; with only the default constructor, the base getter is null, so all T attributes in the
 * context are used.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateLimitAttributeMin<T> : AggregateLimitAttribute<T>
            where T : LimitAttribute<AttrResultCompoundDouble>
    {
        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            // Begins at double.MaxValue; NaN results never compare smaller, so 0.5, NaN and 0.9
            // give 0.5.
            double result = double.MaxValue;

            IList<T> attributes = GetAttributes();
            if (attributes.Count == 0)
            {
                return CalcDoubleResultCompound(double.NaN);
            }

            foreach (T attribute in attributes)
            {
                if (attribute.Value.Value < result)
                {
                    result = attribute.Value.Value;
                }
            }

            return CalcDoubleResultCompound(result);
        }
    }
}

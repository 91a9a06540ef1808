/*
 * Sums the results of the T limit attributes that GetAttributes selects, which an optional
 * constructor delegate can narrow, and evaluates the total against this attribute's limit to
 * attach the index, name and colour.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateLimitAttributeSum<T> : AggregateLimitAttribute<T>
           where T : LimitAttribute<AttrResultCompoundDouble>
    {
        protected AggregateLimitAttributeSum() : base() { }
        protected AggregateLimitAttributeSum(Func<CollectionAttributeContext, IList<T>> attributeCollectionGetter) : base(attributeCollectionGetter) { }

        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            double result = 0;

            IList<T> attributes = GetAttributes();
            if (attributes.Count == 0)
            {
                // No attributes give NaN rather than 0, which is still evaluated against the
                // limit.
                return CalcDoubleResultCompound(double.NaN);
            }

            foreach (T attribute in attributes)
            {
                // Value.Value is read directly, so every T must hold a result; e.g. 1.5 and 2.5
                // sum to 4.0 before evaluation.
                result += attribute.Value.Value;
            }

            return CalcDoubleResultCompound(result);
        }
    }
}

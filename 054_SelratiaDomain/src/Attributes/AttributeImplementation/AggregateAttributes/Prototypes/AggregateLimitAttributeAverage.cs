/*
 * Averages the results of the T limit attributes that GetAttributes selects, then evaluates the
 * mean against this attribute's limit, so the result carries the limit index, name and colour when
 * a limit applies.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateLimitAttributeAverage<T> : AggregateLimitAttribute<T>
           where T : LimitAttribute<AttrResultCompoundDouble>
    {
        protected AggregateLimitAttributeAverage() : base() { }
        protected AggregateLimitAttributeAverage(Func<CollectionAttributeContext, IList<T>> attributeCollectionGetter) : base(attributeCollectionGetter) { }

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
                // With no attributes, CalcDoubleResultCompound still runs, with NaN as the value.
                return CalcDoubleResultCompound(double.NaN);
            }

            foreach (T attribute in attributes)
            {
                // Value.Value is read directly, so every T must hold a result; e.g. 10, 20 and 30
                // average to 20 before evaluation.
                result += attribute.Value.Value;
            }
            result /= attributes.Count;

            return CalcDoubleResultCompound(result);
        }
    }
}

/*
 * Takes the largest result among the T limit attributes that GetAttributes selects and evaluates
 * it against this attribute's limit to attach the index, name and colour; the watch on T triggers
 * recalculation.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Events;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateLimitAttributeMax<T> : AggregateLimitAttribute<T>
            where T : LimitAttribute<AttrResultCompoundDouble>
    {
        protected AggregateLimitAttributeMax() : base() { }
        protected AggregateLimitAttributeMax(Func<CollectionAttributeContext, IList<T>> attributeCollectionGetter) : base(attributeCollectionGetter) { }

        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            // Any larger value replaces double.MinValue; NaN results never compare greater and are
            // skipped, e.g. 1.2, NaN and 0.8 give 1.2.
            double result = double.MinValue;

            IList<T> attributes = GetAttributes();
            if (attributes.Count == 0)
            {
                // An empty collection still goes through limit evaluation, with NaN as the value.
                return CalcDoubleResultCompound(double.NaN);
            }

            foreach (T attribute in attributes)
            {
                if (attribute.Value.Value > result)
                {
                    result = attribute.Value.Value;
                }
            }

            return CalcDoubleResultCompound(result);
        }
    }
}

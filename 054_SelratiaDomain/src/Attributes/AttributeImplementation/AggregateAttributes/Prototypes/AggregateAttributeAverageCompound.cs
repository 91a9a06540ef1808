/*
 * Averages the compound results of all T attributes in the collection context into a new
 * AttrResultCompoundDouble; the watch on T registered in InitDependencies makes their changes
 * trigger a recalculation.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    public abstract class AggregateAttributeAverageCompound<T> : AggregateAttribute<AttrResultCompoundDouble>
        where T : AttributeCore<AttrResultCompoundDouble>
    {
        private readonly IColibriLoggerSingleton logger;

        protected AggregateAttributeAverageCompound(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        protected override void InitDependencies()
        {
            AttributeCollectionContext.RegisterWatch<T>(this);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            double result = 0;

            IList<T> attributes = AttributeCollectionContext.GetAttributes<T>();
            if (attributes.Count == 0)
            {
                // With no T attributes the result is a default AttrResultCompoundDouble, not one
                // wrapping NaN.
                return new AttrResultCompoundDouble();
            }

            foreach (T attribute in attributes)
            {
                // A missing result counts as NaN; it is logged but still added, so it turns the
                // whole average into NaN, e.g. 2, NaN and 4 give NaN.
                double value = attribute.Value?.Value ?? double.NaN;

                if (double.IsNaN(value))
                {
                    logger.DebugFormat("NaN value in '{0}' - cannot calculate average.", GetType());
                }

                result += value;
            }
            result /= attributes.Count;

            return new AttrResultCompoundDouble(result);
        }
    }
}

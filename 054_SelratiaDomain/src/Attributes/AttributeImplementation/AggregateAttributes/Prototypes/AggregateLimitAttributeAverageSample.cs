/*
 * Mirrors, as a limit attribute, the result of a T attribute taken from the average context that
 * its own context exposes through IHasAverageContext. It watches that average context's
 * SpectralData property, so a spectral change marks this attribute dirty.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes
{
    // This attribute is here only because we need to trigger the dirty state on any spectral data change.
    public abstract class AggregateLimitAttributeAverageSample<T> : LimitAttribute<AttrResultCompoundDouble>
           where T : LimitAttribute<AttrResultCompoundDouble>
    {
        protected override void InitDependencies()
        {
            IHasAverageContext context = this.GetTypedContextWithCheck<IHasAverageContext>();
            if (context != null)
            {
                WatchPropertyChanges(context.AverageContext, nameof(AverageSampleJobMeasEvalContext.SpectralData));
            }
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            IHasAverageContext context = this.GetTypedContextWithCheck<IHasAverageContext>();
            if (context != null)
            {
                // The T attribute is created in the average context on first use.
                return context.AverageContext.GetOrCreateAttribute<T>().Value;
            }
            // When no IHasAverageContext is obtained, no result is returned.
            return null;
        }
    }
}

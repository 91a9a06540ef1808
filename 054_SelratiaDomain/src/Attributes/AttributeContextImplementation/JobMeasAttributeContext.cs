/*
 * Measurement-level attribute context that keeps the JobMeasurement given to Initialize, exposed
 * through a protected property.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public class JobMeasAttributeContext : AttributeContext
    {
        public JobMeasAttributeContext(IObjectFactory factory)
            : base(factory)
        {
        }

        [DoNotSerializeToUi]
        protected JobMeasurement JobMeasurement { get; private set; }

        /// <summary>
        /// Calling Initialize again replaces the stored measurement; only the first argument is
        /// kept.
        /// </summary>
        public void Initialize(JobMeasurement jobMeasurement, JobMeasurement targetMeasurement = null)
        {
            this.JobMeasurement = jobMeasurement;
        }
    }
}

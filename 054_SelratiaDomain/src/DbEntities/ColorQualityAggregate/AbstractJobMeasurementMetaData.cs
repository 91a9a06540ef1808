/*
 * Empty abstract ModelBase subclass with a protected constructor; it adds no members or behavior.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public abstract class AbstractJobMeasurementMetaData : ModelBase
    {
        protected AbstractJobMeasurementMetaData()
        {
        }
    }
}

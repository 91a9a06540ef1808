/*
 * Capability interface exposing the measurement metadata object, which is null when absent.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobMeasMetaData
{
    AbstractJobMeasurementMetaData? MetaData { get; }
}

/*
 * Capability interface exposing the measurement data object, which is null when absent.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobMeasData
{
    AbstractJobMeasurementData? Data { get; }
}

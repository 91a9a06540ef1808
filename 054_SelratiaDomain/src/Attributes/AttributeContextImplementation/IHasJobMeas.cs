/*
 * Capability interface giving access to the underlying job measurement entity.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobMeas
{
    JobMeasurement Measurement { get; }
}

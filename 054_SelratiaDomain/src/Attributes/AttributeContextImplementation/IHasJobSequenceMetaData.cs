/*
 * Capability interface exposing the job sequence metadata, which is null when absent.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobSequenceMetaData
{
    AbstractJobSequenceMetaData? JobSequenceMetaData { get; }
}

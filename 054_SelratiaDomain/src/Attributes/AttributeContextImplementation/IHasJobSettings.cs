/*
 * Capability interface giving access to the job settings used for evaluation.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobSettings
{
    JobSettings Settings { get; }
}

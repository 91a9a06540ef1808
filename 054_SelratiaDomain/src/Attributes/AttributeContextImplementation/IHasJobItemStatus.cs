/*
 * Capability interface exposing a job item status, which may be null.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasJobItemStatus
{
    IJobItemStatus? JobItemStatus { get; }
}

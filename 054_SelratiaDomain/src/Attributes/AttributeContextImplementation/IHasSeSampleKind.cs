/*
 * Capability interface exposing an optional sample kind, which is null when unknown.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasSeSampleKind
{
    SeSampleKind? SeSampleKind { get; }
}

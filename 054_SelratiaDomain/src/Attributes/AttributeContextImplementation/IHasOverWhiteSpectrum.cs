/*
 * Capability interface exposing the over-white spectrum, which is null when absent.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasOverWhiteSpectrum
{
    OverwhiteSpectrum? OverwhiteSpectrum { get; }
}

/*
 * Capability interface exposing read-only spectral data measured over black, which may be null.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DataContext;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasOverBlackSpectralData
{
    ReadOnlyColibriSpectrum? OverblackSpectralData { get; }
}

/*
 * Wraps a spectrum DTO together with the spectrum format it should be evaluated in, and converts
 * it into a read-only spectrum.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.Clusters;

public class ColibriSpectrumDto
{
    public ColibriSpectrumDto ( SpectrumDto SpectrumDto, SpectrumFormat EvaluationSpectrumFormat )
    {
        this.SpectrumDto = SpectrumDto;
        this.EvaluationSpectrumFormat = EvaluationSpectrumFormat;
    }

    public SpectrumDto SpectrumDto { get; init; }
    public SpectrumFormat EvaluationSpectrumFormat { get; init; }

    public SpectrumFormat GetNonWildcardEvaluationSpectrumFormat ()
    {
        // Any concrete format is returned unchanged. Only Wildcard is replaced, with
        // NewDefaultMaxRange.
        if ( EvaluationSpectrumFormat != SpectrumFormat.Wildcard )
            return EvaluationSpectrumFormat;

        return SpectrumFormat.NewDefaultMaxRange;
    }

    public ReadOnlyColibriSpectrum ToReadOnlySpectrum ()
    {
        // The specular type follows the DTO: SPIN when gloss is included, and SPEX otherwise.
        return new ReadOnlyColibriSpectrum ( SpectrumDto.SpectralData, SpectrumDto.IsGlossIncluded () ? SpecularType.SPIN : SpecularType.SPEX );
    }
}

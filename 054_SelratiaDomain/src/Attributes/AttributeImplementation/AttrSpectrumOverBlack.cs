/*
 * Spectrum attribute that feeds the over-black spectral data of its context into the shared
 * calculation of AttrSpectrumBase.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrSpectrumOverBlack : AttrSpectrumBase
{
    public AttrSpectrumOverBlack(ColibriSpectrumDtoCalculator selratiaSpectrumDtoCalculator) : base(selratiaSpectrumDtoCalculator) { }

    protected override ReadOnlyColibriSpectrum GetRawSpectrum()
    {
        // The context must implement IHasOverBlackSpectralData; any other context makes each
        // calculation throw InvalidOperationException instead of returning null.
        if (Context is not IHasOverBlackSpectralData hasSpectralData)
        {
            throw new InvalidOperationException(
                $"This attribute can only be used on an attribute context that implements {nameof(IHasSpectralData)}");
        }

        return hasSpectralData.OverblackSpectralData;
    }
}

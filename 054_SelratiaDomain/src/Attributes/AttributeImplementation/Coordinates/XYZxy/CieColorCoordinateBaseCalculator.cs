/*
 * Maps a spectrum plus a standard illuminant and observer onto CIE coordinates. It first folds
 * illuminant and observer into one combined value, converts that to the compute layer's
 * representation, and passes it with the spectrum to ICieCoordinateCalculator. Missing inputs or
 * an empty spectral array give null instead of an exception.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class CieColorCoordinateBaseCalculator
{
    private readonly ICieCoordinateCalculator colorCoordinateCalculator;
    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;

    public CieColorCoordinateBaseCalculator(
        ICieCoordinateCalculator colorCoordinateCalculator,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper)
    {
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
    }

    public CieCoordinatesDto CalculateValue(
        SpectrumDto spectrum,
        StdIlluminant illuminant,
        StdObserver observer)
    {
        // An empty SpectralData array (Length 0) returns null, and callers such as AttrXYZxyBase
        // pass this null on as their attribute value.
        if (spectrum == null || spectrum.SpectralData?.Length == 0 || illuminant == null || observer == null)
        {
            return null;
        }

        // TryFromIllAndObs combines the pair into one value, and ToCompute then translates it into
        // the type that the coordinate calculator expects.
        var readIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(illuminant, observer);
        var illuminantObserver = stdIlluminantObserverMapper.ToCompute(readIlluminantObserver);
        return colorCoordinateCalculator.CalculateFromSpectrum(spectrum, illuminantObserver);
    }
}

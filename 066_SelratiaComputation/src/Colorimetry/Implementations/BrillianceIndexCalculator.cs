/*
 * Computes a brilliance index from a specular-included and a specular-excluded spectrum. Both are
 * converted to XYZ with the injected calculator under the same illuminant, observer and bandpass
 * settings, and only Y is used.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

public class BrillianceIndexCalculator(IColorCoordinateCalculator colorCoordinateCalculator) : IBrillianceIndexCalculator
{
    /// <summary>
    /// Result is the Y difference per thousand of the included Y. For example, Y values of 40 and
    /// 38 give 2 × 1000 / 40 = 50. An included Y of zero yields infinity or NaN.
    /// </summary>
    public double CalculateBrillianceIndex(
        double[] sciSpectrum,
        double[] sceSpectrum,
        StdIlluminant illuminant,
        StdObserver observer,
        BandpassCorrectedState bandpassCorrected)
    {
        // Y with the specular component included.
        var sciColorCoordinates = colorCoordinateCalculator.XYZxyFromSpectrum(sciSpectrum, illuminant, observer, bandpassCorrected);

        // Y with the specular component excluded.
        var sceColorCoordinates = colorCoordinateCalculator.XYZxyFromSpectrum(sceSpectrum, illuminant, observer, bandpassCorrected);

        // Calculate the brilliance index
        return (sciColorCoordinates.Y - sceColorCoordinates.Y) * 1000d / sciColorCoordinates.Y;
    }
}

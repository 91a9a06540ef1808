/*
 * Computes opacity as the over-black CIE Y divided by the over-white CIE Y, times 100, with both
 * spectra converted to XYZ under the CTwo illuminant/observer.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

/// <summary>
///Please refer to ":/Standards/BS_EN_ISO_2471_2008_ENG_Standard.pdf" for instructions.
/// </summary>
public class OpacityCalculator : IOpacityCalculator
{
    private readonly ICieCoordinateCalculator cieCoordinateCalculator;

    public OpacityCalculator(ICieCoordinateCalculator cieCoordinateCalculator)
    {
        this.cieCoordinateCalculator = cieCoordinateCalculator;
    }

    public double Calculate(SpectrumDto overwhiteSpectrumDto, SpectrumDto overblackSpectrumDto)
    {
        var overWhiteXyzxy = cieCoordinateCalculator.XYZxyFromSpectrum(overwhiteSpectrumDto, IlluminantObserver.CTwo);
        var overBlackXyzxy = cieCoordinateCalculator.XYZxyFromSpectrum(overblackSpectrumDto, IlluminantObserver.CTwo);

        double whiteCieY = overWhiteXyzxy.Y;
        double blackCieY = overBlackXyzxy.Y;
        // A zero over-white Y would divide by zero, so NaN is returned instead. Example: white Y
        // 80 and black Y 72 give 90.
        if (whiteCieY != 0)
        {
            return (blackCieY / whiteCieY) * 100;
        }

        return double.NaN;
    }
}

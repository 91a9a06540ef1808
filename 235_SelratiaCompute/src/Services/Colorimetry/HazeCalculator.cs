using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class HazeCalculator(
    ICieCoordinateCalculator coordinateCalculator)
    : IHazeCalculator
{
    /// <summary>
    /// Calculate correlated haze from transmittance over white and black backgrounds 
    /// </summary>
    /// <param name="tSpectrumWhite">transmittance over white background</param>
    /// <param name="tSpectrumBlack">transmittance over black background</param>
    /// <param name="illuminantObserver">only A/2° and C/2° supported</param>
    /// <returns>correlated haze in percent, rounded to two decimals</returns>
    /// <exception cref="ArgumentException">illuminantObserver should be A/2° or C/2°</exception>
    public double CorrelatedHaze(SpectrumDto tSpectrumWhite, SpectrumDto tSpectrumBlack,
        IlluminantObserver illuminantObserver)
    {
        // Haze is defined here only for the 2° observer with illuminant A or C. Other combinations
        // throw.
        if (!ValidateIlluminantObserver(illuminantObserver))
        {
            throw new ArgumentException("Observer should be 2°");
        }

        var xyzWhite = coordinateCalculator.XYZxyFromSpectrum(tSpectrumWhite, illuminantObserver);
        var xyzBlack = coordinateCalculator.XYZxyFromSpectrum(tSpectrumBlack, illuminantObserver);

        // The black-background Y as a percentage of the white-background Y. A white Y of 0 yields
        // infinity or NaN.
        return Math.Round(100.0 * xyzBlack.Y / xyzWhite.Y, 2);
    }

    private bool ValidateIlluminantObserver(IlluminantObserver illuminantObserver)
    {
        return illuminantObserver == IlluminantObserver.ATwo || illuminantObserver == IlluminantObserver.CTwo;
    }
}

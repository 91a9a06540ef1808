/*
 * Classifies a colour into a direction from the signs of its a* and b* under D65/10° and from the
 * ratio |b/a|.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class Din55980DirectionCalculator(ICieCoordinateCalculator cieCoordinateCalculator)
    : IDin55980DirectionCalculator
{
    private ICieCoordinateCalculator coordinateCalculator = cieCoordinateCalculator;

    public Din55980DirectionEnum Calculate(SpectrumDto spectrumDto)
    {
        var cieLab = coordinateCalculator.LabChFromSpectrum(spectrumDto, IlluminantObserver.D65Ten);
        var a = cieLab.a;
        var b = cieLab.b;

        // Colours lying on either axis, including the neutral point, return Undefined.
        if (a == 0 || b == 0)
        {
            return Din55980DirectionEnum.Undefined;
        }
        
        // Ratio bands: under 0.4 only the sign of a decides, from 0.4 up to 2.5 the quadrant
        // decides, and at 2.5 or more only the sign of b decides. Example: a = 10, b = 2 gives 0.2
        // and GreenG.
        var ab = Math.Abs(b / a);
        if (ab < 0.4)
        {
            return a < 0 ? Din55980DirectionEnum.RedR : Din55980DirectionEnum.GreenG;
        }

        if (ab is >= 0.4 and < 2.5)
        {
            if (b >= 0)
            {
                return a < 0 ? Din55980DirectionEnum.OrangeYR : Din55980DirectionEnum.YellowGreenYG;
            }
            return a < 0 ? Din55980DirectionEnum.BlueGreenBG : Din55980DirectionEnum.VioletBR;
        }

        return b < 0 ? Din55980DirectionEnum.BlueB : Din55980DirectionEnum.YellowY;
    }
}

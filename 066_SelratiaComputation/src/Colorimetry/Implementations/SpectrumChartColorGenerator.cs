using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Curve colours for the spectrum chart: evenly spaced hues at one lightness and chroma (CIELab,
/// D65/2°, shown as sRGB), leaving out the hue angles excludeStart..excludeEnd (degrees).
/// </summary>
public class SpectrumChartColorGenerator : ISpectrumChartColorGenerator
{
    /// <summary>
    /// With over-black curves, an over-white curve and its over-black curve come as a pair, so
    /// every hue is given twice in a row.
    /// </summary>
    public List<IColorCoordRGB> GenerateColors(int numOfSamples, double l, double c, double excludeStart, double excludeEnd,
        bool hasOverBlack)
    {
        var colors = new List<IColorCoordRGB>(Math.Max(numOfSamples, 0));
        if (numOfSamples <= 0)
        {
            return colors;
        }

        int numOfHues = hasOverBlack ? (numOfSamples + 1) / 2 : numOfSamples;
        double excluded = Math.Max(0, Math.Min(360, excludeEnd - excludeStart));
        double hueStep = (360 - excluded) / numOfHues;
        IColorCoordXYZxy whitePoint = ColorCoordinateCalculator.GetWhitePoint(
            LightFactory.GetInstance(31, StdObserver.TwoDegree, StdIlluminant.D65, BandpassCorrectedState.Unknown));

        for (int i = 0; i < numOfHues && colors.Count < numOfSamples; i++)
        {
            // Hues start at the end of the excluded span and go round to its start.
            double hue = (excludeEnd + i * hueStep) % 360;
            IColorCoordLabCh labCh = ColorCoordinateCalculator.LabChFromLCh(l, c, hue);
            IColorCoordXYZxy xyz = ColorCoordinateCalculator.XYZxyFromLabCh(labCh, whitePoint);
            IColorCoordRGB rgb = ColorCoordinateCalculator.StandardRGBFromXYZ(xyz, whitePoint);
            colors.Add(rgb);
            if (hasOverBlack && colors.Count < numOfSamples)
            {
                colors.Add(rgb);
            }
        }

        return colors;
    }
}

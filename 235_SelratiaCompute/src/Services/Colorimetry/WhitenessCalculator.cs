/*
 * Computes a whiteness index from XYZ and chromaticity, picking the formula by which norm group
 * contains the target norm. The groups are tested in a fixed order (CIE, then Berger, then
 * Hunter), so a norm listed in several groups gets the first match, and a norm in none throws.
 * Each formula returns NaN, rather than throwing, for illuminant or observer combinations it does
 * not handle. Only the Hunter path uses the injected calculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Framework.Architecture;

namespace Selratia.Compute.Services.Colorimetry;

public class WhitenessCalculator : IWhitenessCalculator
{
    private readonly IHunterCoordinateCalculator hunterCoordinateCalculator;

    public WhitenessCalculator(IHunterCoordinateCalculator hunterCoordinateCalculator)
    {
        this.hunterCoordinateCalculator = hunterCoordinateCalculator;
    }

    public double Calculate(IlluminantObserver illuminantObserver, IHasXYZxy colorCoordXYZxy, IHasXYZxy whitePoint, TechnicalNormEnum targetNorm)
    {
        if (WhitenessConformedTechnicalNorms.NormsConformedByWhitenessCie.Contains(targetNorm))
        {
            return WhitenessCie(illuminantObserver, colorCoordXYZxy, whitePoint);
        }

        if (WhitenessConformedTechnicalNorms.NormsConformedByWhitenessBerger.Contains(targetNorm))
        {
            return WhitenessBerger(illuminantObserver, colorCoordXYZxy);
        }

        if (WhitenessConformedTechnicalNorms.NormsConformedByWhitenessHunter.Contains(targetNorm))
        {
            return WhitenessHunter(colorCoordXYZxy, whitePoint);
        }

        throw new ApplicationException($"Whiteness not supported for {targetNorm}");
    }

    private static double WhitenessCie(
        IlluminantObserver illuminantObserver,
        IHasXYZxy colorCoordXYZxy,
        IHasXYZxy whitePoint)
    {
        // Uses the chromaticities of the sample and the white point plus the sample's Y. A sample
        // exactly on the white point with Y = 95 scores 95, and moving x 0.001 below xn adds 0.8.
        var x = colorCoordXYZxy.x;
        var y = colorCoordXYZxy.y;
        var Y = colorCoordXYZxy.Y;

        var xn = whitePoint.x;
        var yn = whitePoint.y;

        // Illuminants C, D50 and D65 are accepted with any observer. Every other illuminant yields
        // NaN.
        if (IsWhitenessCieIsDefined(illuminantObserver))
        {
            return Y + 800.0 * (xn - x) + 1700.0 * (yn - y);
        }

        return double.NaN;
    }

    private static double WhitenessBerger(
        IlluminantObserver illuminantObserver,
        IHasXYZxy colorCoordXYZxy)
    {
        Check.ArgumentNullCheck(illuminantObserver, nameof(illuminantObserver), nameof(WhitenessBerger));
        Check.ArgumentNullCheck(colorCoordXYZxy, nameof(colorCoordXYZxy), nameof(WhitenessBerger));

        // Only D65 is handled, and the ten-degree coefficients are tried first. Ten-degree example
        // with X = 90, Y = 95, Z = 100: 95 + 344.8 - 351.36 = 88.44.
        if (!illuminantObserver.IsIlluminantD65)
        {
            return double.NaN;
        }

        if (illuminantObserver.IsObserverTenDegree)
        {
            return colorCoordXYZxy.Y + 3.448 * colorCoordXYZxy.Z - 3.904 * colorCoordXYZxy.X;
        }

        if (illuminantObserver.IsObserverTwoDegree)
        {
            return colorCoordXYZxy.Y + 3.440 * colorCoordXYZxy.Z - 3.895 * colorCoordXYZxy.X;
        }

        // D65 with an observer that is neither two-degree nor ten-degree falls through to NaN.
        return double.NaN;
    }

    private double WhitenessHunter(
        IHasXYZxy colorCoordXYZxy,
        IHasXYZxy whitePoint)
    {
        Check.ArgumentNullCheck(colorCoordXYZxy, nameof(colorCoordXYZxy), nameof(WhitenessHunter));
        Check.ArgumentNullCheck(whitePoint, nameof(whitePoint), nameof(WhitenessHunter));

        // Hunter coordinates are taken relative to the given white point. The index is L minus
        // three times b, so a larger b lowers the score.
        var selreRelCh = hunterCoordinateCalculator.SelreRelChFromXYZxy(colorCoordXYZxy, whitePoint);
        return selreRelCh.L - 3.0 * selreRelCh.b;
    }

    private static bool IsWhitenessCieIsDefined(IlluminantObserver illuminantObserver)
    {
        // The observer is not checked here.
        return illuminantObserver.IsIlluminantC ||
               illuminantObserver.IsIlluminantD50 ||
               illuminantObserver.IsIlluminantD65;
    }
}

/*
 * Finds the strength factor that brings a reflectance spectrum to one of five depth levels (_1,
 * _3, _9, _25, _200), and chooses a level when none is given. c_ST separates the colorant's K/S
 * from the white's K/S. It then repeatedly scales the colorant part, rebuilds the reflectance and
 * recomputes CIE coordinates until Bwert, the signed gap to the level, is near zero. Bwert turns
 * X, Y, Z into a radius and hue angle about a fixed chromaticity point and compares them with
 * Aphi, a piecewise cubic read from the CieA table for the observer and level.
 * GuessOptimalColorDepth picks the level with the smallest gap, and CorrFati and
 * AdjustToColorDepthLevel are the public entry points built on these.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry;

public class ColorDepthCalculator : IColorDepthCalculator
{
    /// <summary>
    /// Returns the strength factor needed to bring the sample to the requested depth level, plus
    /// the adjusted reflectance. For AUTO the factor stays 0.0 and adjusted stays null, so callers
    /// dividing by it must handle that case.
    /// </summary>
    public double CorrFati(IlluminantObserver illuminantObserverEnum, SpectrumDto whiteSpectrum,
       SpectrumDto sampleSpectrum, ColorDepthEnum fatiLevel, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition,
       out SpectrumDto? adjusted)
    {
        // Aphi has table ranges only for CTwo and D65Ten, so every other observer is replaced by
        // D65Ten before any coordinates are computed.
        var illuminantObserver = GetIlluminantObserverForColorDepth(illuminantObserverEnum);

        var corrFati = 0.0;
        adjusted = null;

        switch (fatiLevel)
        {
            case ColorDepthEnum._1:
            case ColorDepthEnum._3:
            case ColorDepthEnum._9:
            case ColorDepthEnum._25:
            case ColorDepthEnum._200:
                // The casts to ColorDepthLevelsEnum rely on the _1.._200 members sharing numeric
                // values with the _1.._200 level members.
                corrFati = c_ST(illuminantObserver, whiteSpectrum, sampleSpectrum, out var adjustedSpectralData,
                    (ColorDepthLevelsEnum)fatiLevel, kubelkaMunkBoundaryCondition);
                // The adjusted spectrum keeps the sample's geometry, instrument, bandpass and
                // processing data but is always typed as Reflectance, because c_ST returns
                // reflectance values with the gloss offset restored.
                var adjustedMeasCond = new MeasurementConditionsDto(
                    SpectrumTypeEnum.Reflectance,
                    sampleSpectrum.MeasurementConditions.MeasGeometryType,
                    sampleSpectrum.MeasurementConditions.MeasIlluminationType,
                    sampleSpectrum.MeasurementConditions.AspecularAngle,
                    sampleSpectrum.MeasurementConditions.InstrumentModel,
                    sampleSpectrum.MeasurementConditions.InstrumentSerialNumber,
                    sampleSpectrum.MeasurementConditions.BandpassCorrected,
                    sampleSpectrum.MeasurementConditions.AppliedProcessing);
                
                adjusted = new SpectrumDto(adjustedSpectralData, adjustedMeasCond);
                break;
            case ColorDepthEnum.AUTO:
                break;
            // Any other value, such as NONE, is rejected; only the five levels and AUTO are
            // handled.
            default:
                throw new ArgumentException("ColorDepth not Supported");
        }

        return corrFati;
    }

    /// <summary>
    /// Keeps CTwo and D65Ten and maps everything else to D65Ten; GuessOptimalColorDepth and
    /// AdjustToColorDepthLevel use it too, so the level guess and the factor are computed for the
    /// same observer.
    /// </summary>
    private static IlluminantObserver GetIlluminantObserverForColorDepth(IlluminantObserver illuminantObserverEnum)
    {
        return illuminantObserverEnum == IlluminantObserver.CTwo || illuminantObserverEnum == IlluminantObserver.D65Ten 
            ? illuminantObserverEnum 
            : IlluminantObserver.D65Ten;
    }

    /// <summary>
    /// Explicit interface member that forwards to the internal static GuessOptimalColorDepth, which
    /// ColorStrengthRalletecCalculator also calls directly.
    /// </summary>
    ColorDepthEnum IColorDepthCalculator.GuessOptimalColorDepth(IlluminantObserver illObs, SpectrumDto stdSpectrum, ColorDepthEnum colorDepth)
    {
        return GuessOptimalColorDepth(illObs, stdSpectrum, colorDepth);
    }

    /// <summary>
    /// Overload for callers that need only the factor; the adjusted spectrum is discarded.
    /// </summary>
    public double CorrFati(IlluminantObserver illObs, SpectrumDto whiteSpectrum,
       SpectrumDto sampleSpectrum, ColorDepthEnum fatiLevel, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition)
    {
        return CorrFati(illObs, whiteSpectrum,
             sampleSpectrum, fatiLevel, kubelkaMunkBoundaryCondition, out _);

    }

    /// <summary>
    /// Returns the factor Re by which the sample's colorant K/S (its K/S minus the white's) must be
    /// scaled so that the rebuilt reflectance lands on the level, and outputs that rebuilt
    /// reflectance in adjusted. It makes up to 100 passes over fixed 43-entry arrays, so both
    /// spectra need at least 43 values.
    /// </summary>
    private double c_ST(IlluminantObserver light, SpectrumDto whiteSpectrum,
        SpectrumDto sample, out double[] adjusted, ColorDepthLevelsEnum colorDepthLevel, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition)
    {
        var Re = 0.0;
        var zpr = new double[43];
        adjusted = new double[43];
        int i, iter = 1;
        var contains043 = sample.IsGlossIncluded();
        // Both K/S conversions use the sample's gloss and Saunderson flags, so the white is
        // converted under the sample's measurement conditions.
        var ksFromReflectionRef = KubelkaMunkTransform.KdSFromReflection(whiteSpectrum.SpectralData, kubelkaMunkBoundaryCondition, contains043, sample.MeasurementConditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum.SaundersonCorrection));
        var ksFromReflectionSpec = KubelkaMunkTransform.KdSFromReflection(sample.SpectralData, kubelkaMunkBoundaryCondition, 
            contains043, sample.MeasurementConditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum.SaundersonCorrection));

        var gloss = contains043 ? 0.04f : 0.0;
        for (i = 0; i < 43; i++)
        {
            // Starting point for the first CIE evaluation: the sample reflectance with the flat
            // 0.04 gloss removed, floored at 0.
            adjusted[i] = Math.Max(0, sample.SpectralData[i] - gloss);
            // Colorant-only K/S; differences below 0.0001 are zeroed. With no positive difference,
            // Re stays 0 and iter stays 1, so the single pass breaks on Re < 0.001 and the zero is
            // later turned into 1.
            ksFromReflectionSpec[i] = ksFromReflectionSpec[i] - ksFromReflectionRef[i];
            if (ksFromReflectionSpec[i] < 0.0001)
            {
                ksFromReflectionSpec[i] = 0.0;
            }
            else
            {
                // One positive difference is enough to start the search from Re = 1 with a budget
                // of 100 passes.
                Re = 1.0;
                iter = 100;
            }
        }

        var cieCoordinateCalculator = new CieCoordinateCalculator();

        do
        {
            // Each pass scores the current adjusted reflectance: the first pass scores the
            // gloss-free sample, and later passes score the rebuilt spectrum.
            var value = cieCoordinateCalculator.CalculateFromArray(adjusted, light, sample.MeasurementConditions.BandpassCorrected);
            var dwc = Bwert(value, colorDepthLevel);
            // Converged when the gap to the level is within 0.00001; breaking leaves iter
            // non-zero, so the current Re is kept.
            if (Math.Abs(dwc)<=0.00001)
            {
                break;
            }
            // Multiplicative update: a positive gap shrinks Re and a negative gap grows it. For
            // example, dwc = 2 gives Re × 0.81 with base 0.9, or Re × 0.9025 with the gentler 0.95
            // used for TransparentInk.
            if (kubelkaMunkBoundaryCondition == KubelkaMunkBoundaryCondition.TransparentInk)
            {
                Re *= Math.Pow(0.95, dwc);
            }
            else
            {
                Re *= Math.Pow(0.9, dwc);
            }
            // Stops once Re leaves 0.001..100; iter is still non-zero, so that Re is returned,
            // while adjusted still holds the spectrum rebuilt on the previous pass.
            if (Re > 100 || Re < 0.001)
            {
                break;
            }

            for (i = 0; i < 43; i++)
            {
                // Rebuilt K/S is the white's K/S plus the scaled colorant part, so Re = 1
                // reproduces the sample's own K/S after the 0.0001 clamp.
                zpr[i] = ksFromReflectionRef[i] + Re * ksFromReflectionSpec[i];
            }

            // The gloss flag is false here because the 0.04 is added back separately after the
            // loop.
            adjusted = KubelkaMunkTransform.ReflectionFromKdS(zpr, kubelkaMunkBoundaryCondition, false, 
                sample.MeasurementConditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum.SaundersonCorrection));
        } while (--iter != 0);

        if (contains043)
        {
            for (i = 0; i < 43; i++)
            {
                adjusted[i] = adjusted[i] + 0.04f;
            }
        }

        // iter reaches 0 only when all 100 passes ran without a break, and then the factor falls
        // back to 1; an effectively zero factor, as in the no-colorant case, also becomes 1.
        Re = (iter != 0) ? Re : 1;
        Re = (Math.Abs(Re) < 1E-07) ? 1 : Re;
        
        return Re;

    }

    /// <summary>
    /// Signed gap between a colour and a depth level: C + 10·√Y·(r·Aphi(phi) − 1), zero when the
    /// colour sits on the level. An unknown level returns 0, which c_ST treats as already
    /// converged.
    /// </summary>
    private static double Bwert(CieCoordinatesDto cieCoordinatesDto, ColorDepthLevelsEnum colorDepth)
    {
        double C;
        switch (colorDepth)
        {
            case ColorDepthLevelsEnum._1:
                C = 20;
                break;
            case ColorDepthLevelsEnum._3:
                C = 29;
                break;
            case ColorDepthLevelsEnum._9:
                C = 41;
                break;
            case ColorDepthLevelsEnum._25:
                C = 56;
                break;
            case ColorDepthLevelsEnum._200:
                C = 73;
                break;
            default:
                return 0;
        }

        // Chromaticity x and y are offset by a fixed point, so r and phi are polar coordinates
        // about that point.
        var sum = cieCoordinatesDto.X + cieCoordinatesDto.Y + cieCoordinatesDto.Z;
        var fx = cieCoordinatesDto.X / sum - 0.3138;
        var fy = cieCoordinatesDto.Y / sum - 0.331;
        var Y = cieCoordinatesDto.Y;
        var r = Math.Sqrt(fx * fx + fy * fy);
        // Converts radians to degrees and moves the angle into [0, 360) for the Aphi lookup.
        var phi = Math.Atan2(fy, fx) * 57.29577951;
        if (phi < 0)
        {
            phi += 360;
        }

        // Example: level _9 (C = 41), Y = 25 and r·Aphi = 0.8 give 41 + 10·5·(−0.2) = 31, a
        // positive gap, so c_ST shrinks Re.
        return C + 10 * Math.Sqrt(Y) * (r * Aphi(phi, colorDepth, cieCoordinatesDto.IlluminantObserver) - 1);
    }

    /// <summary>
    /// Evaluates a cubic in the hue angle from one CieA row; lo..hi is the row range for the
    /// observer and level, and each row holds a start angle and four coefficients. Returns 0 for an
    /// unsupported observer or level.
    /// </summary>
    private static double Aphi(double phi, ColorDepthLevelsEnum st, IlluminantObserver illuminantObserver)
    {
        int i, lo, hi;
        double dx, dx2;

        switch (illuminantObserver.TypeEnum)
        {
            case IlluminantObserverEnum.CTwo:
                switch (st)
                {
                    case ColorDepthLevelsEnum._1:
                        lo = 0;
                        hi = 6;
                        break;
                    case ColorDepthLevelsEnum._3:
                        lo = 7;
                        hi = 14;
                        break;
                    case ColorDepthLevelsEnum._9:
                        lo = 15;
                        hi = 21;
                        break;
                    case ColorDepthLevelsEnum._25:
                        lo = 22;
                        hi = 29;
                        break;
                    case ColorDepthLevelsEnum._200:
                        lo = 30;
                        hi = 37;
                        break;
                    default:
                        return 0;
                }

                break;
            case IlluminantObserverEnum.D65Ten:
                switch (st)
                {
                    case ColorDepthLevelsEnum._1:
                        lo = 38;
                        hi = 45;
                        break;
                    case ColorDepthLevelsEnum._3:
                        lo = 46;
                        hi = 54;
                        break;
                    case ColorDepthLevelsEnum._9:
                        lo = 55;
                        hi = 62;
                        break;
                    case ColorDepthLevelsEnum._25:
                        lo = 63;
                        hi = 72;
                        break;
                    case ColorDepthLevelsEnum._200:
                        lo = 73;
                        hi = 85;
                        break;
                    default:
                        return 0;
                }

                break;
            default:
                return 0;
        }

        // Finds the row whose start angle is at or below phi and whose next row starts above phi.
        // If no row matches, the loop ends with i = hi and that row is used.
        for (i = lo; i < hi; i++)
        {
            if (AphiDin53235Tables.CieA[i][0] <= phi && phi < AphiDin53235Tables.CieA[i + 1][0])
            {
                break;
            }
        }

        // dx is the offset in hundreds of degrees. For example, phi = 130 on a row starting at 120
        // gives dx = 0.1, so the result is c0 + 0.1·c1 + 0.01·c2 + 0.001·c3.
        dx = (phi - AphiDin53235Tables.CieA[i][0]) / 100.0;
        dx2 = dx * dx;
        return AphiDin53235Tables.CieA[i][1] + AphiDin53235Tables.CieA[i][2] * dx + AphiDin53235Tables.CieA[i][3] * dx2 +
               AphiDin53235Tables.CieA[i][4] * dx * dx2;
    }

    /*
     * Analyze the spectrum to guess the optimal object color depth
     */
    internal static ColorDepthEnum GuessOptimalColorDepth(IlluminantObserver illObs, SpectrumDto stdSpectrum,
       ColorDepthEnum colorDepth)
    {
        // An explicit level is returned unchanged; any other value, AUTO included, is replaced by
        // the level with the smallest absolute Bwert for the standard.
        switch (colorDepth)
        {
            case ColorDepthEnum._1:
            case ColorDepthEnum._3:
            case ColorDepthEnum._9:
            case ColorDepthEnum._25:
            case ColorDepthEnum._200:
                break;
            default:
                var gloss = stdSpectrum.IsGlossIncluded();
                var spectralValuesWithoutGloss = new double[43];
                for (var i = 0; i < 43; i++)
                {
                    // Gloss is subtracted here without the floor at 0 that c_ST applies.
                    spectralValuesWithoutGloss[i] = stdSpectrum.SpectralData[i] - (gloss ? 0.04 : 0);
                }
                
                // The strict < below makes ties keep the earlier, lower level, and _1 is returned
                // if every gap is NaN.
                var dist = 100000.0;
                colorDepth = ColorDepthEnum._1;
                var cieCoordinateCalculator = new CieCoordinateCalculator();
                var cieCoordinates = cieCoordinateCalculator.CalculateFromArray(spectralValuesWithoutGloss, GetIlluminantObserverForColorDepth(illObs), stdSpectrum.MeasurementConditions.BandpassCorrected);
                for (var i = 0; i < 5; i++)
                {
                    ColorDepthLevelsEnum level;
                    switch (i)
                    {
                        case 0:
                            level = ColorDepthLevelsEnum._1;
                            break;
                        case 1:
                            level = ColorDepthLevelsEnum._3;
                            break;
                        case 2:
                            level = ColorDepthLevelsEnum._9;
                            break;
                        case 3:
                            level = ColorDepthLevelsEnum._25;
                            break;
                        case 4:
                            level = ColorDepthLevelsEnum._200;
                            break;
                        default:
                            level = ColorDepthLevelsEnum._9;
                            break;
                    }

                    var d = Math.Abs(Bwert(cieCoordinates, level));
                    if (d < dist)
                    {
                        dist = d;
                        colorDepth = (ColorDepthEnum)level;
                    }
                }

                break;
        }

        return colorDepth;
    }
    /// <summary>
    /// Both spectra are brought to the same level, chosen from the standard and written back
    /// through colorDepth. The result is stdLevel / sampleLevel, or 1 / sampleLevel when
    /// adjustToAbsoluteDepth is set; for example, factors 1.2 and 0.8 give 1.5 relative or 1.25
    /// absolute.
    /// </summary>
    public double AdjustToColorDepthLevel(IlluminantObserver illObs, SpectrumDto whiteSpectrum, SpectrumDto stdSpectrum, SpectrumDto sampleSpectrum,
        KubelkaMunkBoundaryCondition kubelkaMunkBoundary, ref ColorDepthEnum colorDepth, bool adjustToAbsoluteDepth)
    {
        // The observer is mapped once here, so the guess and both c_ST calls see the same one.
        illObs = GetIlluminantObserverForColorDepth(illObs);
        colorDepth = GuessOptimalColorDepth(illObs, stdSpectrum, colorDepth);

        var stdLevel = c_ST(illObs, 
            whiteSpectrum, 
            stdSpectrum, 
            out _,
            (ColorDepthLevelsEnum)colorDepth, kubelkaMunkBoundary);

        var sampleLevel = c_ST(illObs, 
            whiteSpectrum, 
            sampleSpectrum, 
            out _,
            (ColorDepthLevelsEnum)colorDepth, kubelkaMunkBoundary);

        return adjustToAbsoluteDepth ? 1.0 / sampleLevel : stdLevel / sampleLevel;

    }
}

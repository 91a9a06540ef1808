/*
 * Computes a yellowness index from XYZ, choosing one of four formulas by which norm group holds
 * the target norm. Groups are tested in a fixed order, the first match wins, and an unmatched norm
 * throws. The interface method forwards to the public static Yellowness, so the calculation is
 * reachable with or without an instance. Every formula divides by Y, and each returns NaN for
 * combinations it does not cover. The DIN path narrows the accepted combinations and then reuses
 * YellownessAstmE313Rev96.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class YellownessCalculator : IYellownessCalculator
{
    double IYellownessCalculator.Calculate(IlluminantObserver illuminantObserver, IHasXYZxy xyZxyDto, TechnicalNormEnum targetNorm)
    {
        return Yellowness(illuminantObserver, xyZxyDto, targetNorm);
    }

    public static double Yellowness(IlluminantObserver illuminantObserver, IHasXYZxy xyZxyDto, TechnicalNormEnum targetNorm)
    {
        if (YellownessConformedTechnicalNorms.NormsConformedByYellownessAstm1925Rev70.Contains(targetNorm))
        {
            return YellownessAstm1925Rev70(illuminantObserver, xyZxyDto);
        }

        if (YellownessConformedTechnicalNorms.NormsConformedByYellownessAstmE313Rev73.Contains(targetNorm))
        {
            return YellownessAstmE313Rev73(illuminantObserver, xyZxyDto);
        }

        if (YellownessConformedTechnicalNorms.NormsConformedByYellownessAstmE313Rev96.Contains(targetNorm))
        {
            return YellownessAstmE313Rev96(illuminantObserver, xyZxyDto);
        }

        if (YellownessConformedTechnicalNorms.NormsConformedByYellownessDin6167.Contains(targetNorm))
        {
            return YellownessDin6167(illuminantObserver, xyZxyDto);
        }
        throw new ApplicationException($"Yellowness Index not supported for {targetNorm}");
    }

    private static double YellownessAstm1925Rev70(IlluminantObserver illuminantObserver, IHasXYZxy xyZxyDto)
    {
        // Any observer passes as long as the illuminant is C. With Y = 0, IEEE double division
        // yields an infinite or NaN result instead of an exception.
        if (illuminantObserver.IsIlluminantC)
        {
            return 100.0 * (1.28 * xyZxyDto.X - 1.06 * xyZxyDto.Z) / xyZxyDto.Y;
        }
        return double.NaN;
    }

    private static double YellownessAstmE313Rev73(IlluminantObserver illuminantObserver, IHasXYZxy xyZxyDto)
    {
        if (illuminantObserver.IsIlluminantC)
        {
            // Depends only on Z and Y. A Z/Y of 1/0.847 (about 1.18) scores 0, and a lower Z
            // relative to Y scores higher.
            return 100.0 * (1.0 - 0.847 * xyZxyDto.Z / xyZxyDto.Y);
        }

        return double.NaN;
    }

    private static double YellownessAstmE313Rev96(IlluminantObserver illuminantObserver, IHasXYZxy xyZxyDto)
    {
        double k1, k2;
        // Coefficients are chosen per illuminant and observer pair, and any other pair returns
        // NaN. D65Two example with X = 80, Y = 85, Z = 90: 100 * (103.88 - 102.015) / 85 ≈ 2.19.
        switch (illuminantObserver.TypeEnum)
        {
            case IlluminantObserverEnum.D65Two:
                k1 = 1.2985;
                k2 = 1.1335;
                break;
            case IlluminantObserverEnum.CTwo:
                k1 = 1.2769;
                k2 = 1.0592;
                break;
            case IlluminantObserverEnum.D65Ten:
                k1 = 1.3013;
                k2 = 1.1498;
                break;
            case IlluminantObserverEnum.CTen:
                k1 = 1.2871;
                k2 = 1.0781;
                break;
            default:
                return double.NaN;
        }
        return 100.0 * (k1 * xyZxyDto.X - k2 * xyZxyDto.Z) / xyZxyDto.Y;
    }

    private static double YellownessDin6167(IlluminantObserver illuminantObserver, IHasXYZxy xyZxyDto)
    {
        // Only D65Ten and CTwo pass. Both have coefficients in the Rev96 switch, so that method's
        // NaN default is never reached from here.
        if (illuminantObserver.TypeEnum != IlluminantObserverEnum.D65Ten &&
            illuminantObserver.TypeEnum != IlluminantObserverEnum.CTwo)
            return double.NaN;
        return YellownessAstmE313Rev96(illuminantObserver, xyZxyDto);
    }
}

/*
 * Supports colour search by CIE L*a*b* distance. It builds an axis-aligned box around a target
 * colour for coarse range filtering. It also computes each standard's colour difference from the
 * target with DeltaECalculator or DeltaE2000Calculator. Calculate writes its results into the
 * StandardSearchResult items in place instead of returning them.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.UseCases;

public class CieLabService : ICieLabService
{
    /// <summary>
    /// The box extends deltaEStar on both sides of each axis. For example, L*=50 with deltaE=2
    /// gives L from 48 to 52. Any colour within Euclidean distance deltaEStar falls inside the box,
    /// but the corners reach beyond that distance.
    /// </summary>
    public CieLabBoundingBox GetCieLabBoundingBoxDeltaE(double lStar, double aStar, double bStar, double deltaEStar)
    {
        var cieLabBoundingBox = new CieLabBoundingBox(
            lStar - deltaEStar,
            lStar + deltaEStar,
            aStar - deltaEStar,
            aStar + deltaEStar,
            bStar - deltaEStar,
            bStar + deltaEStar
        );

        return cieLabBoundingBox;
    }

    public void Calculate(
        IReadOnlyList<StandardSearchResult> list,
        double targetL,
        double targetA,
        double targetB,
        double? deltaE,
        double? deltaE00,
        IlluminantObserverEnum? illuminantObserverEnum,
        double? kL00,
        double? kC00,
        double? kH00
    )
    {
        // Chroma and hue angle are derived from a* and b*. Atan2 returns radians in (-π, π], so
        // a=0 and b=1 give π/2.
        var cieC = Math.Sqrt(targetA * targetA + targetB * targetB);
        var cieH = Math.Atan2(targetB, targetA);

        // The first five arguments stay NaN, and only L, a, b, C, h and the illuminant/observer
        // are set. A null illuminant/observer falls back to D65Ten.
        var cieCoordinatesDto = new CieCoordinatesDto(
            double.NaN, double.NaN,
            double.NaN, double.NaN, double.NaN,
            L: targetL, a: targetA, b: targetB, C: cieC, h: cieH,
            illuminantObserver: (IlluminantObserver)(illuminantObserverEnum ?? IlluminantObserverEnum.D65Ten)
        );

        foreach (var standard in list)
        {
            // A standard missing any of L*, a* or b* is skipped and keeps its existing DeltaE and
            // DeltaE00 values.
            if (!standard.CieL.HasValue) continue;
            if (!standard.CieA.HasValue) continue;
            if (!standard.CieB.HasValue) continue;

            // Calculate
            var cieStandardA = standard.CieA.Value;
            var cieStandardB = standard.CieB.Value;
            var cieStandardC = Math.Sqrt(cieStandardA * cieStandardA + cieStandardB * cieStandardB);
            var cieStandardH = Math.Atan2(cieStandardB, cieStandardA);

            var cieStandardCoordinates = new CieCoordinatesDto(
                double.NaN, double.NaN,
                double.NaN, double.NaN, double.NaN,
                L: standard.CieL.Value, a: cieStandardA, b: cieStandardB, C: cieStandardC, h: cieStandardH,
                illuminantObserver: (IlluminantObserver)(illuminantObserverEnum ?? IlluminantObserverEnum.D65Ten)
            );

            // DeltaE takes priority. When it is set, DeltaE00 is never computed, even if all its
            // inputs are present. The deltaE value is only a switch here, not a threshold.
            if (deltaE.HasValue)
            {
                var deltaECalculator = new DeltaECalculator();

                var result = deltaECalculator.Calculate(
                    cieCoordinatesDto as IHasLabCh,
                    cieStandardCoordinates as IHasLabCh
                );

                standard.DeltaE = result.DeltaE;
                continue;
            }

            // CIEDE2000 runs only when all three weighting factors and an explicit
            // illuminant/observer are given. The D65Ten fallback above does not satisfy this
            // check.
            if (deltaE00.HasValue && kL00.HasValue && kC00.HasValue && kH00.HasValue && illuminantObserverEnum.HasValue)
            {
                var deltaECalculator = new DeltaE2000Calculator();

                var result = deltaECalculator.Calculate(
                    cieCoordinatesDto as IHasLabCh,
                    cieStandardCoordinates as IHasLabCh,
                    kL00.Value, kC00.Value, kH00.Value
                );

                standard.DeltaE00 = result.DeltaE2000;
                continue;
            }

            // One complete standard reaching this line aborts the whole loop. Standards processed
            // earlier stay updated.
            throw new InvalidOperationException("L*,a* and b* are defined, but neither DeltaE nor DeltaE00 are defined - cannot search for colors!");
        }
    }

    /// <summary>
    /// Returns null if any coordinate or both tolerances are missing. DeltaE wins over DeltaE00,
    /// and either value is used directly as the half-width of the box.
    /// </summary>
    public CieLabBoundingBox? TryGetCieLabBoundaries(double? cieL, double? cieA, double? cieB, double? deltaE, double? deltaE00)
    {
        if (!cieL.HasValue || !cieA.HasValue || !cieB.HasValue) return null;
        if (deltaE.HasValue)
        {
            return GetCieLabBoundingBoxDeltaE(cieL.Value, cieA.Value, cieB.Value, deltaE.Value);
        }
        if (deltaE00.HasValue)
        {
            return GetCieLabBoundingBoxDeltaE(cieL.Value, cieA.Value, cieB.Value, deltaE00.Value);
        }
        return null;
    }
}

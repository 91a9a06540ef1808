/*
 * Finds which of 18 reference colours, given as chromaticity x, y and luminance Y under C/2°, lies
 * closest to a sample by ΔE. It reports that colour's 1-based number with flags for lightness and
 * hue difference. The static constructor converts the table to CIELAB once, and both public
 * overloads end in the same search.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class SolvotiaColorScaleCalculator : ISolvotiaColorScaleCalculator
{
    private ICieCoordinateCalculator cieCoordinateCalculator;
    private IDeltaECalculator deltaECalculator;

    public SolvotiaColorScaleCalculator(ICieCoordinateCalculator cieCoordinateCalculator,
        IDeltaECalculator deltaECalculator)
    {
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.deltaECalculator = deltaECalculator;
    }

    private static readonly IlluminantObserver IlluminantObserverCTwo = IlluminantObserver.CTwo;

    /// <summary>
    /// Each row is x, y, Y; the static constructor passes them to LabChFromYxy in the order Y, x,
    /// y.
    /// </summary>
    private static readonly double[,] XyYArray =
    {
        { 0.3177, 0.3303, 80 },
        { 0.3233, 0.3352, 79 },
        { 0.3329, 0.3452, 76 },
        { 0.3437, 0.3644, 75 },
        { 0.3558, 0.384, 74 },
        { 0.3767, 0.4061, 71 },
        { 0.4044, 0.4352, 67 },
        { 0.4207, 0.4498, 64 },
        { 0.4343, 0.464, 61 },
        { 0.4503, 0.476, 57 },
        { 0.4842, 0.4818, 45 },
        { 0.5077, 0.4638, 36 },
        { 0.5392, 0.4458, 30 },
        { 0.5646, 0.427, 22 },
        { 0.5857, 0.4089, 16 },
        { 0.6047, 0.3921, 11 },
        { 0.629, 0.3701, 6 },
        { 0.6477, 0.3521, 4 }
    };

    private static readonly IHasLabCh[] CcArray;

    static SolvotiaColorScaleCalculator()
    {
        CcArray = new IHasLabCh[18];
        for (var i = 0; i < 18; i++)
        {
            CcArray[i] = CieCoordinateCalculator.LabChFromYxy(XyYArray[i, 2], XyYArray[i, 0], XyYArray[i, 1],
                IlluminantObserverCTwo);
        }
    }

    public SolvotiaColorScaleResultDto CalculateColorScaleSolvotia(SpectrumDto spectrum)
    {
        var c2Coords = cieCoordinateCalculator.LabChFromSpectrum(spectrum, IlluminantObserverCTwo);
        return CalculateColorScaleSolvotia(c2Coords);
    }

    public SolvotiaColorScaleResultDto CalculateColorScaleSolvotia(IHasLabCh coordSampleC2)
    {
        // The references are built for C/2°, so coordinates under any other illuminant/observer
        // are rejected.
        if (coordSampleC2.IlluminantObserver != IlluminantObserver.CTwo)
        {
            throw new Exception("L*a*b* values needed for C/2°");
        }

        var minimumDistanceColor = 0;
        DeltaELabCHResultDto? minimumDeltaE = null;
        for (var i = 0; i < 18; i++)
        {
            var d = deltaECalculator.Calculate(CcArray[i], coordSampleC2);
            // The first pass always stores its result, and later passes replace it only on a
            // strictly smaller ΔE, so ties keep the lower-numbered reference.
            if (minimumDeltaE != null && !(d.DeltaE < minimumDeltaE.DeltaE))
            {
                continue;
            }

            minimumDistanceColor = i;
            minimumDeltaE = d;
        }

        // Reference index i is reported as i + 1, so results run from 1 to 18.
        return minimumDeltaE == null
            ? new SolvotiaColorScaleResultDto(minimumDistanceColor + 1)
            : new SolvotiaColorScaleResultDto(
                minimumDistanceColor + 1,
                IsLighter(minimumDeltaE.DeltaL),
                IsDarker(minimumDeltaE.DeltaL),
                IsHueDifferenceSignificant(minimumDeltaE.DeltaH),
                minimumDeltaE.DeltaH);
    }

    /// <summary>
    /// ΔL and ΔH come from Calculate with the reference first and the sample second. IsLighter and
    /// IsDarker test ΔL against +1 and −1, and a hue difference counts as significant beyond 1
    /// either way.
    /// </summary>
    private bool IsDarker(double deltaL)
    {
        return deltaL < -1;
    }

    private bool IsLighter(double deltaL)
    {
        return deltaL > 1;
    }

    private bool IsHueDifferenceSignificant(double deltaH)
    {
        return Math.Abs(deltaH) > 1;
    }
}

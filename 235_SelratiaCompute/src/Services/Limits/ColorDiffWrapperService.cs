/*
 * Thin service over a single ColorDiff instance. Each method takes only the K values out of
 * ParametersDto and forwards every other argument unchanged, returning ColorDiff's outputs
 * directly.
 */
namespace Selratia.Compute.Services.Limits;

using Abstractions.Common.Colorimetry;
using Abstractions.Common.Limits;
using Abstractions.Enums;
using Abstractions.Interfaces;
using Selratia.Compute.Infrastructure.Limits;

public class ColorDiffWrapperService : IColorDiffWrapperService
{
    /// <summary>
    /// A single ColorDiff is created per service and shared by all three methods and every call.
    /// </summary>
    private readonly ColorDiff diff = new();

    // Lab(h) 2D Limit Plot in the specified plane

    public void GetLimitHullForAAndB(
        DeltaTypeEnum deltaType,
        ParametersDto parameters,
        int steps,
        ColorDiffLabChDto standard,
        double sampleL,
        double deltaE,
        out double[] plotA,
        out double[] plotB,
        out double[] plotSize,
        bool subtractStandard)
    {
        // Passing a null ParametersDto throws here when KValues is read, before ColorDiff is
        // reached.
        diff.Getab(deltaType, parameters.KValues, steps, standard, sampleL, deltaE, out plotA, out plotB, out plotSize, subtractStandard);
    }

    public void GetLimitHullForL(
        DeltaTypeEnum deltaType,
        ParametersDto parameters,
        ColorDiffLabChDto standard,
        out double[] plotL,
        double sampleA,
        double sampleB,
        double deltaE,
        bool subtractStandard)
    {
        // The out parameter plotL comes before sampleA and sampleB, matching this method's own
        // parameter order.
        diff.GetL(deltaType, parameters.KValues, standard, out plotL, sampleA, sampleB, deltaE, subtractStandard);
    }

    public void GetLimitHullForLAndAAndB(
        DeltaTypeEnum deltaType,
        ParametersDto parameters,
        int steps,
        ColorDiffLabChDto standard,
        double tolerance,
        out IList<double> plotL,
        out IList<double> plotA,
        out IList<double> plotB,
        bool subtractStandard)
    {
        // The 3D variant returns lists rather than arrays and takes a tolerance instead of a fixed
        // sample coordinate.
        diff.GetLab3D(
            deltaType,
            parameters.KValues,
            steps,
            standard,
            tolerance,
            out plotL,
            out plotA,
            out plotB,
            subtractStandard);
    }
}

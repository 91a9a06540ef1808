using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Limits;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Interfaces;

/// <summary>
/// Builds tolerance hulls for plotting around a standard.
/// </summary>
public interface IColorDiffWrapperService
{
    /// <summary>
    ///         Outputs a three-dimensional hull, by transforming its two-dimensional limits into three-dimensional hull
    ///         representation. Therefore, not the limit shape, but the volume that develops between L1, L2, C1 and C2 is returned.
    ///         It sets a hull of plotVertices, each holds an a and a b value, all with dE as distance from center.
    ///         This is not an ellipse, but a hull, where at the border of this hull, the distance is dE between this border
    ///         and the center point given by aStandard and bStandard.
    /// </summary>
    void GetLimitHullForAAndB(DeltaTypeEnum deltaType, ParametersDto parameters, int steps,
        ColorDiffLabChDto standard, double sampleL, double deltaE,
        out double[] plotA, out double[] plotB, out double[] plotSize, bool subtractStandard);

    /// <summary>
    ///         Outputs a three-dimensional hull, by transforming its two-dimensional limits into three-dimensional hull
    ///         representation. Therefore, not the limit shape, but the volume that develops between L1, L2, C1 and C2 is returned.
    ///         It sets a hull of plotVertices, each holds an l value, all with dE as distance from center.
    ///         This is not an ellipse, but a hull, where at the border of this hull, the distance is dE between this border
    ///         and the center point given by lStandard.
    /// </summary>
    void GetLimitHullForL(DeltaTypeEnum deltaType, ParametersDto parameters, ColorDiffLabChDto standard,
        out double[] plotL, double sampleA, double sampleB, double deltaE, bool subtractStandard);

    /// <summary>
    ///         Outputs a 3D hull, by transforming its 3D limits into 3D hull representation.
    ///         It sets a hull of plotVertices, each holds an l,a and a b value, all with dE as distance from center.
    ///         This is not an ellipse, but a hull, where at the border of this hull, the distance is dE between this border
    ///         and the center point given by lStandard, aStandard and bStandard.
    /// </summary>
    void GetLimitHullForLAndAAndB(DeltaTypeEnum deltaType, ParametersDto parameters, int steps,
        ColorDiffLabChDto standard, double tolerance,
        out IList<double> plotL, out IList<double> plotA, out IList<double> plotB, bool subtractStandard);
}

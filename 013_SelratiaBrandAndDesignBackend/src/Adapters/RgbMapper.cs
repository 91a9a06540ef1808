/*
 * Converts nullable CIELAB values to integer sRGB. Lab goes to XYZ under the D65 illuminant with
 * the ten-degree observer, then XYZ goes to sRGB, and both calculators are shared by every call.
 */
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;

namespace Selratia.BrandAndDesign.Backend.Adapters;

public static class RgbMapper
{
    private static readonly RGBCoordinateCalculator RgbCoordinateCalculator =
        new(new ChromaticAdaptationCalculator());
    private static readonly CieCoordinateCalculator CieCoordinateCalculator = new ();

    public static Rgb Map(double? cieL, double? cieA, double? cieB)
    {
        // A missing component becomes NaN rather than zero.
        var xyz = CieCoordinateCalculator.CalculateFromLab(cieL ?? double.NaN, cieA ?? double.NaN, cieB ?? double.NaN,
            IlluminantObserverEnum.D65Ten);
        var rgb = RgbCoordinateCalculator.SRgbFromXyz(xyz);
        return new Rgb(rgb.IntR, rgb.IntG, rgb.IntB);
    }
}

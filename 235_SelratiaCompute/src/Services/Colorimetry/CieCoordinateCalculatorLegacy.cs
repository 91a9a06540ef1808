/*
 * Converts an 8-bit sRGB triple to the full CIE coordinate set under D65 with the 2° observer. It
 * does its own RGB-to-XYZ step and then reuses CieCoordinateCalculator's static Lab, chroma, hue
 * and xy helpers.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;


namespace Selratia.Compute.Services.Colorimetry;

/// <summary>
/// Class for legacy method
/// </summary>
public class CieCoordinateCalculatorLegacy : ICieCoordinateCalculatorLegacy
{

    CieCoordinatesDto ICieCoordinateCalculatorLegacy.CalculateFromRgb(int r, int g, int b) => CalculateFromRgb(r, g, b);

    public static CieCoordinatesDto CalculateFromRgb(int r, int g, int b)
    {
        // Channels are not clamped, so values outside 0–255 give ratios outside 0–1.
        var red = r / 255.0;
        var green = g / 255.0;
        var blue = b / 255.0;

        // sRGB to linear RGB
        red = red > 0.04045 ? Math.Pow(((red + 0.055) / 1.055), 2.4) : red / 12.92;
        green = green > 0.04045 ? Math.Pow(((green + 0.055) / 1.055), 2.4) : green / 12.92;
        blue = blue > 0.04045 ? Math.Pow(((blue + 0.055) / 1.055), 2.4) : blue / 12.92;

        // Observer = 2°, Illuminant = D65
        red *= 100;
        green *= 100;
        blue *= 100;

        // A fixed matrix maps the linear RGB, scaled to 0–100, to XYZ. White (255,255,255) gives
        // 100 in each channel and Y of about 100.
        var x = red * 0.4124564 + green * 0.3575761 + blue * 0.1804375;
        var y = red * 0.2126729 + green * 0.7151522 + blue * 0.0721750;
        var z = red * 0.0193339 + green * 0.1191920 + blue * 0.9503041;

        var light = LightFactory.GetInstance(IlluminantObserver.D65Two);
        var xyz = new[] { x, y, z };
        var lab = CieCoordinateCalculator.CalculateLab(xyz, light);
        var c = CieCoordinateCalculator.CalculateC(lab);
        var h = CieCoordinateCalculator.CalculateH(c, lab);
        var xy = CieCoordinateCalculator.CalculateLowerCaseXy(xyz);
        return new CieCoordinatesDto(xyz[0], xyz[1], xyz[2], xy.x, xy.y, lab[0], lab[1], lab[2], c, h, IlluminantObserver.D65Two);
    }
}

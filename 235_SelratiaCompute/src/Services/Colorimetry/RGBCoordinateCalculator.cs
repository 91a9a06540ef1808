using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;
using System.Collections.Generic;

namespace Selratia.Compute.Services.Colorimetry;

public class RGBCoordinateCalculator : IRgbCoordinateCalculator
{
    /// <summary>
    /// Linear XYZ to sRGB rows for XYZ scaled to 0..1 under D65.
    /// </summary>
    private static readonly double[][] sRGBMatrix = new double[3][]
    {
            new double[3]
            {
                3.2406255,
                -1.537208,
                -0.4986286
            },
            new double[3]
            {
                -0.9689307,
                1.8757561,
                0.0415175
            },
            new double[3]
            {
                0.0557101,
                -0.2040211,
                1.0569959
            }
    };

    private static readonly double[][] AdobeRgbMatrix = new double[3][]
    {
            new double[3]
            {
                2.04159,
                -0.56501,
                -0.34473
            },
            new double[3]
            {
                -0.96924,
                1.87597,
                0.04156
            },
            new double[3]
            {
                0.01344,
                -0.11836,
                1.01517
            }
    };

    private readonly IChromaticAdaptationCalculator chromaticAdaptationCalculator;

    public RGBCoordinateCalculator(IChromaticAdaptationCalculator chromaticAdaptationCalculator)
    {
        this.chromaticAdaptationCalculator = chromaticAdaptationCalculator;
    }

    public RGBCoordinatesDto SRgbFromXyz(CieCoordinatesDto cieCoordinates)
    {
        // Other illuminants are first adapted to D65/2° because the matrices assume that white
        // point.
        if (cieCoordinates.IlluminantObserver == IlluminantObserver.D65Two)
        {
            return sRGBfromXYZ(cieCoordinates.X, cieCoordinates.Y, cieCoordinates.Z);
        }

        var chromaticAdaptedCieCoordinates = chromaticAdaptationCalculator.FullChromaticAdaptation(cieCoordinates, IlluminantObserver.D65Two);
        return sRGBfromXYZ(chromaticAdaptedCieCoordinates.X, chromaticAdaptedCieCoordinates.Y, chromaticAdaptedCieCoordinates.Z);
    }

    private static RGBCoordinatesDto sRGBfromXYZ(double x, double y, double z)
    {
        bool outOfRange = false;
        var mXyzd65 = new[]
        {
            0.01 * x,
            0.01 * y,
            0.01 * z
        };
        var array = Times(sRGBMatrix, mXyzd65);
        var array2 = new double[3];
        for (int i = 0; i < 3; i++)
        {
            // Linear segment below 0.0031308, then the 1/2.4 power curve. Negative linear values
            // stay negative and are flagged.
            if (array[i] <= 0.0031308)
            {
                array2[i] = 12.92 * array[i];
            }
            else
            {
                array2[i] = 1.055 * Math.Pow(array[i], 0.4166666666666667) - 0.055;
            }

            // The flag records a colour outside the gamut before clamping hides it.
            if (array2[i] < 0.0 || array2[i] > 1.0 || double.IsNaN(array2[i]))
            {
                outOfRange = true;
            }
        }

        // Channels are clamped to 0..1. NaN passes through Max and Min as NaN.
        return new RGBCoordinatesDto(Math.Max(0.0, Math.Min(1.0, array2[0])), Math.Max(0.0, Math.Min(1.0, array2[1])), Math.Max(0.0, Math.Min(1.0, array2[2])), outOfRange);
    }

    public RGBCoordinatesDto AdobeRgbFromXyz(CieCoordinatesDto cieCoordinates)
    {
        if (cieCoordinates.IlluminantObserver == IlluminantObserver.D65Two)
        {
            return AdobeRGBfromXYZ(cieCoordinates.X, cieCoordinates.Y, cieCoordinates.Z);
        }

        var chromaticAdaptedCieCoordinates = chromaticAdaptationCalculator.FullChromaticAdaptation(cieCoordinates, IlluminantObserver.D65Two);
        return AdobeRGBfromXYZ(chromaticAdaptedCieCoordinates.X, chromaticAdaptedCieCoordinates.Y, chromaticAdaptedCieCoordinates.Z);
    }

    public string ColorPreview(List<RGBCoordinatesDto> colorCoordinates, List<RGBCoordinatesDto>? colorCoordinatesOverBlack = null)
    {
        return CalculateColorPreview(colorCoordinates, colorCoordinatesOverBlack, Delimiters.ColorPreviewWhiteBlackDelimiter, Delimiters.ColorPreviewMultiAngleDelimiter);
    }

    private RGBCoordinatesDto AdobeRGBfromXYZ(double x, double y, double z)
    {
        bool outOfRange = false;
        var mXyzd65 = new[]
        {
            x,
            y,
            z
        };

        var array = Times(AdobeRgbMatrix, mXyzd65);
        // Here the scaling to 0..1 happens after the matrix instead of before. Since the map is
        // linear, the result is the same.
        array[0] /= 100.0;
        array[1] /= 100.0;
        array[2] /= 100.0;
        var array2 = new double[3];
        for (int i = 0; i < 3; i++)
        {
            // A plain power curve with no linear segment. A negative channel stays negative and is
            // flagged.
            array2[i] = array[i] < 0.0 ? array[i] : Math.Pow(array[i], 0.4547069271758437);
            if (array2[i] < 0.0 || array2[i] > 1.0 || double.IsNaN(array2[i]))
            {
                outOfRange = true;
            }
        }

        return new RGBCoordinatesDto(Math.Max(0.0, Math.Min(1.0, array2[0])), Math.Max(0.0, Math.Min(1.0, array2[1])), Math.Max(0.0, Math.Min(1.0, array2[2])), outOfRange);
    }

    private static double[] Times(double[][] matrix, double[] vector)
    {
        // Fixed at 3, so the matrix and vector must have at least three entries.
        int num = 3;
        var array = new double[num];
        for (int i = 0; i < num; i++)
        {
            array[i] = Times(matrix[i], vector);
        }

        return array;
    }

    /// <summary>
    /// Multiply two vectors returning a SCALAR
    /// </summary>
    private static double Times(double[] vector1, double[] vector2)
    {
        double num = 0.0;
        int num2 = 3;
        for (int i = 0; i < num2; i++)
        {
            num += vector1[i] * vector2[i];
        }

        return num;
    }

    private string CalculateColorPreview(ICollection<RGBCoordinatesDto> colorCoordinates, ICollection<RGBCoordinatesDto>? colorCoordinatesOverBlack, string overBlackDelimiter, string multiAngleDelimiter)
    {
        var list = new List<string>();
        // The countdown places a delimiter only between items. A null item is skipped without
        // decrementing, so a trailing null leaves a dangling delimiter.
        int num = colorCoordinates.Count - 1;
        foreach (var item in colorCoordinates)
        {
            if (item != null)
            {
                list.Add(item.intRGB.ToString());
                if (num != 0)
                {
                    list.Add(multiAngleDelimiter);
                }

                num--;
            }
        }

        if (colorCoordinatesOverBlack is not null)
        {
            num = colorCoordinatesOverBlack.Count - 1;
            // The white/black delimiter is added whenever an over-black list is given, even an
            // empty one.
            list.Add(overBlackDelimiter);
            foreach (var item2 in colorCoordinatesOverBlack)
            {
                if (item2 != null)
                {
                    list.Add(item2.intRGB.ToString());
                    if (num != 0)
                    {
                        list.Add(multiAngleDelimiter);
                    }

                    num--;
                }
            }
        }

        return string.Concat(list);
    }
}

/*
 * Converts CIE XYZ coordinates into gamma-encoded sRGB or Adobe RGB values in [0,1] and formats
 * lists of such colors into a preview string. Input that is not already D65Two is first adapted to
 * D65Two by the injected chromatic adaptation calculator. The 0–100 XYZ triple is then multiplied
 * by the fixed 3×3 matrix for the target space, gamma-encoded per channel, checked for
 * out-of-range or NaN channels and clamped. The matrix helpers assume exactly three components.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using System;
using System.Collections.Generic;

namespace Selratia.Compute.Services.Colorimetry;

public class RGBCoordinateCalculator : IRgbCoordinateCalculator
{
    /// <summary>
    /// Each row yields one linear sRGB channel; Times applies it after XYZ has been divided by 100.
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

    /// <summary>
    /// Same row layout for Adobe RGB, but it is applied to unscaled XYZ, and the division by 100 is
    /// done on the product.
    /// </summary>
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
        // D65Two input is used as is. Anything else goes through full chromatic adaptation first,
        // so the matrices are only ever applied to D65Two coordinates.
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
        // Scales XYZ from 0–100 down to 0–1 before the matrix product.
        var mXyzd65 = new[]
        {
            0.01 * x,
            0.01 * y,
            0.01 * z
        };
        var linearRgb = Times(sRGBMatrix, mXyzd65);
        var gammaRgb = new double[3];
        for (int i = 0; i < 3; i++)
        {
            // This is the sRGB transfer curve: a linear segment up to 0.0031308, then
            // 1.055·v^(1/2.4) − 0.055. Example: 0.002 gives 0.0258 and 0.2 gives about 0.485.
            // Negative linear values stay negative.
            if (linearRgb[i] <= 0.0031308)
            {
                gammaRgb[i] = 12.92 * linearRgb[i];
            }
            else
            {
                gammaRgb[i] = 1.055 * Math.Pow(linearRgb[i], 0.4166666666666667) - 0.055;
            }

            // The flag records any channel outside [0,1], or NaN, before clamping, so callers can
            // tell a clamped color from one that was in range.
            if (gammaRgb[i] < 0.0 || gammaRgb[i] > 1.0 || double.IsNaN(gammaRgb[i]))
            {
                outOfRange = true;
            }
        }

        // Math.Min followed by Math.Max clamps each finite channel into [0,1]; for example, −0.1
        // becomes 0 and 1.02 becomes 1.
        return new RGBCoordinatesDto(Math.Max(0.0, Math.Min(1.0, gammaRgb[0])), Math.Max(0.0, Math.Min(1.0, gammaRgb[1])), Math.Max(0.0, Math.Min(1.0, gammaRgb[2])), outOfRange);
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

    /// <summary>
    /// Joins the white-background colors and, when given, the over-black colors into one string
    /// using the shared delimiter constants.
    /// </summary>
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

        var linearRgb = Times(AdobeRgbMatrix, mXyzd65);
        // Dividing after the matrix product gives the same result as scaling XYZ first, because
        // the product is linear.
        linearRgb[0] /= 100.0;
        linearRgb[1] /= 100.0;
        linearRgb[2] /= 100.0;
        var gammaRgb = new double[3];
        for (int i = 0; i < 3; i++)
        {
            // A plain power curve with no linear segment. A negative channel stays negative and is
            // flagged.
            gammaRgb[i] = linearRgb[i] < 0.0 ? linearRgb[i] : Math.Pow(linearRgb[i], 0.4547069271758437);
            // Example: linear 0.2 becomes about 0.481, while −0.05 stays −0.05, is flagged and is
            // later clamped to 0.
            if (gammaRgb[i] < 0.0 || gammaRgb[i] > 1.0 || double.IsNaN(gammaRgb[i]))
            {
                outOfRange = true;
            }
        }

        return new RGBCoordinatesDto(Math.Max(0.0, Math.Min(1.0, gammaRgb[0])), Math.Max(0.0, Math.Min(1.0, gammaRgb[1])), Math.Max(0.0, Math.Min(1.0, gammaRgb[2])), outOfRange);
    }

    private static double[] Times(double[][] matrix, double[] vector)
    {
        // Only the first three rows and columns are used, and shorter arrays throw
        // IndexOutOfRangeException.
        int size = 3;
        var product = new double[size];
        for (int i = 0; i < size; i++)
        {
            product[i] = Times(matrix[i], vector);
        }

        return product;
    }

    /// <summary>
    /// Multiply two vectors returning a SCALAR
    /// </summary>
    private static double Times(double[] vector1, double[] vector2)
    {
        double sum = 0.0;
        int size = 3;
        for (int i = 0; i < size; i++)
        {
            sum += vector1[i] * vector2[i];
        }

        return sum;
    }

    private string CalculateColorPreview(ICollection<RGBCoordinatesDto> colorCoordinates, ICollection<RGBCoordinatesDto>? colorCoordinatesOverBlack, string overBlackDelimiter, string multiAngleDelimiter)
    {
        var previewParts = new List<string>();
        // itemsLeft counts down so that no multi-angle delimiter follows the last entry. It drops
        // only for non-null items.
        int itemsLeft = colorCoordinates.Count - 1;
        foreach (var rgb in colorCoordinates)
        {
            if (rgb != null)
            {
                previewParts.Add(rgb.intRGB.ToString());
                if (itemsLeft != 0)
                {
                    previewParts.Add(multiAngleDelimiter);
                }

                itemsLeft--;
            }
        }

        if (colorCoordinatesOverBlack is not null)
        {
            itemsLeft = colorCoordinatesOverBlack.Count - 1;
            // The white/black delimiter is added whenever the over-black list is non-null, even
            // when that list is empty.
            previewParts.Add(overBlackDelimiter);
            foreach (var rgbOverBlack in colorCoordinatesOverBlack)
            {
                if (rgbOverBlack != null)
                {
                    previewParts.Add(rgbOverBlack.intRGB.ToString());
                    if (itemsLeft != 0)
                    {
                        previewParts.Add(multiAngleDelimiter);
                    }

                    itemsLeft--;
                }
            }
        }

        // Example: colors a and b with over-black c give a, the multi-angle delimiter, b, the
        // white/black delimiter, then c, each color written as its intRGB text.
        return string.Concat(previewParts);
    }
}

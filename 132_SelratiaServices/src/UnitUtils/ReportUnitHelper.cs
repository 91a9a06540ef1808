/*
 * Converts report layout lengths between points, inches, millimeters, centimeters and pixels. Each
 * ConvertX method multiplies by a fixed factor for the target unit, and ConvertUnit picks the
 * method that matches the source unit. Pixels are taken at 96 per inch everywhere except the dpi
 * overload. Rounding is optional and uses the decimal count defined for the target unit, and
 * unknown enum values throw ArgumentOutOfRangeException.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.UnitUtils;

public class ReportUnitHelper : IReportUnitHelper
{
    /// <summary>
    /// Computes the pixel-to-target factor by going through inches. At 96 dpi a pixel is 72/96 =
    /// 0.75 pt, so 96 px give 72 pt.
    /// </summary>
    private static double GetConversionFactorFromPixel(ReportTemplateUnitEnumeration targetUnit, double dpi = 96.0)
    {
        return targetUnit switch
        {
            ReportTemplateUnitEnumeration.Point => 72.0 / dpi,
            ReportTemplateUnitEnumeration.Inch => 1.0 / dpi,
            ReportTemplateUnitEnumeration.Millimeter => 1.0 / dpi * 25.4,
            ReportTemplateUnitEnumeration.Centimeter => 1.0 / dpi * 2.54,
            ReportTemplateUnitEnumeration.Pixel => 1.0,
            _ => throw new ArgumentOutOfRangeException(nameof(targetUnit), targetUnit, null)
        };
    }

    /// <summary>
    /// The decimal count comes from the ReportTemplateUnit registered for the target, so rounding
    /// precision differs per unit.
    /// </summary>
    private static double RoundResult(double result, ReportTemplateUnitEnumeration targetUnit, bool roundResult)
    {
        if (roundResult is false)
        {
            return result;
        }

        return Math.Round(
            result,
            ReportTemplateUnit.GetReportTemplateUnitByEnum(targetUnit).DefaultDecimals
        );
    }

    /// <inheritdoc />
    public double ConvertPixel(
        double pixel,
        ReportTemplateUnitEnumeration targetUnit,
        double dpi,
        bool roundResult = false
    )
    {
        // Matches the fixed overload when dpi is 96. At 300 dpi, 300 px convert to 25.4 mm.
        return RoundResult(pixel * GetConversionFactorFromPixel(targetUnit, dpi), targetUnit, roundResult);
    }

    /// <inheritdoc />
    public double ConvertPixel(double pixel, ReportTemplateUnitEnumeration targetUnit, bool roundResult = false)
    {
        // These fixed factors equal the dpi formula at 96 dpi, for example 25.4/96 ≈ 0.2645833333
        // mm per pixel.
        double result = targetUnit switch
        {
            ReportTemplateUnitEnumeration.Point => pixel * 0.75,
            ReportTemplateUnitEnumeration.Inch => pixel * 0.0104166667,
            ReportTemplateUnitEnumeration.Millimeter => pixel * 0.2645833333,
            ReportTemplateUnitEnumeration.Centimeter => pixel * 0.0264583333,
            ReportTemplateUnitEnumeration.Pixel => pixel,
            _ => throw new ArgumentOutOfRangeException(nameof(targetUnit), targetUnit, null)
        };
        return RoundResult(result, targetUnit, roundResult);
    }

    /// <inheritdoc />
    public double ConvertMillimeters(
        double millimeters,
        ReportTemplateUnitEnumeration targetUnit,
        bool roundResult = false
    )
    {
        // Factors derive from 25.4 mm, 72 pt and 96 px per inch, for example 72/25.4 ≈
        // 2.8346456693 pt per millimeter.
        double result = targetUnit switch
        {
            ReportTemplateUnitEnumeration.Point => millimeters * 2.8346456693,
            ReportTemplateUnitEnumeration.Inch => millimeters * 0.0393700787,
            ReportTemplateUnitEnumeration.Millimeter => millimeters,
            ReportTemplateUnitEnumeration.Centimeter => millimeters * 0.1,
            ReportTemplateUnitEnumeration.Pixel => millimeters * 3.7795275591,
            _ => throw new ArgumentOutOfRangeException(nameof(targetUnit), targetUnit, null)
        };
        return RoundResult(result, targetUnit, roundResult);
    }

    /// <inheritdoc />
    public double ConvertCentimeters(
        double centimeters,
        ReportTemplateUnitEnumeration targetUnit,
        bool roundResult = false
    )
    {
        // Each factor is the millimeter factor multiplied by ten, since one centimeter is ten
        // millimeters.
        double result = targetUnit switch
        {
            ReportTemplateUnitEnumeration.Point => centimeters * 28.346456693,
            ReportTemplateUnitEnumeration.Inch => centimeters * 0.3937007874,
            ReportTemplateUnitEnumeration.Millimeter => centimeters * 10.0,
            ReportTemplateUnitEnumeration.Centimeter => centimeters,
            ReportTemplateUnitEnumeration.Pixel => centimeters * 37.795275591,
            _ => throw new ArgumentOutOfRangeException(nameof(targetUnit), targetUnit, null)
        };
        return RoundResult(result, targetUnit, roundResult);
    }

    /// <inheritdoc />
    public double ConvertPoints(double points, ReportTemplateUnitEnumeration targetUnit, bool roundResult = false)
    {
        // One point is 1/72 inch, so 72 pt convert to one inch or 96 px.
        double result = targetUnit switch
        {
            ReportTemplateUnitEnumeration.Point => points,
            ReportTemplateUnitEnumeration.Inch => points * 0.0138888889,
            ReportTemplateUnitEnumeration.Millimeter => points * 0.3527777778,
            ReportTemplateUnitEnumeration.Centimeter => points * 0.0352777778,
            ReportTemplateUnitEnumeration.Pixel => points * 1.3333333333,
            _ => throw new ArgumentOutOfRangeException(nameof(targetUnit), targetUnit, null)
        };
        return RoundResult(result, targetUnit, roundResult);
    }

    /// <inheritdoc />
    public double ConvertInches(
        double inches,
        ReportTemplateUnitEnumeration targetUnit,
        bool roundResult = false
    )
    {
        // Inches are the common base: the other methods' factors are these values divided by the
        // source unit's count per inch.
        double result = targetUnit switch
        {
            ReportTemplateUnitEnumeration.Point => inches * 72.0,
            ReportTemplateUnitEnumeration.Inch => inches,
            ReportTemplateUnitEnumeration.Millimeter => inches * 25.4,
            ReportTemplateUnitEnumeration.Centimeter => inches * 2.54,
            ReportTemplateUnitEnumeration.Pixel => inches * 96.0,
            _ => throw new ArgumentOutOfRangeException(nameof(targetUnit), targetUnit, null)
        };
        return RoundResult(result, targetUnit, roundResult);
    }

    /// <inheritdoc />
    public double ConvertUnit(
        double value,
        ReportTemplateUnitEnumeration currentUnit,
        ReportTemplateUnitEnumeration targetUnit,
        bool roundResult = false
    )
    {
        // The per-unit methods run without rounding, so the result is rounded only once, against
        // targetUnit. For example, 10 mm to points gives 28.346456693 before rounding.
        double result = currentUnit switch
        {
            ReportTemplateUnitEnumeration.Point => ConvertPoints(value, targetUnit),
            ReportTemplateUnitEnumeration.Inch => ConvertInches(value, targetUnit),
            ReportTemplateUnitEnumeration.Millimeter => ConvertMillimeters(value, targetUnit),
            ReportTemplateUnitEnumeration.Centimeter => ConvertCentimeters(value, targetUnit),
            ReportTemplateUnitEnumeration.Pixel => ConvertPixel(value, targetUnit),
            _ => throw new ArgumentOutOfRangeException(nameof(currentUnit), currentUnit, null)
        };
        return RoundResult(result, targetUnit, roundResult);
    }
}

using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface IReportUnitHelper
{
    /// <summary>
    /// Converts a value from pixel into a target unit.
    /// </summary>
    /// <param name="pixel"></param>
    /// <param name="targetUnit"></param>
    /// <param name="dpi"></param>
    /// <returns></returns>
    double ConvertPixel(double pixel, ReportTemplateUnitEnumeration targetUnit, double dpi, bool roundResult = false);

    /// <summary>
    /// Converts a value from pixel into a target unit. The default dpi is used.
    /// </summary>
    /// <param name="pixel"></param>
    /// <param name="targetUnit"></param>
    /// <returns></returns>
    double ConvertPixel(double pixel, ReportTemplateUnitEnumeration targetUnit, bool roundResult = false);

    /// <summary>
    /// Each Convert method takes its value in the unit in its name; ConvertUnit is the general form
    /// with an explicit source unit.
    /// </summary>
    double ConvertMillimeters(double millimeters, ReportTemplateUnitEnumeration targetUnit, bool roundResult = false);

    double ConvertCentimeters(double centimeters, ReportTemplateUnitEnumeration targetUnit, bool roundResult = false);

    double ConvertPoints(double points, ReportTemplateUnitEnumeration targetUnit, bool roundResult = false);

    double ConvertInches(double inches, ReportTemplateUnitEnumeration targetUnit, bool roundResult = false);

    /// <summary>
    /// Example: 25.4 millimetres to inches gives 1, since one inch is 25.4 millimetres; roundResult
    /// rounds the converted value.
    /// </summary>
    double ConvertUnit(double value, ReportTemplateUnitEnumeration currentUnit,
        ReportTemplateUnitEnumeration targetUnit, bool roundResult = false);
}

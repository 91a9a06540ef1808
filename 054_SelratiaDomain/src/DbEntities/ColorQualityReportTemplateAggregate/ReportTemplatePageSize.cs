/*
 * Provides a fixed catalogue of paper sizes, each with a display name, two dimensions X and Y, and
 * the unit those numbers use. Every entry shown here is in millimetres. Constructing an instance
 * registers it in a static dictionary keyed by its enumeration value, and lookups fall back to A4.
 * The dimension strings format X and Y with the unit abbreviation taken from ReportTemplateUnit
 * and swap them for landscape. GetDimensionStringForSpecificUnit also converts the stored numbers
 * through IReportUnitHelper when a different unit is requested.
 */
using System.Collections.Generic;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

public class ReportTemplatePageSize
{
    /// <summary>
    /// Declared before the instance fields, so it exists when their constructors add to it; static
    /// initializers run in textual order.
    /// </summary>
    private static readonly Dictionary<ReportTemplatePageSizeEnumeration, ReportTemplatePageSize> Dictionary = new Dictionary<ReportTemplatePageSizeEnumeration, ReportTemplatePageSize>();

    /// <summary>
    /// Each page-size enumeration value may be constructed only once. A second instance with the
    /// same key makes Dictionary.Add throw, which fails type initialization when it happens in a
    /// field initializer.
    /// </summary>
    public ReportTemplatePageSize(ReportTemplatePageSizeEnumeration pageSize, string displayName, double x, double y,
                                  ReportTemplateUnitEnumeration unit)
    {
        PageSizeEnumeration = pageSize;
        DisplayName = displayName;
        X = x;
        Y = y;
        UnitEnumeration = unit;
        Dictionary.Add(pageSize, this);
    }

    public ReportTemplatePageSizeEnumeration PageSizeEnumeration { get; }
    public string DisplayName { get; }
    public double X { get; }
    public double Y { get; }
    public ReportTemplateUnitEnumeration UnitEnumeration { get; }

    /// <summary>
    /// Formats X then Y with the unit abbreviation and no space, so A4 gives "A4 (210mm x 297mm)".
    /// The unit lookup runs twice per read. double.ToString uses the current culture, so a
    /// fractional size would use that culture's decimal separator.
    /// </summary>
    public string Dimensions =>
        DisplayName + " (" + X.ToString() + ReportTemplateUnit.GetReportTemplateUnitByEnum(UnitEnumeration).Abbreviation +
        " x " + Y.ToString() + ReportTemplateUnit.GetReportTemplateUnitByEnum(UnitEnumeration).Abbreviation + ")";

    /// <summary>
    /// The same string with X and Y swapped, so A4 gives "A4 (297mm x 210mm)". Values are used as
    /// stored. Ledger is stored as 432 by 279, so its Dimensions already reads wider-first and this
    /// property reads narrower-first.
    /// </summary>
    public string DimensionsLandscape =>
        DisplayName + " (" + Y.ToString() + ReportTemplateUnit.GetReportTemplateUnitByEnum(UnitEnumeration).Abbreviation +
        " x " + X.ToString() + ReportTemplateUnit.GetReportTemplateUnitByEnum(UnitEnumeration).Abbreviation + ")";

    /// <summary>
    /// Never returns null: an enumeration value with no registered instance yields A4. The method
    /// only runs after type initialization has set A4, even though it appears above that field.
    /// </summary>
    public static ReportTemplatePageSize GetReportTemplatePageSizeByEnum(ReportTemplatePageSizeEnumeration pageSize)
    {
        if (!Dictionary.TryGetValue(pageSize, out ReportTemplatePageSize? pageSizeType))
        {
            return A4;
        }

        return pageSizeType;
    }

    public static readonly ReportTemplatePageSize A0 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A0, "A0", 841,
                                                                                  1189, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A1 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A1, "A1", 594, 841,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A2 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A2, "A2", 420, 594,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A3 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A3, "A3", 297, 420,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A4 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A4, "A4", 210, 297,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A5 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A5, "A5", 148, 210,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A6 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A6, "A6", 105, 148,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A7 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A7, "A7", 74, 105,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A8 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A8, "A8", 52, 74,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A9 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A9, "A9", 37, 52,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize A10 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.A10, "A10", 26, 37,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize ArchA = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.ArchA, "ArchA", 229,
        305, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize ArchB = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.ArchB, "ArchB", 305,
        457, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize ArchC = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.ArchC, "ArchC", 457,
        610, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize ArchD = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.ArchD, "ArchD", 610,
        914, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize ArchE = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.ArchE, "ArchE", 914,
        1219, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize B0 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.B0, "B0", 1000, 1414,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize B1 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.B1, "B1", 707, 1000,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize B2 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.B2, "B2", 500, 707,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize B3 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.B3, "B3", 353, 500,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize B4 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.B4, "B4", 250, 353,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize B5 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.B5, "B5", 176, 250,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize Flsa = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.Flsa, "Flsa", 216, 330,
        ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize HalfLetter = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.HalfLetter,
        "HalfLetter", 140, 216, ReportTemplateUnitEnumeration.Millimeter);

    /// <summary>
    /// X here is larger than Y, the reverse of most entries, so the portrait and landscape strings
    /// come out swapped compared with other sizes.
    /// </summary>
    public static readonly ReportTemplatePageSize Ledger = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.Ledger, "Ledger",
        432, 279, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize Legal = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.Legal, "Legal", 216,
        356, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize Letter = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.Letter, "Letter",
        216, 279, ReportTemplateUnitEnumeration.Millimeter);

    public static readonly ReportTemplatePageSize Letter11x17 = new ReportTemplatePageSize(ReportTemplatePageSizeEnumeration.Letter11x17,
        "Letter11x17", 279, 432, ReportTemplateUnitEnumeration.Millimeter);

    /// <summary>
    /// Builds a new int-keyed map of display names on each read. These names are literal strings,
    /// not localized resources.
    /// </summary>
    public static Dictionary<int, string> AllPageSizes
    {
        get
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (KeyValuePair<ReportTemplatePageSizeEnumeration, ReportTemplatePageSize> pair in Dictionary)
            {
                dictionary.Add((int) pair.Key, pair.Value.DisplayName);
            }

            return dictionary;
        }
    }

    /// <summary>
    /// Get a string of the dimentions for a specific unit.
    /// </summary>
    /// <param name="unitEnum">the unit to be calculated u</param>
    /// <param name="roundResult">
    /// defaults to false. round the result of the conversion to the default decimals. defaults to false because currently its only used for
    /// printing, in which case rounding is not desired.
    /// </param>
    public static string GetDimensionStringForSpecificUnit(ReportTemplatePageSizeEnumeration pageSizeEnum,
                                                           ReportTemplateUnitEnumeration unitEnum,
                                                           ReportTemplateOrientationEnumeration orientation, bool roundResult = false)
    {
        // An unregistered pageSizeEnum silently becomes A4 through the lookup's fallback.
        ReportTemplatePageSize pageSize = ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(pageSizeEnum);
        double x = pageSize.X;
        double y = pageSize.Y;

        // Conversion happens only when the requested unit differs from the stored one. When the
        // units match, the stored values are printed unchanged and roundResult has no effect. The
        // helper is resolved on each call, and only on this path.
        if (pageSize.UnitEnumeration != unitEnum)
        {
            IReportUnitHelper reportUnitHelper = ServiceLocator.ObjectFactory.Create<IReportUnitHelper>();
            x = reportUnitHelper.ConvertUnit(pageSize.X, pageSize.UnitEnumeration, unitEnum, roundResult);
            y = reportUnitHelper.ConvertUnit(pageSize.Y, pageSize.UnitEnumeration, unitEnum, roundResult);
        }

        // An unregistered unitEnum gets Point's abbreviation "pt" from the lookup fallback,
        // although the conversion above was requested for unitEnum itself.
        ReportTemplateUnit unit = ReportTemplateUnit.GetReportTemplateUnitByEnum(unitEnum);
        string toReturn;
        // Any orientation other than Portrait prints Y first. Example: A4 with Millimeter and a
        // non-Portrait orientation skips conversion and returns "A4 (297mm x 210mm)".
        if (orientation == ReportTemplateOrientationEnumeration.Portrait)
        {
            toReturn = pageSize.DisplayName + " (" + x.ToString() + unit.Abbreviation + " x " + y.ToString() + unit.Abbreviation + ")";
        }
        else
        {
            toReturn = pageSize.DisplayName + " (" + y.ToString() + unit.Abbreviation + " x " + x.ToString() + unit.Abbreviation + ")";
        }

        return toReturn;
    }
}

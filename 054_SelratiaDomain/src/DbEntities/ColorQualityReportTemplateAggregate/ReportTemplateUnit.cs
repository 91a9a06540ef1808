/*
 * Defines the measurement units available to report templates, each with a localized display name,
 * a short abbreviation and a default number of decimals. Construction registers each unit in a
 * static dictionary. Lookups fall back to Point, and AllUnits exposes the registry as an int-keyed
 * name map.
 */
using System.Collections.Generic;

using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

public class ReportTemplateUnit
{
    /// <summary>
    /// Must stay above the unit fields, so it exists when their constructors add to it during type
    /// initialization.
    /// </summary>
    private static readonly Dictionary<ReportTemplateUnitEnumeration, ReportTemplateUnit> Dictionary =
        new Dictionary<ReportTemplateUnitEnumeration, ReportTemplateUnit>();

    /// <summary>
    /// Registering the same unit enumeration value twice makes Dictionary.Add throw, which fails
    /// type initialization.
    /// </summary>
    public ReportTemplateUnit(ReportTemplateUnitEnumeration unit, string displayName, string abbreviation, int defaultDecimals)
    {
        UnitEnumeration = unit;
        DisplayName = displayName;
        Abbreviation = abbreviation;
        DefaultDecimals = defaultDecimals;
        Dictionary.Add(unit, this);
    }

    public ReportTemplateUnitEnumeration UnitEnumeration { get; }
    public string DisplayName { get; }
    /// <summary>
    /// Appended directly after numbers with no space, as in "210mm".
    /// </summary>
    public string Abbreviation { get; }
    /// <summary>
    /// The values set below are 0 for pt and px, 1 for mm, and 2 for in and cm.
    /// </summary>
    public int DefaultDecimals { get; }

    /// <summary>
    /// Unregistered values return Point, so the page-size dimension strings print "pt" for them.
    /// </summary>
    public static ReportTemplateUnit GetReportTemplateUnitByEnum(ReportTemplateUnitEnumeration unit)
    {
        if (!Dictionary.TryGetValue(unit, out ReportTemplateUnit? unitType))
        {
            return Point;
        }

        return unitType;
    }

    public static readonly ReportTemplateUnit Point =
        new ReportTemplateUnit(ReportTemplateUnitEnumeration.Point, LiteralsResx.Point, "pt", 0);

    public static readonly ReportTemplateUnit Inch =
        new ReportTemplateUnit(ReportTemplateUnitEnumeration.Inch, LiteralsResx.Inch, "in", 2);

    public static readonly ReportTemplateUnit Millimeter =
        new ReportTemplateUnit(ReportTemplateUnitEnumeration.Millimeter, LiteralsResx.Millimeter, "mm", 1);

    public static readonly ReportTemplateUnit Centimeter =
        new ReportTemplateUnit(ReportTemplateUnitEnumeration.Centimeter, LiteralsResx.Centimeter, "cm", 2);

    public static readonly ReportTemplateUnit Pixel =
        new ReportTemplateUnit(ReportTemplateUnitEnumeration.Pixel, LiteralsResx.Pixel, "px", 0);

    /// <summary>
    /// Builds a new map on each read, keyed by the enumeration's integer value, with the display
    /// names read at construction.
    /// </summary>
    public static Dictionary<int, string> AllUnits
    {
        get
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (KeyValuePair<ReportTemplateUnitEnumeration, ReportTemplateUnit> pair in Dictionary)
            {
                dictionary.Add((int) pair.Key, pair.Value.DisplayName);
            }

            return dictionary;
        }
    }
}

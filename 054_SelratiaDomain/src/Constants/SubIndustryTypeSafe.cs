/*
 * Defines every sub-industry as a shared instance that carries its own GUID, its parent industry's
 * GUID, a display name, a match name and default measurement settings. It resolves GUIDs or names
 * back to those instances. The constructor registers each instance with a non-empty GUID in a
 * static dictionary, which is declared first so it exists before the static instances below are
 * initialized. IndustryTypeSafe builds its sub-industry lists from these same instances, and
 * Industry() goes the other way by looking up the parent GUID in IndustryTypeSafe. Lookups fall
 * back to Unknown, which stays out of the registry.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Constants;

/// <summary>
/// Type safe wrapper for <see cref="SUB_INDUSTRY_GUID"/> enumeration.
/// </summary>
public class SubIndustryTypeSafe
{
    /// <summary>
    /// Keyed by SubIndustryGuid. It holds the 21 named sub-industries and never Unknown.
    /// </summary>
    private static readonly Dictionary<Guid, SubIndustryTypeSafe> SubIndustryDictionary = [];

    /// <summary>
    /// Arguments are positional, and several bool and double parameters sit side by side. Each row
    /// in the table below must therefore follow this exact order: thickness flag, viscosity flag,
    /// titer, optical contact flag, thickness unit, thickness, technical binder flag, topcoat
    /// thickness.
    /// </summary>
    private SubIndustryTypeSafe(Guid subIndustryGuid, Guid industryGuid, Func<string> displayNameDelegate, string name, bool hasThickness, bool hasViscosity, double defaultTiter, bool hasOpticalContact, ThicknessUnit defaultThicknessUnit, double defaultThickness, bool canHaveTechnicalBinder, double defaultTopcoatThickness)
    {
        SubIndustryGuid = subIndustryGuid;
        IndustryGuid = industryGuid;
        DisplayNameDelegate = displayNameDelegate;
        Name = name;
        HasThickness = hasThickness;
        HasViscosity = hasViscosity;
        DefaultTiter = defaultTiter;
        HasOpticalContact = hasOpticalContact;
        DefaultThicknessUnit = defaultThicknessUnit;
        DefaultThickness = defaultThickness;
        CanHaveTechnicalBinder = canHaveTechnicalBinder;
        DefaultTopcoatThickness = defaultTopcoatThickness;

        // Unknown has an empty GUID and is skipped. A repeated non-empty GUID would make Add throw
        // while the type is initialized.
        if (SubIndustryGuid == Guid.Empty) return;
        SubIndustryDictionary.Add(SubIndustryGuid, this);
    }
        
    public Guid SubIndustryGuid { get; }
    /// <summary>
    /// Kept private. Callers reach the parent through Industry() or filter by it through
    /// GetPrintingSubIndustries.
    /// </summary>
    private Guid IndustryGuid { get; }

    private Func<string> DisplayNameDelegate { get; }
    public string DisplayName => DisplayNameDelegate();

    /// <summary>
    /// The match key used by FromName. It is compared after passing through RemoveWhitespaces, with
    /// case ignored, so names must stay distinct under that comparison or the first registered one
    /// wins.
    /// </summary>
    internal string Name { get; }

    /// <summary>
    /// Resolved on each call. For Unknown, the empty parent GUID is not registered in
    /// IndustryTypeSafe, so the result is IndustryTypeSafe.Unknown.
    /// </summary>
    public IndustryTypeSafe Industry()
    {
        return IndustryTypeSafe.FromGuid(IndustryGuid);
    }

    public bool HasThickness { get; }
    public bool HasViscosity { get; }

    public override string ToString()
    {
        return DisplayName;
    }

    public double DefaultTiter { get; }
    public bool HasOpticalContact { get; }
    public ThicknessUnit DefaultThicknessUnit { get; }
    public double DefaultThickness { get; }
    public bool CanHaveTechnicalBinder { get; }
    public double DefaultTopcoatThickness { get; }

    /// <summary>
    /// A live view of the registry, so Unknown is never among the results.
    /// </summary>
    public static IReadOnlyCollection<SubIndustryTypeSafe> AllSubIndustries()
    {
        return SubIndustryDictionary.Values;
    }

    /// <summary>
    /// Scans the registry and copies the matches into a new list. Example: Plastics yields
    /// Polyolefine, EngineeringPlastics, Pvc and Fibers, while IndustryTypeSafe.Unknown yields an
    /// empty list because no registered sub-industry has an empty parent GUID.
    /// </summary>
    public static IReadOnlyCollection<SubIndustryTypeSafe> GetPrintingSubIndustries(IndustryTypeSafe industry)
    {
        return SubIndustryDictionary.Values.Where(i => i.IndustryGuid == industry.IndustryGuid).ToList();
    }

    public static SubIndustryTypeSafe FromGuid(Guid? subIndustryGuid)
    {
        return subIndustryGuid == null ? Unknown : FromGuid(subIndustryGuid.Value);
    }

    public static SubIndustryTypeSafe FromGuid(Guid subIndustryGuid)
    {
        return SubIndustryDictionary.TryGetValue(subIndustryGuid, out var subIndustry) ? subIndustry : Unknown;
    }

    /// <summary>
    /// Null or blank input returns Unknown, but a non-blank name with no match returns null,
    /// because FirstOrDefault over the registry has nothing else to return. Unknown itself cannot
    /// be found by name, since it is not registered.
    /// </summary>
    public static SubIndustryTypeSafe FromName(string? printProcessName)
    {
        if (string.IsNullOrWhiteSpace(printProcessName)) return Unknown;

        string printProcessWhiteSpaceRemoved = Selratia.Framework.StringUtils.StringHelper.RemoveWhitespaces(printProcessName);

        // Both sides pass through RemoveWhitespaces before an invariant-culture, case-insensitive
        // comparison, and the first match in the registry is returned.
        return AllSubIndustries().FirstOrDefault(subIndustry => Selratia.Framework.StringUtils.StringHelper.RemoveWhitespaces(subIndustry.Name)
                                                                                                                             .Equals(printProcessWhiteSpaceRemoved, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Every paints and coatings entry takes thickness rather than viscosity, has optical contact
    /// and no technical binder. AutoRefinish is the only entry in the whole table with a non-zero
    /// default topcoat thickness, 0.06.
    /// </summary>
    public static readonly SubIndustryTypeSafe AutoRefinish                 = new(SUB_INDUSTRY_GUID.AUTO_REFINISH,                       INDUSTRY_GUID.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.AUTO_REFINISH,                 "AutoRefinish",                 true,  false, 0d, true,  ThicknessUnit.Microns,             0.05d,  false, 0.06d);
    public static readonly SubIndustryTypeSafe CoilCoatings                 = new(SUB_INDUSTRY_GUID.COIL_COATINGS,                       INDUSTRY_GUID.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.COIL_COATINGS,                 "CoilCoatings",                 true,  false, 0d, true,  ThicknessUnit.Microns,             0.05d,  false, 0);
    public static readonly SubIndustryTypeSafe IndustrialCoatings           = new(SUB_INDUSTRY_GUID.INDUSTRIAL_COATINGS,                 INDUSTRY_GUID.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.INDUSTRIAL_COATINGS,           "IndustrialCoatings",           true,  false, 0d, true,  ThicknessUnit.Microns,             0.05d,  false, 0);
    public static readonly SubIndustryTypeSafe GelCoats                     = new(SUB_INDUSTRY_GUID.GEL_COATS,                           INDUSTRY_GUID.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.GEL_COATS,                     "GelCoats",                     true,  false, 0d, true,  ThicknessUnit.Microns,             0.05d,  false, 0);
    public static readonly SubIndustryTypeSafe DecorativeTradeSales         = new(SUB_INDUSTRY_GUID.DECORATIVE_TRADE_SALES,              INDUSTRY_GUID.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.DECORATIVE_TRADE_SALES,         "DecorativeTradeSales",         true,  false, 0d, true,  ThicknessUnit.Microns,             0.05d,  false, 0);
    /// <summary>
    /// Perfume differs from the rest of its group by measuring in millimeters, with a default
    /// thickness of 10.
    /// </summary>
    public static readonly SubIndustryTypeSafe Perfume                      = new(SUB_INDUSTRY_GUID.PERFUME,                             INDUSTRY_GUID.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.PERFUME,                       "Perfume",                      true,  false, 0d, true,  ThicknessUnit.Millimeter,          10d,    false, 0);

    /// <summary>
    /// Among inks, Flexo, WbFlexo, WfFlexo and Gravure take viscosity instead of thickness, and the
    /// others take thickness. No entry in the table has both flags set. Every ink entry allows a
    /// technical binder, and no entry outside the inks does.
    /// </summary>
    public static readonly SubIndustryTypeSafe Flexo                        = new(SUB_INDUSTRY_GUID.FLEXO,                               INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.FLEXO,                                     "Flexo",                        false, true,  0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe UvFlexo                      = new(SUB_INDUSTRY_GUID.UV_FLEXO,                            INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.UV_FLEXO,                                   "UvFlexo",                      true,  false, 0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe UvLetterpress                = new(SUB_INDUSTRY_GUID.UV_LETTERPRESS,                      INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.UV_LETTERPRESS,                             "UvLetterpress",                true,  false, 0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    /// <summary>
    /// UvOffset and Offset are the only entries measured in grams per square meter.
    /// </summary>
    public static readonly SubIndustryTypeSafe UvOffset                     = new(SUB_INDUSTRY_GUID.UV_OFFSET,                           INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.UV_OFFSET,                                  "UvOffset",                     true,  false, 0d, true, ThicknessUnit.GramPerSquareMeter, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe UvScreen                     = new(SUB_INDUSTRY_GUID.UV_SCREEN,                           INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.UV_SCREEN,                                  "UvScreen",                     true,  false, 0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe WbFlexo                      = new(SUB_INDUSTRY_GUID.WB_FLEXO,                            INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.WB_FLEXO,                                   "WbFlexo",                      false, true,  0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe WfFlexo                      = new(SUB_INDUSTRY_GUID.WF_FLEXO,                            INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.WF_FLEXO,                                   "WfFlexo",                      false, true,  0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe Gravure                      = new(SUB_INDUSTRY_GUID.GRAVURE,                             INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.GRAVURE,                                    "Gravure",                      false, true,  0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe Offset                       = new(SUB_INDUSTRY_GUID.OFFSET,                              INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.OFFSET,                                     "Offset",                       true,  false, 0d, true, ThicknessUnit.GramPerSquareMeter, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe Screen                       = new(SUB_INDUSTRY_GUID.SCREEN,                              INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.SCREEN,                                     "Screen",                       true,  false, 0d, true, ThicknessUnit.Microns, 0.005d, true, 0);
    public static readonly SubIndustryTypeSafe UvCured                      = new(SUB_INDUSTRY_GUID.UV_CURED,                            INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.UV_CURED,                                   "UvCured",                      true,  false, 0d, true, ThicknessUnit.Microns, 0.005d, true, 0);

    /// <summary>
    /// Besides Unknown, the plastics entries are the only ones with HasOpticalContact false. This
    /// matches IsOpticalContactEditable returning false for the Plastics industry.
    /// </summary>
    public static readonly SubIndustryTypeSafe Polyolefine                  = new(SUB_INDUSTRY_GUID.POLYOLEFINE,                         INDUSTRY_GUID.PLASTICS, () => Selratia.Localization.Abstractions.LiteralsResx.POLYOLEFINE,                            "Polyolefine",                  true, false, 0, false, ThicknessUnit.Millimeter, 1d,   false, 0);
    public static readonly SubIndustryTypeSafe EngineeringPlastics          = new(SUB_INDUSTRY_GUID.ENGINEERING_PLASTICS,                INDUSTRY_GUID.PLASTICS, () => Selratia.Localization.Abstractions.LiteralsResx.ENGINEERING_PLASTICS,                   "EngineeringPlastics",          true, false, 0, false, ThicknessUnit.Millimeter, 1d,   false, 0);
    public static readonly SubIndustryTypeSafe Pvc                          = new(SUB_INDUSTRY_GUID.PVC,                                 INDUSTRY_GUID.PLASTICS, () => Selratia.Localization.Abstractions.LiteralsResx.PVC,                                    "Pvc",                          true, false, 0, false, ThicknessUnit.Millimeter, 0.3d, false, 0);
    /// <summary>
    /// Fibers is the only entry with a non-zero default titer, 10.
    /// </summary>
    public static readonly SubIndustryTypeSafe Fibers                       = new(SUB_INDUSTRY_GUID.FIBERS,                              INDUSTRY_GUID.PLASTICS, () => Selratia.Localization.Abstractions.LiteralsResx.FIBERS,                                 "Fibers",                       true, false, 10,false, ThicknessUnit.Millimeter, 0.2d, false, 0);

    /// <summary>
    /// The fallback returned by the lookups. With an empty GUID it is never registered, and its
    /// empty parent GUID resolves to IndustryTypeSafe.Unknown.
    /// </summary>
    public static readonly SubIndustryTypeSafe Unknown                      = new(Guid.Empty,                                            Guid.Empty,                    () => Selratia.Localization.Abstractions.LiteralsResx.UNKNOWN,                          "Unknown",                      false, false, 0, false, ThicknessUnit.Millimeter, 0d, false, 0);
}

/*
 * Represents each industry as one shared instance that carries its GUID, display names read on
 * demand, and its list of sub-industry instances, and resolves GUIDs back to those instances.
 * Static field initializers run in source order, so the registry dictionary exists before
 * PaintsCoatings, Inks and Plastics are built, and each of their constructor calls adds the new
 * instance to it. FromGuid returns the registered instance or falls back to Unknown, which is
 * never registered because its GUID is empty.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants;

/// <summary>
/// Type safe wrapper for <see cref="INDUSTRY_GUID"/> enumeration.
/// </summary>
public class IndustryTypeSafe
{
    /// <summary>
    /// Keyed by IndustryGuid. It must stay declared above the static instances, or it is still null
    /// when their constructors call Add.
    /// </summary>
    private static readonly Dictionary<Guid, IndustryTypeSafe> IndustryDictionary = [];

    public IndustryTypeSafe(Guid guid, Func<string> displayNameDelegate, Func<string> binderDisplayNameDelegate, IReadOnlyCollection<SubIndustryTypeSafe> subIndustries)
    {
        IndustryGuid = guid;
        DisplayNameDelegate = displayNameDelegate;
        BinderDisplayNameDelegate = binderDisplayNameDelegate;
        SubIndustries = subIndustries;

        // Instances with an empty GUID, such as Unknown, stay out of the registry, so
        // FromGuid(Guid.Empty) reaches Unknown only through the fallback. A second instance with
        // an already registered GUID makes Add throw.
        if (IndustryGuid == Guid.Empty) return;
        IndustryDictionary.Add(IndustryGuid, this);
    }
    public Guid IndustryGuid { get; }


    private Func<string> DisplayNameDelegate { get; }
    /// <summary>
    /// The delegate runs on every read, so the text is fetched when it is asked for rather than
    /// fixed when the static instance is built.
    /// </summary>
    public string DisplayName => DisplayNameDelegate();

    private Func<string> BinderDisplayNameDelegate { get; }
    public string BinderDisplayName => BinderDisplayNameDelegate();

    public bool IsInkIndustry => IndustryGuid == Inks.IndustryGuid;

    public bool IsPaintsCoatingsIndustry => IndustryGuid == PaintsCoatings.IndustryGuid;

    public bool IsPlasticsIndustry => IndustryGuid == Plastics.IndustryGuid;

    public override string ToString()
    {
        return DisplayName;
    }

    public IReadOnlyCollection<SubIndustryTypeSafe> SubIndustries { get; }
    public static readonly IndustryTypeSafe PaintsCoatings = new(INDUSTRY_GUID.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.PAINTS_COATINGS, () => Selratia.Localization.Abstractions.LiteralsResx.PAINTS_COATINGS_BINDER, [SubIndustryTypeSafe.AutoRefinish, SubIndustryTypeSafe.CoilCoatings, SubIndustryTypeSafe.IndustrialCoatings, SubIndustryTypeSafe.GelCoats,       SubIndustryTypeSafe.DecorativeTradeSales, SubIndustryTypeSafe.Perfume]);

    public static readonly IndustryTypeSafe Inks = new(INDUSTRY_GUID.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.INKS, () => Selratia.Localization.Abstractions.LiteralsResx.INKS_BINDER, [SubIndustryTypeSafe.Flexo, SubIndustryTypeSafe.Gravure, SubIndustryTypeSafe.Offset, SubIndustryTypeSafe.Screen, SubIndustryTypeSafe.UvFlexo, SubIndustryTypeSafe.UvLetterpress, SubIndustryTypeSafe.UvOffset, SubIndustryTypeSafe.UvScreen, SubIndustryTypeSafe.WbFlexo, SubIndustryTypeSafe.WfFlexo, SubIndustryTypeSafe.UvCured]);

    public static readonly IndustryTypeSafe Plastics = new(INDUSTRY_GUID.PLASTICS, () => Selratia.Localization.Abstractions.LiteralsResx.PLASTICS, () => Selratia.Localization.Abstractions.LiteralsResx.PLASTICS_BINDER, [SubIndustryTypeSafe.Polyolefine, SubIndustryTypeSafe.EngineeringPlastics, SubIndustryTypeSafe.Pvc, SubIndustryTypeSafe.Fibers]);

    public static readonly IndustryTypeSafe Unknown = new(Guid.Empty, () => Selratia.Localization.Abstractions.LiteralsResx.UNKNOWN, () => Selratia.Localization.Abstractions.LiteralsResx.UNKNOWN, []);

    public static IReadOnlyCollection<IndustryTypeSafe> AllIndustries()
    {
        // A fixed list of the three registered industries, without Unknown, built anew on each
        // call.
        return [Plastics, Inks, PaintsCoatings];
    }

    public static IndustryTypeSafe FromGuid(Guid? industryGuid)
    {
        return industryGuid == null ? Unknown : FromGuid(industryGuid.Value);
    }

    public static IndustryTypeSafe FromGuid(Guid industryGuid)
    {
        return IndustryDictionary.TryGetValue(industryGuid, out var industry) ? industry : Unknown;
    }

    public bool IsOpticalContactEditable()
    {
        // This is a reference comparison. It behaves like a GUID comparison because a second
        // instance with the Plastics GUID cannot be constructed without Add throwing.
        return this != Plastics;
    }
}

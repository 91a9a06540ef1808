/*
 * Pairs a filter type with an optional cutoff as a closed set of self-registering instances, each
 * with a code and a localized display name. Callers resolve an instance from its enum code or from
 * a filter and cutoff pair. They read the effective cutoff, and CanAccept checks whether a
 * required combination matches an actual one.
 */
using Selratia.Spectrometer.Localization.Abstractions;

namespace Selratia.Spectrometer.Abstractions.Constants;

public class FilterTypeCombined
{
    /// <summary>
    /// Declared above the instances at the bottom so it exists before their constructors call Add.
    /// </summary>
    private static readonly Dictionary<FilterTypeCombinedEnum, FilterTypeCombined> Dictionary = new();

    private FilterTypeCombined(FilterTypeCombinedEnum code, FilterType filter, FilterCutoffType? filterCutoff, Func<string> displayNameDelegate)
    {
        Code = code;
        Filter = filter;
        FilterCutoff = filterCutoff;
        DisplayNameDelegate = displayNameDelegate;

        // Registers the instance; a repeated code would throw during type initialization.
        Dictionary.Add(Code, this);
    }

    public FilterTypeCombinedEnum Code { get; }
    public FilterType Filter { get; }
    public FilterCutoffType? FilterCutoff { get; }
    /// <summary>
    /// The delegate runs on every read, so the name follows the resource culture at call time.
    /// </summary>
    public string DisplayName => DisplayNameDelegate();

    private Func<string> DisplayNameDelegate { get; }

    public override string ToString() => Code.ToString();

    /// <summary>
    /// Non-M2 filters give the first of their filter codes; M2 gives its cutoff, falling back to
    /// 100. M2_420 gives 420, and plain M2 gives 100.
    /// </summary>
    public int? CutOff => Filter != FilterType.M2
        ? Filter.FilterCodes.First()
        : FilterCutoff?.Cutoff ?? FilterCutoffType.CutoffAnyM2.Cutoff;

    /// <summary>
    /// A null or unregistered code gives Undefined rather than throwing.
    /// </summary>
    public static FilterTypeCombined FromEnumOrDefault(FilterTypeCombinedEnum? typeEnum) =>
        typeEnum is not null
            ? Dictionary.GetValueOrDefault(typeEnum.Value, Undefined)
            : Undefined;

    /// <summary>
    /// The cutoff counts only for M2; with any other cutoff, CutoffAnyM2 included, the result is
    /// plain M2. Filter types not listed here, such as Wildcard, give Wildcard.
    /// </summary>
    public static FilterTypeCombined TryGetFromFilterAndCutoff(FilterType filterType, FilterCutoffType filterCutoffType)
    {
        if (filterType == FilterType.UserIllumination)
            return UserIllumination;
        if (filterType == FilterType.Undefined)
            return Undefined;
        if (filterType == FilterType.M0)
            return M0;
        if (filterType == FilterType.M1)
            return M1;
        if (filterType == FilterType.M2)
        {
            if (filterCutoffType == FilterCutoffType.Cutoff400)
                return M2_400;

            if (filterCutoffType == FilterCutoffType.Cutoff420)
                return M2_420;

            if (filterCutoffType == FilterCutoffType.Cutoff460)
                return M2_460;

            return M2;
        }
        if (filterType == FilterType.M3)
            return M3;
        return Wildcard;
    }

    /// <summary>
    /// Wildcard accepts everything and plain M2 accepts every M2 variant; otherwise only the same
    /// instance matches. M2.CanAccept(M2_460) is true, but M2_460.CanAccept(M2) is false.
    /// </summary>
    public bool CanAccept(FilterTypeCombined fact)
    {
        if (this == Wildcard)
            return true;
        if (this == M2 && fact.Filter == FilterType.M2)
            return true;
        if (this == fact)
            return true;
        return false;
    }

    /// <summary>
    /// Undefined has no cutoff and an empty display name.
    /// </summary>
    public static readonly FilterTypeCombined Undefined = new(FilterTypeCombinedEnum.Undefined, FilterType.Undefined, null, ()=>"");
    public static readonly FilterTypeCombined Wildcard = new(FilterTypeCombinedEnum.Wildcard, FilterType.Wildcard, null, ()=>SpectroLiteralsResx.Wildcard);
    public static readonly FilterTypeCombined M0 = new(FilterTypeCombinedEnum.M0, FilterType.M0, null, ()=>SpectroLiteralsResx.FILTER_M0);
    public static readonly FilterTypeCombined M1 = new(FilterTypeCombinedEnum.M1, FilterType.M1, null, ()=>SpectroLiteralsResx.FILTER_M1);
    public static readonly FilterTypeCombined M2 = new(FilterTypeCombinedEnum.M2, FilterType.M2, FilterCutoffType.CutoffAnyM2, ()=>SpectroLiteralsResx.FILTER_M2);
    public static readonly FilterTypeCombined M2_400 = new(FilterTypeCombinedEnum.M2_400, FilterType.M2, FilterCutoffType.Cutoff400, ()=>SpectroLiteralsResx.FILTER_M2 + " (400nm)");
    public static readonly FilterTypeCombined M2_420 = new(FilterTypeCombinedEnum.M2_420, FilterType.M2, FilterCutoffType.Cutoff420, ()=>SpectroLiteralsResx.FILTER_M2 + " (420nm)");
    public static readonly FilterTypeCombined M2_460 = new(FilterTypeCombinedEnum.M2_460, FilterType.M2, FilterCutoffType.Cutoff460, ()=>SpectroLiteralsResx.FILTER_M2 + " (460nm)");
    public static readonly FilterTypeCombined M3 = new(FilterTypeCombinedEnum.M3, FilterType.M3, null, ()=>SpectroLiteralsResx.FILTER_M3);
    public static readonly FilterTypeCombined UserIllumination = new(FilterTypeCombinedEnum.UserIllumination, FilterType.UserIllumination, null, ()=>SpectroLiteralsResx.FILTER_USER_ILLUMINATION);
}

using Selratia.Spectrometer.Localization.Abstractions;

namespace Selratia.Spectrometer.Abstractions.Constants;

/// <summary>
/// The measurement filter (M0..M3, user illumination) with the cutoff codes stored for it in a
/// spectrum condition. Instances exist only as the static fields, so equality is by reference.
/// </summary>
public class FilterType
{
    /// <summary>
    /// Declared ahead of the instances, whose constructors add to it.
    /// </summary>
    private static readonly List<FilterType> All = new();

    public static readonly FilterType Undefined = new("-", new[] { -200 }, () => "");
    public static readonly FilterType Wildcard = new("*", new[] { -999 }, () => SpectroLiteralsResx.Wildcard);
    public static readonly FilterType M0 = new("M0", Enumerable.Range(0, 100).ToArray(), () => SpectroLiteralsResx.FILTER_M0);
    public static readonly FilterType M1 = new("M1", new[] { -1, -5, -6 }, () => SpectroLiteralsResx.FILTER_M1);
    public static readonly FilterType M2 = new("M2", new[] { 400, 420, 460, 100 }, () => SpectroLiteralsResx.FILTER_M2);
    public static readonly FilterType M3 = new("M3", new[] { -2 }, () => SpectroLiteralsResx.FILTER_M3);
    public static readonly FilterType UserIllumination = new("USER_ILLUMINATION", new[] { -99 }, () => SpectroLiteralsResx.FILTER_USER_ILLUMINATION);

    /// <summary>
    /// The filters offered for selection; Undefined is left out.
    /// </summary>
    public static readonly FilterType[] FilterCollection = [Wildcard, M0, M1, M2, M3, UserIllumination];

    private readonly Func<string> displayNameDelegate;

    private FilterType(string filterId, int[] filterCodes, Func<string> displayNameDelegate)
    {
        FilterId = filterId;
        FilterCodes = filterCodes;
        this.displayNameDelegate = displayNameDelegate;
        All.Add(this);
    }

    public string FilterId { get; }

    /// <summary>
    /// The cutoff codes meaning this filter; the first is the one written for a new measurement.
    /// </summary>
    public IReadOnlyList<int> FilterCodes { get; }

    /// <summary>
    /// Resolved on every read, so the text follows the current UI culture.
    /// </summary>
    public string DisplayName => displayNameDelegate();

    public override string ToString() => DisplayName;

    public static IReadOnlyCollection<FilterType> GetAll() => All;

    /// <summary>
    /// Null and unknown cutoff codes give null.
    /// </summary>
    public static FilterType? GetFilterTypeByCode(int? code) =>
        code is null ? null : All.FirstOrDefault(type => type.FilterCodes.Contains(code.Value));

    public static string DisplayNameByCode(int? code) => GetFilterTypeByCode(code)?.DisplayName ?? string.Empty;

    /// <summary>
    /// Exact, case-sensitive match on FilterId; null or unknown ids give null.
    /// </summary>
    public static FilterType? FromId(string? id) => All.FirstOrDefault(type => type.FilterId == id);

    public static int DefaultCode() => M0.FilterCodes[0];

    /// <summary>
    /// The cutoff code to store: an M2 filter takes its cutoff, else the UV adjustment when that is
    /// an M2 cutoff, else "any M2"; every other filter takes its first code. No filter gives null.
    /// </summary>
    public static int? GetCutoff(FilterType? filter, FilterCutoffType? filterCutoff, int uvAdjustment)
    {
        if (filter is null)
            return null;
        if (filter != M2)
            return filter.FilterCodes[0];
        return (filterCutoff ?? FilterCutoffType.FromCutoffOrNull(uvAdjustment) ?? FilterCutoffType.DefaultForM2()).Cutoff;
    }
}

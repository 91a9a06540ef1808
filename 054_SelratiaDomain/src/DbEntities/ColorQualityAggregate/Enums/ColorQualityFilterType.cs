/*
 * Defines a closed set of filter types as static instances. Each pairs a database id with a cutoff
 * integer and a display text fetched on demand. Stored rows resolve back to an instance by cutoff
 * through GetFilterTypeByCode or by id through FromId. The two lookups differ because four
 * instances share the id M2 and differ only in cutoff: 100, 400, 420 and 460.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

[Table("ECFILTERTYPE", Schema = ApplicationConstants.DatabaseSchemaName)]
public class ColorQualityFilterType
{
    /// <summary>
    /// Returns M0 (id M0, cutoff 0); static fields are initialised before a static method runs, so
    /// the field is already set here.
    /// </summary>
    public static ColorQualityFilterType Default()
    {
        return M0;
    }

    [Column("ECFILTERTYPEID")]
    public string FilterId { get; }

    [Column("CUTOFF")]
    public int Cutoff { get; }

    [NotMapped]
    public string DisplayName => literalsDelegate();

    private readonly string internalName;
    private readonly Func<string> literalsDelegate;

    /// <summary>
    /// The constructor is private, so these are the only instances; every cutoff is distinct, which
    /// lets a cutoff pick exactly one instance even where ids repeat.
    /// </summary>
    public static readonly ColorQualityFilterType Undefined = new("-", -200, "Undefined", () => FilterTypeCombined.Undefined.DisplayName);
    public static readonly ColorQualityFilterType Wildcard = new("*", -999, " Wildcard", () => FilterTypeCombined.Wildcard.DisplayName);
    public static readonly ColorQualityFilterType M0 = new("M0", 0, " M0", () => FilterTypeCombined.M0.DisplayName);
    public static readonly ColorQualityFilterType M1 = new("M1", -1, " M1", () => FilterTypeCombined.M1.DisplayName);
    public static readonly ColorQualityFilterType M2 = new("M2", 100, " M2", () => FilterTypeCombined.M2.DisplayName);
    public static readonly ColorQualityFilterType M2_400 = new("M2", 400, " M2_400", () => FilterTypeCombined.M2_400.DisplayName);
    public static readonly ColorQualityFilterType M2_420 = new("M2", 420, " M2_420", () => FilterTypeCombined.M2_420.DisplayName);
    public static readonly ColorQualityFilterType M2_460 = new("M2", 460, " M2_460", () => FilterTypeCombined.M2_460.DisplayName);
    public static readonly ColorQualityFilterType M3 = new("M3", -2, " M3", () => FilterTypeCombined.M3.DisplayName);
    public static readonly ColorQualityFilterType UserIllumination = new("USER_ILLUMINATION", -99, " UserIllumination", () => Selratia.Localization.Abstractions.LiteralsResx.UserIllumination);

    private ColorQualityFilterType(string filterId, int cutoff, string internalName, Func<string> literalsDelegate)
    {
        this.internalName = internalName;
        this.literalsDelegate = literalsDelegate;
        FilterId = filterId;
        Cutoff = cutoff;
    }

    public override string ToString()
    {
        // For M2_400 this gives " M2_400 (M2|400)", keeping the leading space most internal names
        // carry.
        return $"{internalName} ({FilterId ?? ""}|{Cutoff})";
    }


    /// <summary>
    /// Checks each instance's cutoff in turn; a null cutoff or an unlisted one such as 300 yields
    /// null.
    /// </summary>
    public static ColorQualityFilterType? GetFilterTypeByCode(int? cutoff)
    {
        if (cutoff == null) return null;

        if (cutoff == Undefined.Cutoff) return Undefined;
        if (cutoff == Wildcard.Cutoff) return Wildcard;
        if (cutoff == M0.Cutoff) return M0;
        if (cutoff == M1.Cutoff) return M1;
        if (cutoff == M3.Cutoff) return M3;
        if (cutoff == UserIllumination.Cutoff) return UserIllumination;
        if (cutoff == M2_400.Cutoff) return M2_400;
        if (cutoff == M2_420.Cutoff) return M2_420;
        if (cutoff == M2_460.Cutoff) return M2_460;
        if (cutoff == M2.Cutoff) return M2;
        return null;
    }


    /// <summary>
    /// An id of M2 always returns the plain M2 instance with cutoff 100, never a cutoff variant;
    /// null, blank and unknown ids yield null.
    /// </summary>
    public static ColorQualityFilterType? FromId(string? id)
    {
        if (string.IsNullOrWhiteSpace(id)) return null;

        if (id == Undefined.FilterId) return Undefined;
        if (id == Wildcard.FilterId) return Wildcard;
        if (id == M0.FilterId) return M0;
        if (id == M1.FilterId) return M1;
        if (id == M3.FilterId) return M3;
        if (id == UserIllumination.FilterId) return UserIllumination;
        if (id == M2.FilterId) return M2;
        return null;
    }

    /// <summary>
    /// Builds a new collection on each read and leaves out Undefined and the three M2 cutoff
    /// variants.
    /// </summary>
    public static IReadOnlyCollection<ColorQualityFilterType> FilterCollection
    {
        get
        {
            return
            [
                Wildcard, M0, M1, M2, M3, UserIllumination,
            ];
        }
    }
}

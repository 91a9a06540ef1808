/*
 * Wraps the three SeSampleKind values used as Kubelka-Munk boundary conditions, each with a
 * localized name, and converts them to the compute library's KubelkaMunkBoundaryCondition.
 * Instances register themselves by kind in the dictionary declared above them, and enum lookups
 * that miss return Opaque. GuessSeSampleKind derives a kind from a job type and a specular
 * geometry.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Constants;

public class KubelkaMunkBoundaryConditionType
{
    private static readonly Dictionary<SeSampleKind, KubelkaMunkBoundaryConditionType> Dictionary = [];

    public static KubelkaMunkBoundaryConditionType Opaque = new(
        SeSampleKind.Opaque,
        () => LiteralsResx.ColorimetrySampleType_Opaque);

    public static KubelkaMunkBoundaryConditionType TransparentInk = new(
        SeSampleKind.TransparentInk,
        () => LiteralsResx.ColorimetrySampleType_TRANSPARENT_INK);

    public static KubelkaMunkBoundaryConditionType Transmission = new(
        SeSampleKind.Transmission,
        () => LiteralsResx.ColorimetrySampleType_TRANSMISSION);

    private KubelkaMunkBoundaryConditionType(SeSampleKind typeEnum, Func<string> displayNameDelegate)
    {
        TypeEnum = typeEnum;
        DisplayNameDelegate = displayNameDelegate;
        Dictionary.Add(typeEnum, this);
    }

    public SeSampleKind TypeEnum { get; }

    public string DisplayName => DisplayNameDelegate.Invoke();

    private Func<string> DisplayNameDelegate { get; }

    public static IReadOnlyCollection<KubelkaMunkBoundaryConditionType> GetAll()
    {
        return Dictionary.Values;
    }

    public static KubelkaMunkBoundaryConditionType GetDefault()
    {
        return Opaque;
    }

    public static KubelkaMunkBoundaryConditionType FromEnumOrDefault(SeSampleKind? seSampleKind)
    {
        if (seSampleKind == null) return GetDefault();

        return Dictionary.TryGetValue(
            seSampleKind.Value,
            out var type)
            ? type
            : GetDefault();
    }

    public static SeSampleKind GuessSeSampleKind(JobType jobType, SpecularGeometryType specularGeometryType)
    {
        // The checks run in this order. No geometry gives Opaque, and a transmission geometry
        // gives Transmission whatever the job type. No job type gives Opaque, and only CMYK or
        // single/multi-color jobs reach TransparentInk. For example, a CMYK job with a
        // non-transmission geometry gives TransparentInk, and any other job gives Opaque.
        if (specularGeometryType == null) return SeSampleKind.Opaque;
        if (specularGeometryType == SpecularGeometryType.Transmission) return SeSampleKind.Transmission;
        if (jobType == null) return SeSampleKind.Opaque;
        if (!jobType.IsCmyk() && !jobType.IsSingleMultiColor()) return SeSampleKind.Opaque;

        return SeSampleKind.TransparentInk;
    }

    public KubelkaMunkBoundaryCondition ToCompute()
    {
        // Each of the three kinds maps to the condition of the same name; any other SeSampleKind
        // value throws ArgumentOutOfRangeException.
        return TypeEnum switch
        {
            SeSampleKind.Opaque => KubelkaMunkBoundaryCondition.Opaque,
            SeSampleKind.TransparentInk => KubelkaMunkBoundaryCondition.TransparentInk,
            SeSampleKind.Transmission => KubelkaMunkBoundaryCondition.Transmission,
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}

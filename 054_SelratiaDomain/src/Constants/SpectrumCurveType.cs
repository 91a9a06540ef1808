/*
 * Pairs each spectrum curve type enum value with a lazily localized display name. The constructor
 * registers every instance in a static map so that GetByEnum can find it.
 */
using Selratia.Framework.Architecture;
using Selratia.Domain.Attributes;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>
///   <para>Union class for Spectrum Curve Types that combines the mere SpectrumCurveTypeEnum enum with extended functionalities.</para>
/// </summary>
public class SpectrumCurveType
{
    private SpectrumCurveType(
        SpectrumCurveTypeEnum typeEnum,
        Func<string> displayNameDelegate)
    {
        TypeEnum = typeEnum;
        DisplayNameDelegate = displayNameDelegate;

        // Registration happens in the constructor, so Dictionary must be initialized above the
        // instance fields. A second instance with the same enum value would make Add throw during
        // type initialization.
        Dictionary.Add(TypeEnum, this);
    }

    public SpectrumCurveTypeEnum TypeEnum { get; }
    private Func<string> DisplayNameDelegate { get; }
    public string DisplayName => DisplayNameDelegate.Invoke();

    private static readonly Dictionary<SpectrumCurveTypeEnum, SpectrumCurveType> Dictionary = [];
    public static readonly SpectrumCurveType Undefined = new(SpectrumCurveTypeEnum.Undefined, () => LiteralsResx.UNDEFINED);
    public static readonly SpectrumCurveType Target = new(SpectrumCurveTypeEnum.Target, () => LiteralsResx.TARGET);
    public static readonly SpectrumCurveType Physical = new(SpectrumCurveTypeEnum.Physical, () => LiteralsResx.Physical);
    public static readonly SpectrumCurveType Predicted = new(SpectrumCurveTypeEnum.Predicted, () => LiteralsResx.Predicted2);
    public static readonly SpectrumCurveType Deviation = new(SpectrumCurveTypeEnum.Deviation, () => LiteralsResx.Deviation);

    public static SpectrumCurveType GetByEnum(SpectrumCurveTypeEnum typeEnum)
    {
        // Enum values without an instance return null rather than Undefined.
        return Dictionary.TryGetValue(typeEnum, out var ret) ? ret : null;
    }
}

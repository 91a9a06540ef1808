/*
 * Defines four fixed limit-preference options, each pairing a ColorQualityLimitPreferenceEnum
 * value with a localized display name, and offers a lookup from the enum back to the option. Each
 * instance adds itself to the shared Dictionary from its private constructor. That dictionary has
 * to be declared first: static initializers run in text order, and a later declaration would still
 * be null while the instances are built. Lookups that miss fall back to PreferTargetLimits.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class ColorQualityLimitPreference
{
    private static readonly Dictionary<ColorQualityLimitPreferenceEnum, ColorQualityLimitPreference> Dictionary = [];

    public static readonly ColorQualityLimitPreference PreferTargetLimits = new(
        ColorQualityLimitPreferenceEnum.PreferTargetLimits,
        () => LiteralsResx.PreferTargetLimits);

    public static readonly ColorQualityLimitPreference PreferJobLimits = new(
        ColorQualityLimitPreferenceEnum.PreferJobLimits,
        () => LiteralsResx.PreferJobLimits);

    public static readonly ColorQualityLimitPreference OnlyUseTargetLimits = new(
        ColorQualityLimitPreferenceEnum.OnlyUseTargetLimits,
        () => LiteralsResx.OnlyUseTargetLimits);

    public static readonly ColorQualityLimitPreference OnlyUseJobLimits = new(
        ColorQualityLimitPreferenceEnum.OnlyUseJobLimits,
        () => LiteralsResx.OnlyUseJobLimits);

    private ColorQualityLimitPreference(
        ColorQualityLimitPreferenceEnum preferenceEnum,
        Func<string> displayNameDelegate)
    {
        PreferenceEnum = preferenceEnum;

        DisplayNameDelegate = displayNameDelegate;

        Dictionary.Add(preferenceEnum, this);
    }

    public ColorQualityLimitPreferenceEnum PreferenceEnum { get; }

    /// <summary>
    /// The delegate runs on every read, so the text comes from the resource at that moment and not
    /// from when the instance was built.
    /// </summary>
    public string DisplayName => DisplayNameDelegate.Invoke();

    private Func<string> DisplayNameDelegate { get; }

    public override string ToString()
    {
        return DisplayName;
    }

    public static ColorQualityLimitPreference GetFromEnumOrDefault(ColorQualityLimitPreferenceEnum? preferenceEnum)
    {
        // Null and unregistered enum values both yield PreferTargetLimits.
        if (preferenceEnum == null) return Default();

        return Dictionary.TryGetValue(preferenceEnum.Value, out var selection)
            ? selection
            : Default();
    }

    public static IReadOnlyCollection<ColorQualityLimitPreference> GetAll()
    {
        return Dictionary.Values;
    }

    public static ColorQualityLimitPreference Default()
    {
        return PreferTargetLimits;
    }
}

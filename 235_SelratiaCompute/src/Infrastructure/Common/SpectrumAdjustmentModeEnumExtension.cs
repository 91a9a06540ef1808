/*
 * Two pure extension methods that each translate a SpectrumAdjustmentModeEnum value, one into a
 * ColorDepthEnum and the other into a ColorStrengthMethodEnum. They share no state and can be
 * called in any order. A value outside the listed members, such as an integer cast to the enum,
 * falls to the discard arm and throws ArgumentOutOfRangeException. If a member is added to
 * SpectrumAdjustmentModeEnum, both switches need a new arm, or that value will throw at runtime.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Infrastructure.Common;

public static class SpectrumAdjustmentModeEnumExtension
{
    /// <summary>
    /// Unrated yields Unknown, and the eleven modes from FunctionOfTonesAndHues through
    /// MonotoneDark all yield Dark. Only the five graded monotone modes get distinct depths, one
    /// step along from their names: MonotoneVeryLight gives Light, MonotoneLight gives Medium,
    /// MonotoneMediumLight gives Strong, MonotoneMedium gives Deep and MonotoneMediumDark gives
    /// Full. The exception carries the parameter name and the offending value, with a null message.
    /// </summary>
    public static ColorDepthEnum GetColorDepthEnum(
        this SpectrumAdjustmentModeEnum spectrumAdjustmentMode) =>
        spectrumAdjustmentMode switch
        {
            SpectrumAdjustmentModeEnum.Unrated                => ColorDepthEnum.Unknown,
            SpectrumAdjustmentModeEnum.FunctionOfTonesAndHues => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.FunctionOfHues         => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.FunctionOfTones        => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.ExcludingBlackAndWhite => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.BlackAndWhiteOnly      => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.ExcludingHue1          => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.ExcludingHue2          => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.Hue1Only               => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.Hue2Only               => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.MonotoneAlternateHue   => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.MonotoneDark           => ColorDepthEnum.Dark,
            SpectrumAdjustmentModeEnum.MonotoneVeryLight      => ColorDepthEnum.Light,
            SpectrumAdjustmentModeEnum.MonotoneLight          => ColorDepthEnum.Medium,
            SpectrumAdjustmentModeEnum.MonotoneMediumLight    => ColorDepthEnum.Strong,
            SpectrumAdjustmentModeEnum.MonotoneMedium         => ColorDepthEnum.Deep,
            SpectrumAdjustmentModeEnum.MonotoneMediumDark     => ColorDepthEnum.Full,
            _                                                 => throw new ArgumentOutOfRangeException(
                                                                   nameof(spectrumAdjustmentMode),
                                                                   spectrumAdjustmentMode,
                                                                   default)
        };

    /// <summary>
    /// Unrated maps to CustomMethod1, ExcludingBlackAndWhite to CustomMethod3 and BlackAndWhiteOnly
    /// to CustomMethod9. The hue and tone modes map one to one onto Lgc-prefixed methods, and
    /// MonotoneAlternateHue gives LgcMonotone. The six modes MonotoneDark through
    /// MonotoneMediumDark all collapse to ExcludingAch, so the strength method alone can't tell
    /// them apart. Pair it with GetColorDepthEnum to recover the grade, for example MonotoneMedium
    /// becomes ExcludingAch plus Deep. The exception reports the parameter under the name
    /// colorStrengthMethod.
    /// </summary>
    public static ColorStrengthMethodEnum GetColorStrengthMethodEnum(
        this SpectrumAdjustmentModeEnum colorStrengthMethod) =>
        colorStrengthMethod switch
        {
            SpectrumAdjustmentModeEnum.Unrated                => ColorStrengthMethodEnum.CustomMethod1,
            SpectrumAdjustmentModeEnum.FunctionOfTonesAndHues => ColorStrengthMethodEnum.LgcRelaxed,
            SpectrumAdjustmentModeEnum.FunctionOfHues         => ColorStrengthMethodEnum.LgcHueOnly,
            SpectrumAdjustmentModeEnum.FunctionOfTones        => ColorStrengthMethodEnum.LgcToneOnly,
            SpectrumAdjustmentModeEnum.ExcludingBlackAndWhite => ColorStrengthMethodEnum.CustomMethod3,
            SpectrumAdjustmentModeEnum.BlackAndWhiteOnly      => ColorStrengthMethodEnum.CustomMethod9,
            SpectrumAdjustmentModeEnum.ExcludingHue1          => ColorStrengthMethodEnum.LgcExcludingHue1,
            SpectrumAdjustmentModeEnum.ExcludingHue2          => ColorStrengthMethodEnum.LgcExcludingHue2,
            SpectrumAdjustmentModeEnum.Hue1Only               => ColorStrengthMethodEnum.LgcHue1Only,
            SpectrumAdjustmentModeEnum.Hue2Only               => ColorStrengthMethodEnum.LgcHue2Only,
            SpectrumAdjustmentModeEnum.MonotoneAlternateHue   => ColorStrengthMethodEnum.LgcMonotone,
            SpectrumAdjustmentModeEnum.MonotoneDark           => ColorStrengthMethodEnum.ExcludingAch,
            SpectrumAdjustmentModeEnum.MonotoneVeryLight      => ColorStrengthMethodEnum.ExcludingAch,
            SpectrumAdjustmentModeEnum.MonotoneLight          => ColorStrengthMethodEnum.ExcludingAch,
            SpectrumAdjustmentModeEnum.MonotoneMediumLight    => ColorStrengthMethodEnum.ExcludingAch,
            SpectrumAdjustmentModeEnum.MonotoneMedium         => ColorStrengthMethodEnum.ExcludingAch,
            SpectrumAdjustmentModeEnum.MonotoneMediumDark     => ColorStrengthMethodEnum.ExcludingAch,
            _ => throw new ArgumentOutOfRangeException(
                     nameof(colorStrengthMethod),
                     colorStrengthMethod,
                     message: default)
        };
}

/*
 * Translates the hub's illuminant/observer enum into the domain's standard illuminant/observer
 * constant through one switch expression. Each of the 44 arms keeps the illuminant and swaps the
 * Two or Ten suffix for TwoDegree or TenDegree, so D65UvCutTwo becomes D65UvCutTwoDegree and
 * LedB3Ten becomes LedB3TenDegree. Any value without an arm throws instead of returning a default.
 */
using Selratia.Domain.Constants;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.Services.Hub.Util.Mappers;

/// <summary>
/// Holds no state. ColorMapper's colorimetry calls convert through
/// IlluminantObserverEnumComputeMapper rather than this class.
/// </summary>
public static class IlluminantObserverEnumSelratiaMapper
{
    /// <summary>
    /// Within the listed members the mapping is one-to-one, so two different hub values never yield
    /// the same domain constant. Callers get an exception rather than a fallback, so an unmapped
    /// illuminant is never replaced by some other one in later results.
    /// </summary>
    public static StdIlluminantObserver From(IlluminantObserverDtoEnum illuminantObserver)
    {
        // Arms are matched by value, so their order (Ten before Two in the LED and horizon groups)
        // does not change results. A member added to the hub enum, or an integer cast to it that
        // names no member, reaches the discard arm and throws ArgumentOutOfRangeException carrying
        // the parameter name and the value. Each new member needs its own arm here.
        return illuminantObserver switch
        {
            IlluminantObserverDtoEnum.D65Ten => StdIlluminantObserver.D65TenDegree,
            IlluminantObserverDtoEnum.D50Ten => StdIlluminantObserver.D50TenDegree,
            IlluminantObserverDtoEnum.D55Ten => StdIlluminantObserver.D55TenDegree,
            IlluminantObserverDtoEnum.D75Ten => StdIlluminantObserver.D75TenDegree,

            IlluminantObserverDtoEnum.D65Two => StdIlluminantObserver.D65TwoDegree,
            IlluminantObserverDtoEnum.D50Two => StdIlluminantObserver.D50TwoDegree,
            IlluminantObserverDtoEnum.D55Two => StdIlluminantObserver.D55TwoDegree,
            IlluminantObserverDtoEnum.D75Two => StdIlluminantObserver.D75TwoDegree,

            IlluminantObserverDtoEnum.D65UvCutTwo => StdIlluminantObserver.D65UvCutTwoDegree,
            IlluminantObserverDtoEnum.D65UvCutTen => StdIlluminantObserver.D65UvCutTenDegree,

            IlluminantObserverDtoEnum.ATwo => StdIlluminantObserver.ATwoDegree,
            IlluminantObserverDtoEnum.ATen => StdIlluminantObserver.ATenDegree,

            IlluminantObserverDtoEnum.CTwo => StdIlluminantObserver.CTwoDegree,
            IlluminantObserverDtoEnum.CTen => StdIlluminantObserver.CTenDegree,

            IlluminantObserverDtoEnum.F2Two => StdIlluminantObserver.F2TwoDegree,
            IlluminantObserverDtoEnum.F2Ten => StdIlluminantObserver.F2TenDegree,
            IlluminantObserverDtoEnum.F7Two => StdIlluminantObserver.F7TwoDegree,
            IlluminantObserverDtoEnum.F7Ten => StdIlluminantObserver.F7TenDegree,
            IlluminantObserverDtoEnum.F11Two => StdIlluminantObserver.F11TwoDegree,
            IlluminantObserverDtoEnum.F11Ten => StdIlluminantObserver.F11TenDegree,

            IlluminantObserverDtoEnum.NaTwo => StdIlluminantObserver.NaTwoDegree,
            IlluminantObserverDtoEnum.NaTen => StdIlluminantObserver.NaTenDegree,
            IlluminantObserverDtoEnum.Ul30Two => StdIlluminantObserver.Ul30TwoDegree,
            IlluminantObserverDtoEnum.Ul30Ten => StdIlluminantObserver.Ul30TenDegree,

            IlluminantObserverDtoEnum.LedB1Ten => StdIlluminantObserver.LedB1TenDegree,
            IlluminantObserverDtoEnum.LedB1Two => StdIlluminantObserver.LedB1TwoDegree,
            IlluminantObserverDtoEnum.LedB2Ten => StdIlluminantObserver.LedB2TenDegree,
            IlluminantObserverDtoEnum.LedB2Two => StdIlluminantObserver.LedB2TwoDegree,
            IlluminantObserverDtoEnum.LedB3Ten => StdIlluminantObserver.LedB3TenDegree,
            IlluminantObserverDtoEnum.LedB3Two => StdIlluminantObserver.LedB3TwoDegree,
            IlluminantObserverDtoEnum.LedB4Ten => StdIlluminantObserver.LedB4TenDegree,
            IlluminantObserverDtoEnum.LedB4Two => StdIlluminantObserver.LedB4TwoDegree,
            IlluminantObserverDtoEnum.LedB5Ten => StdIlluminantObserver.LedB5TenDegree,
            IlluminantObserverDtoEnum.LedB5Two => StdIlluminantObserver.LedB5TwoDegree,

            IlluminantObserverDtoEnum.LedBh1Ten => StdIlluminantObserver.LedBh1TenDegree,
            IlluminantObserverDtoEnum.LedBh1Two => StdIlluminantObserver.LedBh1TwoDegree,
            IlluminantObserverDtoEnum.LedRgb1Ten => StdIlluminantObserver.LedRgb1TenDegree,
            IlluminantObserverDtoEnum.LedRgb1Two => StdIlluminantObserver.LedRgb1TwoDegree,
            IlluminantObserverDtoEnum.LedV1Ten => StdIlluminantObserver.LedV1TenDegree,
            IlluminantObserverDtoEnum.LedV1Two => StdIlluminantObserver.LedV1TwoDegree,
            IlluminantObserverDtoEnum.LedV2Ten => StdIlluminantObserver.LedV2TenDegree,
            IlluminantObserverDtoEnum.LedV2Two => StdIlluminantObserver.LedV2TwoDegree,

            IlluminantObserverDtoEnum.HorizonTen => StdIlluminantObserver.HorizonTenDegree,
            IlluminantObserverDtoEnum.HorizonTwo => StdIlluminantObserver.HorizonTwoDegree,
            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserver), illuminantObserver, null)
        };
    }
}

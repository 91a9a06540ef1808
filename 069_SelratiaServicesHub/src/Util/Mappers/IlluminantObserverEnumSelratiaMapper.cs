using Selratia.Domain.Constants;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.Services.Hub.Util.Mappers;

public static class IlluminantObserverEnumSelratiaMapper
{
    /// <summary>
    /// One-to-one mapping of each illuminant and observer pair to its domain counterpart, keeping
    /// both the illuminant and the observer angle. A value without an arm throws
    /// ArgumentOutOfRangeException instead of falling back to a default, so a pair added to the DTO
    /// enum fails loudly until it gets its own arm here. The order of the arms does not matter
    /// because every case is an exact match on one value.
    /// </summary>
    public static StdIlluminantObserver From(IlluminantObserverDtoEnum illuminantObserver)
    {
        return illuminantObserver switch
        {
            IlluminantObserverDtoEnum.D65TenDegree => StdIlluminantObserver.D65TenDegree,
            IlluminantObserverDtoEnum.D50TenDegree => StdIlluminantObserver.D50TenDegree,
            IlluminantObserverDtoEnum.D55TenDegree => StdIlluminantObserver.D55TenDegree,
            IlluminantObserverDtoEnum.D75TenDegree => StdIlluminantObserver.D75TenDegree,

            IlluminantObserverDtoEnum.D65TwoDegree => StdIlluminantObserver.D65TwoDegree,
            IlluminantObserverDtoEnum.D50TwoDegree => StdIlluminantObserver.D50TwoDegree,
            IlluminantObserverDtoEnum.D55TwoDegree => StdIlluminantObserver.D55TwoDegree,
            IlluminantObserverDtoEnum.D75TwoDegree => StdIlluminantObserver.D75TwoDegree,

            IlluminantObserverDtoEnum.D65UvCutTwoDegree => StdIlluminantObserver.D65UvCutTwoDegree,
            IlluminantObserverDtoEnum.D65UvCutTenDegree => StdIlluminantObserver.D65UvCutTenDegree,

            IlluminantObserverDtoEnum.ATwoDegree => StdIlluminantObserver.ATwoDegree,
            IlluminantObserverDtoEnum.ATenDegree => StdIlluminantObserver.ATenDegree,

            IlluminantObserverDtoEnum.CTwoDegree => StdIlluminantObserver.CTwoDegree,
            IlluminantObserverDtoEnum.CTenDegree => StdIlluminantObserver.CTenDegree,

            IlluminantObserverDtoEnum.F2TwoDegree => StdIlluminantObserver.F2TwoDegree,
            IlluminantObserverDtoEnum.F2TenDegree => StdIlluminantObserver.F2TenDegree,
            IlluminantObserverDtoEnum.F7TwoDegree => StdIlluminantObserver.F7TwoDegree,
            IlluminantObserverDtoEnum.F7TenDegree => StdIlluminantObserver.F7TenDegree,
            IlluminantObserverDtoEnum.F11TwoDegree => StdIlluminantObserver.F11TwoDegree,
            IlluminantObserverDtoEnum.F11TenDegree => StdIlluminantObserver.F11TenDegree,

            IlluminantObserverDtoEnum.NaTwoDegree => StdIlluminantObserver.NaTwoDegree,
            IlluminantObserverDtoEnum.NaTenDegree => StdIlluminantObserver.NaTenDegree,
            IlluminantObserverDtoEnum.Ul30TwoDegree => StdIlluminantObserver.Ul30TwoDegree,
            IlluminantObserverDtoEnum.Ul30TenDegree => StdIlluminantObserver.Ul30TenDegree,

            IlluminantObserverDtoEnum.LedB1TenDegree => StdIlluminantObserver.LedB1TenDegree,
            IlluminantObserverDtoEnum.LedB1TwoDegree => StdIlluminantObserver.LedB1TwoDegree,
            IlluminantObserverDtoEnum.LedB2TenDegree => StdIlluminantObserver.LedB2TenDegree,
            IlluminantObserverDtoEnum.LedB2TwoDegree => StdIlluminantObserver.LedB2TwoDegree,
            IlluminantObserverDtoEnum.LedB3TenDegree => StdIlluminantObserver.LedB3TenDegree,
            IlluminantObserverDtoEnum.LedB3TwoDegree => StdIlluminantObserver.LedB3TwoDegree,
            IlluminantObserverDtoEnum.LedB4TenDegree => StdIlluminantObserver.LedB4TenDegree,
            IlluminantObserverDtoEnum.LedB4TwoDegree => StdIlluminantObserver.LedB4TwoDegree,
            IlluminantObserverDtoEnum.LedB5TenDegree => StdIlluminantObserver.LedB5TenDegree,
            IlluminantObserverDtoEnum.LedB5TwoDegree => StdIlluminantObserver.LedB5TwoDegree,

            IlluminantObserverDtoEnum.LedBh1TenDegree => StdIlluminantObserver.LedBh1TenDegree,
            IlluminantObserverDtoEnum.LedBh1TwoDegree => StdIlluminantObserver.LedBh1TwoDegree,
            IlluminantObserverDtoEnum.LedRgb1TenDegree => StdIlluminantObserver.LedRgb1TenDegree,
            IlluminantObserverDtoEnum.LedRgb1TwoDegree => StdIlluminantObserver.LedRgb1TwoDegree,
            IlluminantObserverDtoEnum.LedV1TenDegree => StdIlluminantObserver.LedV1TenDegree,
            IlluminantObserverDtoEnum.LedV1TwoDegree => StdIlluminantObserver.LedV1TwoDegree,
            IlluminantObserverDtoEnum.LedV2TenDegree => StdIlluminantObserver.LedV2TenDegree,
            IlluminantObserverDtoEnum.LedV2TwoDegree => StdIlluminantObserver.LedV2TwoDegree,

            IlluminantObserverDtoEnum.HorizonTenDegree => StdIlluminantObserver.HorizonTenDegree,
            IlluminantObserverDtoEnum.HorizonTwoDegree => StdIlluminantObserver.HorizonTwoDegree,
            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserver), illuminantObserver, null)
        };
    }
}

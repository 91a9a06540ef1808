using System;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.Constants;

namespace Selratia.Services.Hub.Converter
{
    /// <summary>
    /// Converts between the domain illuminant/observer constants and the enum exchanged with the
    /// colour hub. The two Map overloads must stay mirror images, so that converting a value one
    /// way and back returns the value it started with.
    /// </summary>
    public static class IlluminantObserverConverter
    {
        /// <summary>
        /// Each domain value maps to the hub enum member with the same name. Every check compares
        /// for equality against a distinct constant, so the order of the checks does not change the
        /// result, although more frequent settings near the top are matched sooner.
        /// </summary>
        public static IlluminantObserverDtoEnum Map(StdIlluminantObserver stdIlluminantObserver)
        {
            // The D-series daylight illuminants come first, each paired with a 2 degree and a 10
            // degree observer. The UV-cut D65 variants are separate settings and must not be
            // folded into plain D65.
            if (stdIlluminantObserver == StdIlluminantObserver.D50TwoDegree) return IlluminantObserverDtoEnum.D50TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D50TenDegree) return IlluminantObserverDtoEnum.D50TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D55TwoDegree) return IlluminantObserverDtoEnum.D55TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D55TenDegree) return IlluminantObserverDtoEnum.D55TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D65TwoDegree) return IlluminantObserverDtoEnum.D65TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D65UvCutTwoDegree) return IlluminantObserverDtoEnum.D65UvCutTwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D65UvCutTenDegree) return IlluminantObserverDtoEnum.D65UvCutTenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D65TenDegree) return IlluminantObserverDtoEnum.D65TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D75TwoDegree) return IlluminantObserverDtoEnum.D75TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.D75TenDegree) return IlluminantObserverDtoEnum.D75TenDegree;
            // A, C, the F-series fluorescents, Na and Ul30 follow, again one entry for each
            // observer angle.
            if (stdIlluminantObserver == StdIlluminantObserver.ATwoDegree) return IlluminantObserverDtoEnum.ATwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.ATenDegree) return IlluminantObserverDtoEnum.ATenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.CTwoDegree) return IlluminantObserverDtoEnum.CTwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.CTenDegree) return IlluminantObserverDtoEnum.CTenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.F2TwoDegree) return IlluminantObserverDtoEnum.F2TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.F2TenDegree) return IlluminantObserverDtoEnum.F2TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.F7TwoDegree) return IlluminantObserverDtoEnum.F7TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.F7TenDegree) return IlluminantObserverDtoEnum.F7TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.F11TwoDegree) return IlluminantObserverDtoEnum.F11TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.F11TenDegree) return IlluminantObserverDtoEnum.F11TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.NaTwoDegree) return IlluminantObserverDtoEnum.NaTwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.NaTenDegree) return IlluminantObserverDtoEnum.NaTenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.Ul30TwoDegree) return IlluminantObserverDtoEnum.Ul30TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.Ul30TenDegree) return IlluminantObserverDtoEnum.Ul30TenDegree;
            // In the LED and Horizon entries the 10 degree observer is listed before the 2 degree
            // one. Only the listing order differs; each pair still maps by name.
            if (stdIlluminantObserver == StdIlluminantObserver.LedB1TenDegree) return IlluminantObserverDtoEnum.LedB1TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB1TwoDegree) return IlluminantObserverDtoEnum.LedB1TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB2TenDegree) return IlluminantObserverDtoEnum.LedB2TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB2TwoDegree) return IlluminantObserverDtoEnum.LedB2TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB3TenDegree) return IlluminantObserverDtoEnum.LedB3TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB3TwoDegree) return IlluminantObserverDtoEnum.LedB3TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB4TenDegree) return IlluminantObserverDtoEnum.LedB4TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB4TwoDegree) return IlluminantObserverDtoEnum.LedB4TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB5TenDegree) return IlluminantObserverDtoEnum.LedB5TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB5TwoDegree) return IlluminantObserverDtoEnum.LedB5TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedBh1TenDegree) return IlluminantObserverDtoEnum.LedBh1TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedBh1TwoDegree) return IlluminantObserverDtoEnum.LedBh1TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedRgb1TenDegree) return IlluminantObserverDtoEnum.LedRgb1TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedRgb1TwoDegree) return IlluminantObserverDtoEnum.LedRgb1TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV1TenDegree) return IlluminantObserverDtoEnum.LedV1TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV1TwoDegree) return IlluminantObserverDtoEnum.LedV1TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV2TenDegree) return IlluminantObserverDtoEnum.LedV2TenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV2TwoDegree) return IlluminantObserverDtoEnum.LedV2TwoDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.HorizonTenDegree) return IlluminantObserverDtoEnum.HorizonTenDegree;
            if (stdIlluminantObserver == StdIlluminantObserver.HorizonTwoDegree) return IlluminantObserverDtoEnum.HorizonTwoDegree;

            // A domain value with no entry above ends here and throws, so a new constant must be
            // added to both overloads before it can be sent to the hub.
            throw new ArgumentOutOfRangeException(nameof(stdIlluminantObserver));
        }

        /// <summary>
        /// Reverse direction. The switch expression matches by value, and anything not listed,
        /// including an undefined integer cast to the enum, falls to the throwing discard arm.
        /// </summary>
        public static StdIlluminantObserver Map(IlluminantObserverDtoEnum illuminantObserverDtoEnum)
        {
            return illuminantObserverDtoEnum switch
            {
                IlluminantObserverDtoEnum.D50TwoDegree => StdIlluminantObserver.D50TwoDegree,
                IlluminantObserverDtoEnum.D50TenDegree => StdIlluminantObserver.D50TenDegree,
                IlluminantObserverDtoEnum.D55TwoDegree => StdIlluminantObserver.D55TwoDegree,
                IlluminantObserverDtoEnum.D55TenDegree => StdIlluminantObserver.D55TenDegree,
                IlluminantObserverDtoEnum.D65TwoDegree => StdIlluminantObserver.D65TwoDegree,
                IlluminantObserverDtoEnum.D65UvCutTwoDegree => StdIlluminantObserver.D65UvCutTwoDegree,
                IlluminantObserverDtoEnum.D65UvCutTenDegree => StdIlluminantObserver.D65UvCutTenDegree,
                IlluminantObserverDtoEnum.D65TenDegree => StdIlluminantObserver.D65TenDegree,
                IlluminantObserverDtoEnum.D75TwoDegree => StdIlluminantObserver.D75TwoDegree,
                IlluminantObserverDtoEnum.D75TenDegree => StdIlluminantObserver.D75TenDegree,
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
                _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverDtoEnum))
            };
        }
    }
}

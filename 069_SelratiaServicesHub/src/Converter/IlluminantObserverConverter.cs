/*
 * Translates between the domain illuminant/observer enum and its DTO counterpart in both
 * directions, one member at a time. The extension Map turns a StdIlluminantObserver into an
 * IlluminantObserverDtoEnum, and the plain static Map overload turns the DTO value back; the
 * compiler picks between them by argument type. Both directions list the same pairs, so a listed
 * value converted one way and then back comes out unchanged. Neither method holds state, and any
 * value not named in a mapping throws ArgumentOutOfRangeException rather than falling back to a
 * default.
 */
using System;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.Constants;

namespace Selratia.Services.Hub.Converter
{
    /// <summary>
    /// Static holder for both conversions; because it is static and non-generic it can host the
    /// extension method, so code that imports Selratia.Services.Hub.Converter can write
    /// value.Map(). A member added to either enum has to be added to both methods by hand, or
    /// converting it fails at run time.
    /// </summary>
    public static class IlluminantObserverConverter
    {
        /// <summary>
        /// Walks the if chain top to bottom and returns on the first equal member; since every test
        /// compares against a different member, at most one can match, and reordering the lines
        /// would not change any result. The DTO name is the domain name with Degree dropped, so
        /// D50TwoDegree becomes D50Two. Called as stdValue.Map(), with the receiver bound to
        /// stdIlluminantObserver.
        /// </summary>
        public static IlluminantObserverDtoEnum Map(this StdIlluminantObserver stdIlluminantObserver)
        {
            // Example: D50TwoDegree matches on this first test and returns D50Two without checking
            // the rest, while HorizonTwoDegree, the last pair, needs all 44 comparisons.
            if (stdIlluminantObserver == StdIlluminantObserver.D50TwoDegree) return IlluminantObserverDtoEnum.D50Two;
            if (stdIlluminantObserver == StdIlluminantObserver.D50TenDegree) return IlluminantObserverDtoEnum.D50Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.D55TwoDegree) return IlluminantObserverDtoEnum.D55Two;
            if (stdIlluminantObserver == StdIlluminantObserver.D55TenDegree) return IlluminantObserverDtoEnum.D55Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.D65TwoDegree) return IlluminantObserverDtoEnum.D65Two;
            // The two UV-cut D65 pairs sit between D65TwoDegree and D65TenDegree; their place in
            // the chain affects only how many comparisons run, not which value is returned.
            if (stdIlluminantObserver == StdIlluminantObserver.D65UvCutTwoDegree) return IlluminantObserverDtoEnum.D65UvCutTwo;
            if (stdIlluminantObserver == StdIlluminantObserver.D65UvCutTenDegree) return IlluminantObserverDtoEnum.D65UvCutTen;
            if (stdIlluminantObserver == StdIlluminantObserver.D65TenDegree) return IlluminantObserverDtoEnum.D65Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.D75TwoDegree) return IlluminantObserverDtoEnum.D75Two;
            if (stdIlluminantObserver == StdIlluminantObserver.D75TenDegree) return IlluminantObserverDtoEnum.D75Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.ATwoDegree) return IlluminantObserverDtoEnum.ATwo;
            if (stdIlluminantObserver == StdIlluminantObserver.ATenDegree) return IlluminantObserverDtoEnum.ATen;
            if (stdIlluminantObserver == StdIlluminantObserver.CTwoDegree) return IlluminantObserverDtoEnum.CTwo;
            if (stdIlluminantObserver == StdIlluminantObserver.CTenDegree) return IlluminantObserverDtoEnum.CTen;
            if (stdIlluminantObserver == StdIlluminantObserver.F2TwoDegree) return IlluminantObserverDtoEnum.F2Two;
            if (stdIlluminantObserver == StdIlluminantObserver.F2TenDegree) return IlluminantObserverDtoEnum.F2Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.F7TwoDegree) return IlluminantObserverDtoEnum.F7Two;
            if (stdIlluminantObserver == StdIlluminantObserver.F7TenDegree) return IlluminantObserverDtoEnum.F7Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.F11TwoDegree) return IlluminantObserverDtoEnum.F11Two;
            if (stdIlluminantObserver == StdIlluminantObserver.F11TenDegree) return IlluminantObserverDtoEnum.F11Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.NaTwoDegree) return IlluminantObserverDtoEnum.NaTwo;
            if (stdIlluminantObserver == StdIlluminantObserver.NaTenDegree) return IlluminantObserverDtoEnum.NaTen;
            if (stdIlluminantObserver == StdIlluminantObserver.Ul30TwoDegree) return IlluminantObserverDtoEnum.Ul30Two;
            if (stdIlluminantObserver == StdIlluminantObserver.Ul30TenDegree) return IlluminantObserverDtoEnum.Ul30Ten;
            // From here the LED and Horizon pairs list the ten-degree member before the two-degree
            // one, the reverse of the lines above; as everywhere in the chain, only the pairing
            // matters, not the order.
            if (stdIlluminantObserver == StdIlluminantObserver.LedB1TenDegree) return IlluminantObserverDtoEnum.LedB1Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB1TwoDegree) return IlluminantObserverDtoEnum.LedB1Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB2TenDegree) return IlluminantObserverDtoEnum.LedB2Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB2TwoDegree) return IlluminantObserverDtoEnum.LedB2Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB3TenDegree) return IlluminantObserverDtoEnum.LedB3Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB3TwoDegree) return IlluminantObserverDtoEnum.LedB3Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB4TenDegree) return IlluminantObserverDtoEnum.LedB4Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB4TwoDegree) return IlluminantObserverDtoEnum.LedB4Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB5TenDegree) return IlluminantObserverDtoEnum.LedB5Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedB5TwoDegree) return IlluminantObserverDtoEnum.LedB5Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedBh1TenDegree) return IlluminantObserverDtoEnum.LedBh1Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedBh1TwoDegree) return IlluminantObserverDtoEnum.LedBh1Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedRgb1TenDegree) return IlluminantObserverDtoEnum.LedRgb1Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedRgb1TwoDegree) return IlluminantObserverDtoEnum.LedRgb1Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV1TenDegree) return IlluminantObserverDtoEnum.LedV1Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV1TwoDegree) return IlluminantObserverDtoEnum.LedV1Two;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV2TenDegree) return IlluminantObserverDtoEnum.LedV2Ten;
            if (stdIlluminantObserver == StdIlluminantObserver.LedV2TwoDegree) return IlluminantObserverDtoEnum.LedV2Two;
            if (stdIlluminantObserver == StdIlluminantObserver.HorizonTenDegree) return IlluminantObserverDtoEnum.HorizonTen;
            if (stdIlluminantObserver == StdIlluminantObserver.HorizonTwoDegree) return IlluminantObserverDtoEnum.HorizonTwo;

            // Reached only when no test above matched, for example a StdIlluminantObserver cast
            // from an integer that names none of the listed members; the exception carries only
            // the parameter name, not the offending value.
            throw new ArgumentOutOfRangeException(nameof(stdIlluminantObserver));
        }

        /// <summary>
        /// Reverse of the extension above, written as a plain static method, so it is called as
        /// IlluminantObserverConverter.Map(dtoValue) rather than dtoValue.Map(). Each arm undoes
        /// one test of the forward chain: D65UvCutTen gives D65UvCutTenDegree, which the forward
        /// Map turns back into D65UvCutTen.
        /// </summary>
        public static StdIlluminantObserver Map(IlluminantObserverDtoEnum illuminantObserverDtoEnum)
        {
            // The switch expression evaluates to the matching arm's value; the discard arm catches
            // every DTO value without its own arm and throws ArgumentOutOfRangeException, just as
            // the forward method does for unlisted input. Keep these arms in step with the if
            // chain above so round trips stay lossless.
            return illuminantObserverDtoEnum switch
            {
                IlluminantObserverDtoEnum.D50Two => StdIlluminantObserver.D50TwoDegree,
                IlluminantObserverDtoEnum.D50Ten => StdIlluminantObserver.D50TenDegree,
                IlluminantObserverDtoEnum.D55Two => StdIlluminantObserver.D55TwoDegree,
                IlluminantObserverDtoEnum.D55Ten => StdIlluminantObserver.D55TenDegree,
                IlluminantObserverDtoEnum.D65Two => StdIlluminantObserver.D65TwoDegree,
                IlluminantObserverDtoEnum.D65UvCutTwo => StdIlluminantObserver.D65UvCutTwoDegree,
                IlluminantObserverDtoEnum.D65UvCutTen => StdIlluminantObserver.D65UvCutTenDegree,
                IlluminantObserverDtoEnum.D65Ten => StdIlluminantObserver.D65TenDegree,
                IlluminantObserverDtoEnum.D75Two => StdIlluminantObserver.D75TwoDegree,
                IlluminantObserverDtoEnum.D75Ten => StdIlluminantObserver.D75TenDegree,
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
                _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverDtoEnum))
            };
        }
    }
}

/*
 * Translates illuminant and observer choices between five forms: IlluminantObserverEnum, the
 * domain StdIlluminantObserver object, IlluminantObserverType, IlluminantObserverDtoEnum and the
 * Compute abstractions' IlluminantObserverEnum. Each conversion is one static method built on a
 * single switch. The class holds no fields, so calls are independent and can come in any order.
 * The flat enum-to-enum switches pair values by matching member name, with one exception:
 * D65UvCutTwo becomes IlluminantObserverType.D65Uv420. The reverse and DTO switches accept fewer
 * values than the forward ones, and anything without an arm throws instead of falling back to a
 * default value.
 */
using System.ComponentModel;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

/// <summary>
/// Static holder for extension and plain conversion methods. Every lookup is a fixed switch, so
/// supporting a new illuminant means adding an arm to each method that should accept it. A value
/// left out of a switch throws at run time rather than failing to compile.
/// </summary>
public static class IlluminantObserverMapper
{
    /// <summary>
    /// Extension entry point whose name states the direction, from the enum to the domain object.
    /// It gives the same result as calling MapIlluminantObserverEnum on the enum value directly.
    /// </summary>
    public static StdIlluminantObserver ToDomainIlluminantObserverEnum(this IlluminantObserverEnum illuminantObserverEnum)
    {
        // Overload resolution picks the IlluminantObserverEnum overload here because the
        // argument's static type is that enum, not StdIlluminantObserver.
        return MapIlluminantObserverEnum(illuminantObserverEnum);
    }

    /// <summary>
    /// Looks up the StdIlluminantObserver static member whose name matches the same illuminant and
    /// observer, ending in TwoDegree or TenDegree. All 44 named pairs are listed: D, A, C, F, Na,
    /// Ul30, LED, Horizon and the D65 UV-cut variants. Because it is also an extension method, it
    /// can be called as value.MapIlluminantObserverEnum(), the same way as its
    /// StdIlluminantObserver overload further down.
    /// </summary>
    public static StdIlluminantObserver MapIlluminantObserverEnum(this IlluminantObserverEnum illuminantObserverEnum)
    {
        // Arm order does not matter because every arm is a distinct constant. Example: F11Ten
        // returns StdIlluminantObserver.F11TenDegree. An unnamed numeric value cast to the enum,
        // such as (IlluminantObserverEnum)999, reaches the discard arm and throws
        // ArgumentOutOfRangeException, with the value as ActualValue and the message "Unknown
        // value".
        return illuminantObserverEnum switch
        {
            IlluminantObserverEnum.D65Ten => StdIlluminantObserver.D65TenDegree,
            IlluminantObserverEnum.D50Ten => StdIlluminantObserver.D50TenDegree,
            IlluminantObserverEnum.D55Ten => StdIlluminantObserver.D55TenDegree,
            IlluminantObserverEnum.D75Ten => StdIlluminantObserver.D75TenDegree,

            IlluminantObserverEnum.D65Two => StdIlluminantObserver.D65TwoDegree,
            IlluminantObserverEnum.D50Two => StdIlluminantObserver.D50TwoDegree,
            IlluminantObserverEnum.D55Two => StdIlluminantObserver.D55TwoDegree,
            IlluminantObserverEnum.D75Two => StdIlluminantObserver.D75TwoDegree,

            IlluminantObserverEnum.D65UvCutTwo => StdIlluminantObserver.D65UvCutTwoDegree,
            IlluminantObserverEnum.D65UvCutTen => StdIlluminantObserver.D65UvCutTenDegree,

            IlluminantObserverEnum.ATwo => StdIlluminantObserver.ATwoDegree,
            IlluminantObserverEnum.ATen => StdIlluminantObserver.ATenDegree,

            IlluminantObserverEnum.CTwo => StdIlluminantObserver.CTwoDegree,
            IlluminantObserverEnum.CTen => StdIlluminantObserver.CTenDegree,

            IlluminantObserverEnum.F2Two => StdIlluminantObserver.F2TwoDegree,
            IlluminantObserverEnum.F2Ten => StdIlluminantObserver.F2TenDegree,

            IlluminantObserverEnum.F7Two => StdIlluminantObserver.F7TwoDegree,
            IlluminantObserverEnum.F7Ten => StdIlluminantObserver.F7TenDegree,

            IlluminantObserverEnum.F11Two => StdIlluminantObserver.F11TwoDegree,
            IlluminantObserverEnum.F11Ten => StdIlluminantObserver.F11TenDegree,

            IlluminantObserverEnum.NaTwo => StdIlluminantObserver.NaTwoDegree,
            IlluminantObserverEnum.NaTen => StdIlluminantObserver.NaTenDegree,

            IlluminantObserverEnum.Ul30Two => StdIlluminantObserver.Ul30TwoDegree,
            IlluminantObserverEnum.Ul30Ten => StdIlluminantObserver.Ul30TenDegree,

            //Led
            IlluminantObserverEnum.LedB1Ten         => StdIlluminantObserver.LedB1TenDegree,
            IlluminantObserverEnum.LedB1Two         => StdIlluminantObserver.LedB1TwoDegree,
            IlluminantObserverEnum.LedB2Ten         => StdIlluminantObserver.LedB2TenDegree,
            IlluminantObserverEnum.LedB2Two         => StdIlluminantObserver.LedB2TwoDegree,
            IlluminantObserverEnum.LedB3Ten         => StdIlluminantObserver.LedB3TenDegree,
            IlluminantObserverEnum.LedB3Two         => StdIlluminantObserver.LedB3TwoDegree,
            IlluminantObserverEnum.LedB4Ten         => StdIlluminantObserver.LedB4TenDegree,
            IlluminantObserverEnum.LedB4Two         => StdIlluminantObserver.LedB4TwoDegree,
            IlluminantObserverEnum.LedB5Ten         => StdIlluminantObserver.LedB5TenDegree,
            IlluminantObserverEnum.LedB5Two         => StdIlluminantObserver.LedB5TwoDegree,
            IlluminantObserverEnum.LedBh1Ten        => StdIlluminantObserver.LedBh1TenDegree,
            IlluminantObserverEnum.LedBh1Two        => StdIlluminantObserver.LedBh1TwoDegree,
            IlluminantObserverEnum.LedRgb1Ten       => StdIlluminantObserver.LedRgb1TenDegree,
            IlluminantObserverEnum.LedRgb1Two       => StdIlluminantObserver.LedRgb1TwoDegree,
            IlluminantObserverEnum.LedV1Ten         => StdIlluminantObserver.LedV1TenDegree,
            IlluminantObserverEnum.LedV1Two         => StdIlluminantObserver.LedV1TwoDegree,
            IlluminantObserverEnum.LedV2Ten         => StdIlluminantObserver.LedV2TenDegree,
            IlluminantObserverEnum.LedV2Two         => StdIlluminantObserver.LedV2TwoDegree,
            
            //Color temperatures
            IlluminantObserverEnum.HorizonTen       => StdIlluminantObserver.HorizonTenDegree,
            IlluminantObserverEnum.HorizonTwo       => StdIlluminantObserver.HorizonTwoDegree,

            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverEnum), illuminantObserverEnum, "Unknown value")
        };
    }

    /// <summary>
    /// Extension entry point for the opposite direction, from the domain object to the flat enum.
    /// It forwards to the StdIlluminantObserver overload of MapIlluminantObserverEnum.
    /// </summary>
    public static IlluminantObserverEnum ToProductionAssessmentIlluminantObserverEnum(this StdIlluminantObserver stdIlluminantObserver)
    {
        // The argument's static type is StdIlluminantObserver, so this resolves to the
        // observer-then-illuminant decoding overload, not the enum-to-object switch above.
        return MapIlluminantObserverEnum(stdIlluminantObserver);
    }

    /// <summary>
    /// Rebuilds the flat enum value from a StdIlluminantObserver by reading two of its parts.
    /// Observer.Enum chooses the Ten or Two branch, and Illuminant.Enum then chooses the member
    /// within that branch. Each branch returns 22 illuminants, the same 22 the forward switch names
    /// for that observer. Any illuminant outside them throws, as does an observer other than Ten or
    /// Two. Example: Observer.Enum Two with Illuminant.Enum D65UvCut returns D65UvCutTwo.
    /// </summary>
    public static IlluminantObserverEnum MapIlluminantObserverEnum(this StdIlluminantObserver stdIlluminantObserver)
    {
        // The null check has to come first, because every later line dereferences Observer and
        // Illuminant. Null input is reported as ArgumentOutOfRangeException, not
        // ArgumentNullException, so catch blocks must expect that type.
        if (stdIlluminantObserver == null)
        {
            throw new ArgumentOutOfRangeException(nameof(stdIlluminantObserver), "illuminant is null");
        }

        // Observer is tested first because the result name joins illuminant and observer. The same
        // illuminant lands on a different member depending on which branch ran.
        if (stdIlluminantObserver.Observer.Enum == StdObserverEnum.Ten)
        {
            // Ten-degree branch. Each case returns the illuminant's name with the Ten suffix. For
            // example, Illuminant.Enum LedBh1 returns LedBh1Ten.
            switch (stdIlluminantObserver.Illuminant.Enum)
            {
                case StdIlluminantEnum.D65: return IlluminantObserverEnum.D65Ten;
                case StdIlluminantEnum.D50: return IlluminantObserverEnum.D50Ten;
                // Custom produces no enum value in this branch. It throws NotImplementedException,
                // so callers must not pass a custom illuminant here.
                case StdIlluminantEnum.Custom: throw new NotImplementedException();
                case StdIlluminantEnum.F2: return IlluminantObserverEnum.F2Ten;
                case StdIlluminantEnum.F7: return IlluminantObserverEnum.F7Ten;
                case StdIlluminantEnum.F11: return IlluminantObserverEnum.F11Ten;
                case StdIlluminantEnum.Na: return IlluminantObserverEnum.NaTen;
                case StdIlluminantEnum.Ul30: return IlluminantObserverEnum.Ul30Ten;
                case StdIlluminantEnum.D55: return IlluminantObserverEnum.D55Ten;
                case StdIlluminantEnum.D75: return IlluminantObserverEnum.D75Ten;
                case StdIlluminantEnum.A: return IlluminantObserverEnum.ATen;
                case StdIlluminantEnum.C: return IlluminantObserverEnum.CTen;
                case StdIlluminantEnum.LedB1: return IlluminantObserverEnum.LedB1Ten;
                case StdIlluminantEnum.LedB2: return IlluminantObserverEnum.LedB2Ten;
                case StdIlluminantEnum.LedB3: return IlluminantObserverEnum.LedB3Ten;
                case StdIlluminantEnum.LedB4: return IlluminantObserverEnum.LedB4Ten;
                case StdIlluminantEnum.LedB5: return IlluminantObserverEnum.LedB5Ten;
                case StdIlluminantEnum.LedBh1: return IlluminantObserverEnum.LedBh1Ten;
                case StdIlluminantEnum.LedRgb1: return IlluminantObserverEnum.LedRgb1Ten;
                case StdIlluminantEnum.LedV1: return IlluminantObserverEnum.LedV1Ten;
                case StdIlluminantEnum.LedV2: return IlluminantObserverEnum.LedV2Ten;
                case StdIlluminantEnum.Horizon: return IlluminantObserverEnum.HorizonTen;
                // D65UvCut maps to D65UvCutTen here and to D65UvCutTwo in the Two branch. These
                // are the same two values the forward switch turns into the UV-cut domain members.
                case StdIlluminantEnum.D65UvCut: return IlluminantObserverEnum.D65UvCutTen;
                // The D2000K and D3000K illuminants yield no value in this branch and throw
                // NotImplementedException, as Custom does.
                case StdIlluminantEnum.D2000K: throw new NotImplementedException();
                case StdIlluminantEnum.D3000K: throw new NotImplementedException();
                // nameof keeps only the last identifier, so the parameter name reported is "Enum".
                // The offending value is passed as its ToString() text, so the exception shows the
                // member name, for example "D65", rather than a number.
                default: throw new ArgumentOutOfRangeException(nameof(StdIlluminantObserver.Illuminant.Enum), stdIlluminantObserver.Illuminant.Enum.ToString(), "illuminant enum out of range");
            }
        }
        else if (stdIlluminantObserver.Observer.Enum == StdObserverEnum.Two)
        {
            // Two-degree branch. It has the same 22 returning cases and the same three throwing
            // cases as the Ten branch, with the Two suffix. For example, Illuminant.Enum A returns
            // ATwo.
            switch (stdIlluminantObserver.Illuminant.Enum)
            {
                case StdIlluminantEnum.D65: return IlluminantObserverEnum.D65Two;
                case StdIlluminantEnum.D50: return IlluminantObserverEnum.D50Two;
                // Custom throws NotImplementedException in this branch too, so the outcome for
                // Custom does not depend on the observer.
                case StdIlluminantEnum.Custom: throw new NotImplementedException();
                case StdIlluminantEnum.F2: return IlluminantObserverEnum.F2Two;
                case StdIlluminantEnum.F7: return IlluminantObserverEnum.F7Two;
                case StdIlluminantEnum.F11: return IlluminantObserverEnum.F11Two;
                case StdIlluminantEnum.Na: return IlluminantObserverEnum.NaTwo;
                case StdIlluminantEnum.Ul30: return IlluminantObserverEnum.Ul30Two;
                case StdIlluminantEnum.D55: return IlluminantObserverEnum.D55Two;
                case StdIlluminantEnum.D75: return IlluminantObserverEnum.D75Two;
                case StdIlluminantEnum.A: return IlluminantObserverEnum.ATwo;
                case StdIlluminantEnum.C: return IlluminantObserverEnum.CTwo;
                case StdIlluminantEnum.LedB1: return IlluminantObserverEnum.LedB1Two;
                case StdIlluminantEnum.LedB2: return IlluminantObserverEnum.LedB2Two;
                case StdIlluminantEnum.LedB3: return IlluminantObserverEnum.LedB3Two;
                case StdIlluminantEnum.LedB4: return IlluminantObserverEnum.LedB4Two;
                case StdIlluminantEnum.LedB5: return IlluminantObserverEnum.LedB5Two;
                case StdIlluminantEnum.LedBh1: return IlluminantObserverEnum.LedBh1Two;
                case StdIlluminantEnum.LedRgb1: return IlluminantObserverEnum.LedRgb1Two;
                case StdIlluminantEnum.LedV1: return IlluminantObserverEnum.LedV1Two;
                case StdIlluminantEnum.LedV2: return IlluminantObserverEnum.LedV2Two;
                case StdIlluminantEnum.Horizon: return IlluminantObserverEnum.HorizonTwo;
                case StdIlluminantEnum.D65UvCut: return IlluminantObserverEnum.D65UvCutTwo;
                case StdIlluminantEnum.D2000K: throw new NotImplementedException();
                case StdIlluminantEnum.D3000K: throw new NotImplementedException();
                // Same fallback as the Ten branch: any illuminant without a case throws
                // ArgumentOutOfRangeException with parameter name "Enum".
                default: throw new ArgumentOutOfRangeException(nameof(StdIlluminantObserver.Illuminant.Enum), stdIlluminantObserver.Illuminant.Enum.ToString(), "illuminant enum out of range");
            }
        }
        else
        {
            // Reached for any observer other than Ten or Two. The object's DisplayName is passed
            // as the exception message, so the text names the combination that was rejected.
            throw new ArgumentOutOfRangeException(nameof(stdIlluminantObserver), stdIlluminantObserver.DisplayName);
        }
    }

    /// <summary>
    /// Converts the DTO enum to IlluminantObserverType, pairing members by identical name. There
    /// are 43 arms covering D, A, C, F, Na, Ul30, LED and Horizon values. The only UV-cut arm is
    /// D65UvCutTen; there is no two-degree UV-cut arm. Any other value throws
    /// ArgumentOutOfRangeException with a null message. This accepts more values than
    /// MapIlluminantObserver, which takes the same input type.
    /// </summary>
    public static Abstractions.Enum.IlluminantObserverType MapFromHub(IlluminantObserverDtoEnum illuminantObserverEnum)
    {
        // Example: LedV2Two returns IlluminantObserverType.LedV2Two. The same input passed to
        // MapIlluminantObserver would throw, because that switch has no LED arms.
        return illuminantObserverEnum switch
        {
            IlluminantObserverDtoEnum.D65Ten      => IlluminantObserverType.D65Ten,
            IlluminantObserverDtoEnum.D50Ten      => IlluminantObserverType.D50Ten,
            IlluminantObserverDtoEnum.D55Ten      => IlluminantObserverType.D55Ten,
            IlluminantObserverDtoEnum.D75Ten      => IlluminantObserverType.D75Ten,
            IlluminantObserverDtoEnum.D65Two      => IlluminantObserverType.D65Two,
            IlluminantObserverDtoEnum.D50Two      => IlluminantObserverType.D50Two,
            IlluminantObserverDtoEnum.D55Two      => IlluminantObserverType.D55Two,
            IlluminantObserverDtoEnum.D75Two      => IlluminantObserverType.D75Two,
            IlluminantObserverDtoEnum.D65UvCutTen => IlluminantObserverType.D65UvCutTen,
            IlluminantObserverDtoEnum.ATwo        => IlluminantObserverType.ATwo,
            IlluminantObserverDtoEnum.ATen        => IlluminantObserverType.ATen,
            IlluminantObserverDtoEnum.CTwo        => IlluminantObserverType.CTwo,
            IlluminantObserverDtoEnum.CTen        => IlluminantObserverType.CTen,
            IlluminantObserverDtoEnum.F2Two       => IlluminantObserverType.F2Two,
            IlluminantObserverDtoEnum.F2Ten       => IlluminantObserverType.F2Ten,
            IlluminantObserverDtoEnum.F7Two       => IlluminantObserverType.F7Two,
            IlluminantObserverDtoEnum.F7Ten       => IlluminantObserverType.F7Ten,
            IlluminantObserverDtoEnum.F11Two      => IlluminantObserverType.F11Two,
            IlluminantObserverDtoEnum.F11Ten      => IlluminantObserverType.F11Ten,
            IlluminantObserverDtoEnum.NaTwo       => IlluminantObserverType.NaTwo,
            IlluminantObserverDtoEnum.NaTen       => IlluminantObserverType.NaTen,
            IlluminantObserverDtoEnum.Ul30Two     => IlluminantObserverType.Ul30Two,
            IlluminantObserverDtoEnum.Ul30Ten     => IlluminantObserverType.Ul30Ten,
            IlluminantObserverDtoEnum.LedB1Ten    => IlluminantObserverType.LedB1Ten,
            IlluminantObserverDtoEnum.LedB1Two    => IlluminantObserverType.LedB1Two,
            IlluminantObserverDtoEnum.LedB2Ten    => IlluminantObserverType.LedB2Ten,
            IlluminantObserverDtoEnum.LedB2Two    => IlluminantObserverType.LedB2Two,
            IlluminantObserverDtoEnum.LedB3Ten    => IlluminantObserverType.LedB3Ten,
            IlluminantObserverDtoEnum.LedB3Two    => IlluminantObserverType.LedB3Two,
            IlluminantObserverDtoEnum.LedB4Ten    => IlluminantObserverType.LedB4Ten,
            IlluminantObserverDtoEnum.LedB4Two    => IlluminantObserverType.LedB4Two,
            IlluminantObserverDtoEnum.LedB5Ten    => IlluminantObserverType.LedB5Ten,
            IlluminantObserverDtoEnum.LedB5Two    => IlluminantObserverType.LedB5Two,
            IlluminantObserverDtoEnum.LedBh1Ten   => IlluminantObserverType.LedBh1Ten,
            IlluminantObserverDtoEnum.LedBh1Two   => IlluminantObserverType.LedBh1Two,
            IlluminantObserverDtoEnum.LedRgb1Ten  => IlluminantObserverType.LedRgb1Ten,
            IlluminantObserverDtoEnum.LedRgb1Two  => IlluminantObserverType.LedRgb1Two,
            IlluminantObserverDtoEnum.LedV1Ten    => IlluminantObserverType.LedV1Ten,
            IlluminantObserverDtoEnum.LedV1Two    => IlluminantObserverType.LedV1Two,
            IlluminantObserverDtoEnum.LedV2Ten    => IlluminantObserverType.LedV2Ten,
            IlluminantObserverDtoEnum.LedV2Two    => IlluminantObserverType.LedV2Two,
            IlluminantObserverDtoEnum.HorizonTen  => IlluminantObserverType.HorizonTen,
            IlluminantObserverDtoEnum.HorizonTwo  => IlluminantObserverType.HorizonTwo,

            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverEnum), illuminantObserverEnum, null)
        };
    }

    /// <summary>
    /// Converts IlluminantObserverEnum to IlluminantObserverType across all 44 members. Failures
    /// throw InvalidEnumArgumentException from System.ComponentModel, which is why that namespace
    /// is imported. The exception carries the raw integer through the (int) cast, together with the
    /// enum type. Every arm keeps its name except one: D65UvCutTwo becomes D65Uv420.
    /// </summary>
    public static IlluminantObserverType MapIlluminantObserverEnumToType(IlluminantObserverEnum illuminantObserverEnum)
    {
        // Trace: D65UvCutTen returns D65UvCutTen, but D65UvCutTwo returns D65Uv420. Passing that
        // D65Uv420 to MapIlluminantObserverTypeToEnum throws, because that method has no D65Uv420
        // arm. So a round trip through the two methods only works for the other 43 values.
        return illuminantObserverEnum switch
        {
            IlluminantObserverEnum.D65Ten => IlluminantObserverType.D65Ten,
            IlluminantObserverEnum.D50Ten => IlluminantObserverType.D50Ten,
            IlluminantObserverEnum.D55Ten => IlluminantObserverType.D55Ten,
            IlluminantObserverEnum.D75Ten => IlluminantObserverType.D75Ten,
            IlluminantObserverEnum.D65Two => IlluminantObserverType.D65Two,
            IlluminantObserverEnum.D50Two => IlluminantObserverType.D50Two,
            IlluminantObserverEnum.D55Two => IlluminantObserverType.D55Two,
            IlluminantObserverEnum.D75Two => IlluminantObserverType.D75Two,
            IlluminantObserverEnum.D65UvCutTwo => IlluminantObserverType.D65Uv420,
            IlluminantObserverEnum.D65UvCutTen => IlluminantObserverType.D65UvCutTen,
            IlluminantObserverEnum.ATwo => IlluminantObserverType.ATwo,
            IlluminantObserverEnum.ATen => IlluminantObserverType.ATen,
            IlluminantObserverEnum.CTwo => IlluminantObserverType.CTwo,
            IlluminantObserverEnum.CTen => IlluminantObserverType.CTen,
            IlluminantObserverEnum.F2Two => IlluminantObserverType.F2Two,
            IlluminantObserverEnum.F2Ten => IlluminantObserverType.F2Ten,
            IlluminantObserverEnum.F7Two => IlluminantObserverType.F7Two,
            IlluminantObserverEnum.F7Ten => IlluminantObserverType.F7Ten,
            IlluminantObserverEnum.F11Two => IlluminantObserverType.F11Two,
            IlluminantObserverEnum.F11Ten => IlluminantObserverType.F11Ten,
            IlluminantObserverEnum.NaTwo => IlluminantObserverType.NaTwo,
            IlluminantObserverEnum.NaTen => IlluminantObserverType.NaTen,
            IlluminantObserverEnum.Ul30Two => IlluminantObserverType.Ul30Two,
            IlluminantObserverEnum.Ul30Ten => IlluminantObserverType.Ul30Ten,
            IlluminantObserverEnum.LedB1Ten => IlluminantObserverType.LedB1Ten,
            IlluminantObserverEnum.LedB1Two => IlluminantObserverType.LedB1Two,
            IlluminantObserverEnum.LedB2Ten => IlluminantObserverType.LedB2Ten,
            IlluminantObserverEnum.LedB2Two => IlluminantObserverType.LedB2Two,
            IlluminantObserverEnum.LedB3Ten => IlluminantObserverType.LedB3Ten,
            IlluminantObserverEnum.LedB3Two => IlluminantObserverType.LedB3Two,
            IlluminantObserverEnum.LedB4Ten => IlluminantObserverType.LedB4Ten,
            IlluminantObserverEnum.LedB4Two => IlluminantObserverType.LedB4Two,
            IlluminantObserverEnum.LedB5Ten => IlluminantObserverType.LedB5Ten,
            IlluminantObserverEnum.LedB5Two => IlluminantObserverType.LedB5Two,
            IlluminantObserverEnum.LedBh1Ten => IlluminantObserverType.LedBh1Ten,
            IlluminantObserverEnum.LedBh1Two => IlluminantObserverType.LedBh1Two,
            IlluminantObserverEnum.LedRgb1Ten => IlluminantObserverType.LedRgb1Ten,
            IlluminantObserverEnum.LedRgb1Two => IlluminantObserverType.LedRgb1Two,
            IlluminantObserverEnum.LedV1Ten => IlluminantObserverType.LedV1Ten,
            IlluminantObserverEnum.LedV1Two => IlluminantObserverType.LedV1Two,
            IlluminantObserverEnum.LedV2Ten => IlluminantObserverType.LedV2Ten,
            IlluminantObserverEnum.LedV2Two => IlluminantObserverType.LedV2Two,
            IlluminantObserverEnum.HorizonTen => IlluminantObserverType.HorizonTen,
            IlluminantObserverEnum.HorizonTwo => IlluminantObserverType.HorizonTwo,
            _ => throw new InvalidEnumArgumentException(nameof(illuminantObserverEnum), (int)illuminantObserverEnum, typeof(IlluminantObserverEnum))
        };
    }

    /// <summary>
    /// Converts IlluminantObserverType back to IlluminantObserverEnum by identical name, using 43
    /// arms. It has no arm for D65Uv420 or for a two-degree UV-cut value, so those inputs throw
    /// InvalidEnumArgumentException with the integer value and IlluminantObserverType as the enum
    /// class.
    /// </summary>
    public static IlluminantObserverEnum MapIlluminantObserverTypeToEnum(IlluminantObserverType illuminantObserverType)
    {
        // Example: IlluminantObserverType.HorizonTen returns IlluminantObserverEnum.HorizonTen.
        // Any member not listed, including one cast from an unnamed integer, goes to the discard
        // arm.
        return illuminantObserverType switch
        {
            IlluminantObserverType.D65Ten => IlluminantObserverEnum.D65Ten,
            IlluminantObserverType.D50Ten => IlluminantObserverEnum.D50Ten,
            IlluminantObserverType.D55Ten => IlluminantObserverEnum.D55Ten,
            IlluminantObserverType.D75Ten => IlluminantObserverEnum.D75Ten,
            IlluminantObserverType.D65Two => IlluminantObserverEnum.D65Two,
            IlluminantObserverType.D50Two => IlluminantObserverEnum.D50Two,
            IlluminantObserverType.D55Two => IlluminantObserverEnum.D55Two,
            IlluminantObserverType.D75Two => IlluminantObserverEnum.D75Two,
            IlluminantObserverType.D65UvCutTen => IlluminantObserverEnum.D65UvCutTen,
            IlluminantObserverType.ATwo => IlluminantObserverEnum.ATwo,
            IlluminantObserverType.ATen => IlluminantObserverEnum.ATen,
            IlluminantObserverType.CTwo => IlluminantObserverEnum.CTwo,
            IlluminantObserverType.CTen => IlluminantObserverEnum.CTen,
            IlluminantObserverType.F2Two => IlluminantObserverEnum.F2Two,
            IlluminantObserverType.F2Ten => IlluminantObserverEnum.F2Ten,
            IlluminantObserverType.F7Two => IlluminantObserverEnum.F7Two,
            IlluminantObserverType.F7Ten => IlluminantObserverEnum.F7Ten,
            IlluminantObserverType.F11Two => IlluminantObserverEnum.F11Two,
            IlluminantObserverType.F11Ten => IlluminantObserverEnum.F11Ten,
            IlluminantObserverType.NaTwo => IlluminantObserverEnum.NaTwo,
            IlluminantObserverType.NaTen => IlluminantObserverEnum.NaTen,
            IlluminantObserverType.Ul30Two => IlluminantObserverEnum.Ul30Two,
            IlluminantObserverType.Ul30Ten => IlluminantObserverEnum.Ul30Ten,
            IlluminantObserverType.LedB1Ten => IlluminantObserverEnum.LedB1Ten,
            IlluminantObserverType.LedB1Two => IlluminantObserverEnum.LedB1Two,
            IlluminantObserverType.LedB2Ten => IlluminantObserverEnum.LedB2Ten,
            IlluminantObserverType.LedB2Two => IlluminantObserverEnum.LedB2Two,
            IlluminantObserverType.LedB3Ten => IlluminantObserverEnum.LedB3Ten,
            IlluminantObserverType.LedB3Two => IlluminantObserverEnum.LedB3Two,
            IlluminantObserverType.LedB4Ten => IlluminantObserverEnum.LedB4Ten,
            IlluminantObserverType.LedB4Two => IlluminantObserverEnum.LedB4Two,
            IlluminantObserverType.LedB5Ten => IlluminantObserverEnum.LedB5Ten,
            IlluminantObserverType.LedB5Two => IlluminantObserverEnum.LedB5Two,
            IlluminantObserverType.LedBh1Ten => IlluminantObserverEnum.LedBh1Ten,
            IlluminantObserverType.LedBh1Two => IlluminantObserverEnum.LedBh1Two,
            IlluminantObserverType.LedRgb1Ten => IlluminantObserverEnum.LedRgb1Ten,
            IlluminantObserverType.LedRgb1Two => IlluminantObserverEnum.LedRgb1Two,
            IlluminantObserverType.LedV1Ten => IlluminantObserverEnum.LedV1Ten,
            IlluminantObserverType.LedV1Two => IlluminantObserverEnum.LedV1Two,
            IlluminantObserverType.LedV2Ten => IlluminantObserverEnum.LedV2Ten,
            IlluminantObserverType.LedV2Two => IlluminantObserverEnum.LedV2Two,
            IlluminantObserverType.HorizonTen => IlluminantObserverEnum.HorizonTen,
            IlluminantObserverType.HorizonTwo => IlluminantObserverEnum.HorizonTwo,
            _ => throw new InvalidEnumArgumentException(nameof(illuminantObserverType), (int)illuminantObserverType, typeof(IlluminantObserverType))
        };
    }

    /// <summary>
    /// A second DTO-to-IlluminantObserverType conversion, narrower than MapFromHub. Its 23 arms
    /// cover only D50, D55, D65, D75, A, C, F2, F7, F11, Na and Ul30 in both observers, plus
    /// D65UvCutTen. LED and Horizon inputs throw ArgumentOutOfRangeException here, even though
    /// MapFromHub accepts them.
    /// </summary>
    public static Abstractions.Enum.IlluminantObserverType MapIlluminantObserver(IlluminantObserverDtoEnum computeEnum)
    {
        // The arms list both observers for each illuminant, and every result keeps the input's
        // name. For example, D65UvCutTen returns IlluminantObserverType.D65UvCutTen, and F7Two
        // returns F7Two.
        return computeEnum switch
        {
            IlluminantObserverDtoEnum.D50Two => IlluminantObserverType.D50Two,
            IlluminantObserverDtoEnum.D50Ten => IlluminantObserverType.D50Ten,
            IlluminantObserverDtoEnum.D55Two => IlluminantObserverType.D55Two,
            IlluminantObserverDtoEnum.D55Ten => IlluminantObserverType.D55Ten,
            IlluminantObserverDtoEnum.D65Two => IlluminantObserverType.D65Two,
            IlluminantObserverDtoEnum.D65UvCutTen => IlluminantObserverType.D65UvCutTen,
            IlluminantObserverDtoEnum.D65Ten => IlluminantObserverType.D65Ten,
            IlluminantObserverDtoEnum.D75Two => IlluminantObserverType.D75Two,
            IlluminantObserverDtoEnum.D75Ten => IlluminantObserverType.D75Ten,
            IlluminantObserverDtoEnum.ATwo => IlluminantObserverType.ATwo,
            IlluminantObserverDtoEnum.ATen => IlluminantObserverType.ATen,
            IlluminantObserverDtoEnum.CTwo => IlluminantObserverType.CTwo,
            IlluminantObserverDtoEnum.CTen => IlluminantObserverType.CTen,
            IlluminantObserverDtoEnum.F2Two => IlluminantObserverType.F2Two,
            IlluminantObserverDtoEnum.F2Ten => IlluminantObserverType.F2Ten,
            IlluminantObserverDtoEnum.F7Two => IlluminantObserverType.F7Two,
            IlluminantObserverDtoEnum.F7Ten => IlluminantObserverType.F7Ten,
            IlluminantObserverDtoEnum.F11Two => IlluminantObserverType.F11Two,
            IlluminantObserverDtoEnum.F11Ten => IlluminantObserverType.F11Ten,
            IlluminantObserverDtoEnum.NaTwo => IlluminantObserverType.NaTwo,
            IlluminantObserverDtoEnum.NaTen => IlluminantObserverType.NaTen,
            IlluminantObserverDtoEnum.Ul30Two => IlluminantObserverType.Ul30Two,
            IlluminantObserverDtoEnum.Ul30Ten => IlluminantObserverType.Ul30Ten,
            _ => throw new ArgumentOutOfRangeException(nameof(computeEnum), computeEnum, null)
        };
    }
    
    /// <summary>
    /// Converts to the Compute abstractions' enum of the same simple name. The target is written
    /// fully qualified because the unqualified IlluminantObserverEnum in this file already refers
    /// to the imported input type. All 44 members map by identical name, including D65UvCutTwo,
    /// which keeps its name here, unlike in MapIlluminantObserverEnumToType.
    /// </summary>
    public static Compute.Abstractions.Enums.IlluminantObserverEnum MapToCompute(IlluminantObserverEnum illuminantObserverEnum)
    {
        // Example: LedRgb1Two returns
        // Compute.Abstractions.Enums.IlluminantObserverEnum.LedRgb1Two. A value outside the 44
        // arms throws ArgumentOutOfRangeException, with the value as ActualValue and a null
        // message.
        return illuminantObserverEnum switch
        {
            IlluminantObserverEnum.D65Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.D65Ten,
            IlluminantObserverEnum.D50Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.D50Ten,
            IlluminantObserverEnum.D55Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.D55Ten,
            IlluminantObserverEnum.D75Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.D75Ten,
            IlluminantObserverEnum.D65Two => Compute.Abstractions.Enums.IlluminantObserverEnum.D65Two,
            IlluminantObserverEnum.D50Two => Compute.Abstractions.Enums.IlluminantObserverEnum.D50Two,
            IlluminantObserverEnum.D55Two => Compute.Abstractions.Enums.IlluminantObserverEnum.D55Two,
            IlluminantObserverEnum.D75Two => Compute.Abstractions.Enums.IlluminantObserverEnum.D75Two,
            IlluminantObserverEnum.D65UvCutTwo => Compute.Abstractions.Enums.IlluminantObserverEnum.D65UvCutTwo,
            IlluminantObserverEnum.D65UvCutTen => Compute.Abstractions.Enums.IlluminantObserverEnum.D65UvCutTen,
            IlluminantObserverEnum.ATwo => Compute.Abstractions.Enums.IlluminantObserverEnum.ATwo,
            IlluminantObserverEnum.ATen => Compute.Abstractions.Enums.IlluminantObserverEnum.ATen,
            IlluminantObserverEnum.CTwo => Compute.Abstractions.Enums.IlluminantObserverEnum.CTwo,
            IlluminantObserverEnum.CTen => Compute.Abstractions.Enums.IlluminantObserverEnum.CTen,
            IlluminantObserverEnum.F2Two => Compute.Abstractions.Enums.IlluminantObserverEnum.F2Two,
            IlluminantObserverEnum.F2Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.F2Ten,
            IlluminantObserverEnum.F7Two => Compute.Abstractions.Enums.IlluminantObserverEnum.F7Two,
            IlluminantObserverEnum.F7Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.F7Ten,
            IlluminantObserverEnum.F11Two => Compute.Abstractions.Enums.IlluminantObserverEnum.F11Two,
            IlluminantObserverEnum.F11Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.F11Ten,
            IlluminantObserverEnum.NaTwo => Compute.Abstractions.Enums.IlluminantObserverEnum.NaTwo,
            IlluminantObserverEnum.NaTen => Compute.Abstractions.Enums.IlluminantObserverEnum.NaTen,
            IlluminantObserverEnum.Ul30Two => Compute.Abstractions.Enums.IlluminantObserverEnum.Ul30Two,
            IlluminantObserverEnum.Ul30Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.Ul30Ten,
            IlluminantObserverEnum.LedB1Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1Ten,
            IlluminantObserverEnum.LedB1Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1Two,
            IlluminantObserverEnum.LedB2Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB2Ten,
            IlluminantObserverEnum.LedB2Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB2Two,
            IlluminantObserverEnum.LedB3Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB3Ten,
            IlluminantObserverEnum.LedB3Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB3Two,
            IlluminantObserverEnum.LedB4Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB4Ten,
            IlluminantObserverEnum.LedB4Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB4Two,
            IlluminantObserverEnum.LedB5Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB5Ten,
            IlluminantObserverEnum.LedB5Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB5Two,
            IlluminantObserverEnum.LedBh1Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedBh1Ten,
            IlluminantObserverEnum.LedBh1Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedBh1Two,
            IlluminantObserverEnum.LedRgb1Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedRgb1Ten,
            IlluminantObserverEnum.LedRgb1Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedRgb1Two,
            IlluminantObserverEnum.LedV1Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV1Ten,
            IlluminantObserverEnum.LedV1Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV1Two,
            IlluminantObserverEnum.LedV2Ten => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV2Ten,
            IlluminantObserverEnum.LedV2Two => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV2Two,
            IlluminantObserverEnum.HorizonTen => Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonTen,
            IlluminantObserverEnum.HorizonTwo => Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonTwo,
            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverEnum), illuminantObserverEnum, null)
        };
    }
}

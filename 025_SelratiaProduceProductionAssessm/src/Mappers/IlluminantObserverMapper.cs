using System.ComponentModel;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

/// <summary>
/// Converts illuminant and observer pairs between the internal enum, the standard constants, the
/// public type, the hub enum and the compute enum. Every method throws on a value it does not list
/// rather than picking a default, so adding a member to any of these enums means adding a case
/// here, or that value fails at run time.
/// </summary>
public static class IlluminantObserverMapper
{
    /// <summary>
    /// Extension form of the internal-to-standard mapping; it does the same thing as the static
    /// method it calls.
    /// </summary>
    public static StdIlluminantObserver ToDomainIlluminantObserverEnum(this IlluminantObserverEnum illuminantObserverEnum)
    {
        return MapIlluminantObserverEnum(illuminantObserverEnum);
    }

    public static StdIlluminantObserver MapIlluminantObserverEnum(IlluminantObserverEnum illuminantObserverEnum)
    {
        // Each internal member maps to the standard member of the same name; the discard arm
        // catches values cast from integers that name no member.
        return illuminantObserverEnum switch
        {
            IlluminantObserverEnum.D65TenDegree => StdIlluminantObserver.D65TenDegree,
            IlluminantObserverEnum.D50TenDegree => StdIlluminantObserver.D50TenDegree,
            IlluminantObserverEnum.D55TenDegree => StdIlluminantObserver.D55TenDegree,
            IlluminantObserverEnum.D75TenDegree => StdIlluminantObserver.D75TenDegree,

            IlluminantObserverEnum.D65TwoDegree => StdIlluminantObserver.D65TwoDegree,
            IlluminantObserverEnum.D50TwoDegree => StdIlluminantObserver.D50TwoDegree,
            IlluminantObserverEnum.D55TwoDegree => StdIlluminantObserver.D55TwoDegree,
            IlluminantObserverEnum.D75TwoDegree => StdIlluminantObserver.D75TwoDegree,

            IlluminantObserverEnum.D65UvCutTwoDegree => StdIlluminantObserver.D65UvCutTwoDegree,
            IlluminantObserverEnum.D65UvCutTenDegree => StdIlluminantObserver.D65UvCutTenDegree,

            IlluminantObserverEnum.ATwoDegree => StdIlluminantObserver.ATwoDegree,
            IlluminantObserverEnum.ATenDegree => StdIlluminantObserver.ATenDegree,

            IlluminantObserverEnum.CTwoDegree => StdIlluminantObserver.CTwoDegree,
            IlluminantObserverEnum.CTenDegree => StdIlluminantObserver.CTenDegree,

            IlluminantObserverEnum.F2TwoDegree => StdIlluminantObserver.F2TwoDegree,
            IlluminantObserverEnum.F2TenDegree => StdIlluminantObserver.F2TenDegree,

            IlluminantObserverEnum.F7TwoDegree => StdIlluminantObserver.F7TwoDegree,
            IlluminantObserverEnum.F7TenDegree => StdIlluminantObserver.F7TenDegree,

            IlluminantObserverEnum.F11TwoDegree => StdIlluminantObserver.F11TwoDegree,
            IlluminantObserverEnum.F11TenDegree => StdIlluminantObserver.F11TenDegree,

            IlluminantObserverEnum.NaTwoDegree => StdIlluminantObserver.NaTwoDegree,
            IlluminantObserverEnum.NaTenDegree => StdIlluminantObserver.NaTenDegree,

            IlluminantObserverEnum.Ul30TwoDegree => StdIlluminantObserver.Ul30TwoDegree,
            IlluminantObserverEnum.Ul30TenDegree => StdIlluminantObserver.Ul30TenDegree,

            //Led
            IlluminantObserverEnum.LedB1TenDegree         => StdIlluminantObserver.LedB1TenDegree,
            IlluminantObserverEnum.LedB1TwoDegree         => StdIlluminantObserver.LedB1TwoDegree,
            IlluminantObserverEnum.LedB2TenDegree         => StdIlluminantObserver.LedB2TenDegree,
            IlluminantObserverEnum.LedB2TwoDegree         => StdIlluminantObserver.LedB2TwoDegree,
            IlluminantObserverEnum.LedB3TenDegree         => StdIlluminantObserver.LedB3TenDegree,
            IlluminantObserverEnum.LedB3TwoDegree         => StdIlluminantObserver.LedB3TwoDegree,
            IlluminantObserverEnum.LedB4TenDegree         => StdIlluminantObserver.LedB4TenDegree,
            IlluminantObserverEnum.LedB4TwoDegree         => StdIlluminantObserver.LedB4TwoDegree,
            IlluminantObserverEnum.LedB5TenDegree         => StdIlluminantObserver.LedB5TenDegree,
            IlluminantObserverEnum.LedB5TwoDegree         => StdIlluminantObserver.LedB5TwoDegree,
            IlluminantObserverEnum.LedBh1TenDegree        => StdIlluminantObserver.LedBh1TenDegree,
            IlluminantObserverEnum.LedBh1TwoDegree        => StdIlluminantObserver.LedBh1TwoDegree,
            IlluminantObserverEnum.LedRgb1TenDegree       => StdIlluminantObserver.LedRgb1TenDegree,
            IlluminantObserverEnum.LedRgb1TwoDegree       => StdIlluminantObserver.LedRgb1TwoDegree,
            IlluminantObserverEnum.LedV1TenDegree         => StdIlluminantObserver.LedV1TenDegree,
            IlluminantObserverEnum.LedV1TwoDegree         => StdIlluminantObserver.LedV1TwoDegree,
            IlluminantObserverEnum.LedV2TenDegree         => StdIlluminantObserver.LedV2TenDegree,
            IlluminantObserverEnum.LedV2TwoDegree         => StdIlluminantObserver.LedV2TwoDegree,
            
            //Color temperatures
            IlluminantObserverEnum.HorizonTenDegree       => StdIlluminantObserver.HorizonTenDegree,
            IlluminantObserverEnum.HorizonTwoDegree       => StdIlluminantObserver.HorizonTwoDegree,

            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverEnum), illuminantObserverEnum, "Unknown value")
        };
    }

    /// <summary>
    /// Extension form of the standard-to-internal mapping, with the same null and out-of-range
    /// behaviour.
    /// </summary>
    public static IlluminantObserverEnum ToProductionAssessmentIlluminantObserverEnum(this StdIlluminantObserver stdIlluminantObserver)
    {
        return MapIlluminantObserverEnum(stdIlluminantObserver);
    }

    /// <summary>
    /// Works from the observer and illuminant parts of the constant rather than from its identity,
    /// so any instance with a supported pair maps, whichever instance it is.
    /// </summary>
    public static IlluminantObserverEnum MapIlluminantObserverEnum(StdIlluminantObserver stdIlluminantObserver)
    {
        // A null input is reported as ArgumentOutOfRangeException rather than
        // ArgumentNullException, so callers that catch by exception type see the same type as for
        // an unmapped value.
        if (stdIlluminantObserver == null)
        {
            throw new ArgumentOutOfRangeException(nameof(stdIlluminantObserver), "illuminant is null");
        }

        // Only the ten-degree and two-degree observers are mapped; any other observer falls
        // through to the final else and throws with the display name.
        if (stdIlluminantObserver.Observer.Enum == StdObserverEnum.TenDegree)
        {
            // The ten-degree and two-degree switches list the same illuminants in the same order;
            // a new illuminant has to be added to both, or it maps under one observer and throws
            // under the other.
            switch (stdIlluminantObserver.Illuminant.Enum)
            {
                case StdIlluminantEnum.D65: return IlluminantObserverEnum.D65TenDegree;
                case StdIlluminantEnum.D50: return IlluminantObserverEnum.D50TenDegree;
                // Custom, D2000K and D3000K exist on the standard constants but have no
                // public-contract member, so they throw NotImplementedException instead of the
                // out-of-range error used for unknown values.
                case StdIlluminantEnum.Custom: throw new NotImplementedException();
                case StdIlluminantEnum.F2: return IlluminantObserverEnum.F2TenDegree;
                case StdIlluminantEnum.F7: return IlluminantObserverEnum.F7TenDegree;
                case StdIlluminantEnum.F11: return IlluminantObserverEnum.F11TenDegree;
                case StdIlluminantEnum.Na: return IlluminantObserverEnum.NaTenDegree;
                case StdIlluminantEnum.Ul30: return IlluminantObserverEnum.Ul30TenDegree;
                case StdIlluminantEnum.D55: return IlluminantObserverEnum.D55TenDegree;
                case StdIlluminantEnum.D75: return IlluminantObserverEnum.D75TenDegree;
                case StdIlluminantEnum.A: return IlluminantObserverEnum.ATenDegree;
                case StdIlluminantEnum.C: return IlluminantObserverEnum.CTenDegree;
                // The standard illuminant names for LED sources carry no Led prefix, but the
                // internal names do.
                case StdIlluminantEnum.B1: return IlluminantObserverEnum.LedB1TenDegree;
                case StdIlluminantEnum.B2: return IlluminantObserverEnum.LedB2TenDegree;
                case StdIlluminantEnum.B3: return IlluminantObserverEnum.LedB3TenDegree;
                case StdIlluminantEnum.B4: return IlluminantObserverEnum.LedB4TenDegree;
                case StdIlluminantEnum.B5: return IlluminantObserverEnum.LedB5TenDegree;
                case StdIlluminantEnum.Bh1: return IlluminantObserverEnum.LedBh1TenDegree;
                case StdIlluminantEnum.Rgb1: return IlluminantObserverEnum.LedRgb1TenDegree;
                case StdIlluminantEnum.V1: return IlluminantObserverEnum.LedV1TenDegree;
                case StdIlluminantEnum.V2: return IlluminantObserverEnum.LedV2TenDegree;
                case StdIlluminantEnum.Horizon: return IlluminantObserverEnum.HorizonTenDegree;
                // The standard D65Uv420 illuminant becomes the UV-cut contract value here, paired
                // with the observer; the public type names the two-degree variant D65Uv420 as
                // well.
                case StdIlluminantEnum.D65Uv420: return IlluminantObserverEnum.D65UvCutTenDegree;
                case StdIlluminantEnum.D2000K: throw new NotImplementedException();
                case StdIlluminantEnum.D3000K: throw new NotImplementedException();
                // The parameter name passed is the literal "Enum", taken from nameof on the member
                // path, not the method's argument name.
                default: throw new ArgumentOutOfRangeException(nameof(StdIlluminantObserver.Illuminant.Enum), stdIlluminantObserver.Illuminant.Enum.ToString(), "illuminant enum out of range");
            }
        }
        else if (stdIlluminantObserver.Observer.Enum == StdObserverEnum.TwoDegree)
        {
            // Mirrors the ten-degree switch case for case, with each result taking the two-degree
            // suffix.
            switch (stdIlluminantObserver.Illuminant.Enum)
            {
                case StdIlluminantEnum.D65: return IlluminantObserverEnum.D65TwoDegree;
                case StdIlluminantEnum.D50: return IlluminantObserverEnum.D50TwoDegree;
                case StdIlluminantEnum.Custom: throw new NotImplementedException();
                case StdIlluminantEnum.F2: return IlluminantObserverEnum.F2TwoDegree;
                case StdIlluminantEnum.F7: return IlluminantObserverEnum.F7TwoDegree;
                case StdIlluminantEnum.F11: return IlluminantObserverEnum.F11TwoDegree;
                case StdIlluminantEnum.Na: return IlluminantObserverEnum.NaTwoDegree;
                case StdIlluminantEnum.Ul30: return IlluminantObserverEnum.Ul30TwoDegree;
                case StdIlluminantEnum.D55: return IlluminantObserverEnum.D55TwoDegree;
                case StdIlluminantEnum.D75: return IlluminantObserverEnum.D75TwoDegree;
                case StdIlluminantEnum.A: return IlluminantObserverEnum.ATwoDegree;
                case StdIlluminantEnum.C: return IlluminantObserverEnum.CTwoDegree;
                case StdIlluminantEnum.B1: return IlluminantObserverEnum.LedB1TwoDegree;
                case StdIlluminantEnum.B2: return IlluminantObserverEnum.LedB2TwoDegree;
                case StdIlluminantEnum.B3: return IlluminantObserverEnum.LedB3TwoDegree;
                case StdIlluminantEnum.B4: return IlluminantObserverEnum.LedB4TwoDegree;
                case StdIlluminantEnum.B5: return IlluminantObserverEnum.LedB5TwoDegree;
                case StdIlluminantEnum.Bh1: return IlluminantObserverEnum.LedBh1TwoDegree;
                case StdIlluminantEnum.Rgb1: return IlluminantObserverEnum.LedRgb1TwoDegree;
                case StdIlluminantEnum.V1: return IlluminantObserverEnum.LedV1TwoDegree;
                case StdIlluminantEnum.V2: return IlluminantObserverEnum.LedV2TwoDegree;
                case StdIlluminantEnum.Horizon: return IlluminantObserverEnum.HorizonTwoDegree;
                // The two-degree UV-cut pair becomes D65UvCutTwoDegree;
                // MapIlluminantObserverEnumToType later renames that value D65Uv420.
                case StdIlluminantEnum.D65Uv420: return IlluminantObserverEnum.D65UvCutTwoDegree;
                case StdIlluminantEnum.D2000K: throw new NotImplementedException();
                case StdIlluminantEnum.D3000K: throw new NotImplementedException();
                default: throw new ArgumentOutOfRangeException(nameof(StdIlluminantObserver.Illuminant.Enum), stdIlluminantObserver.Illuminant.Enum.ToString(), "illuminant enum out of range");
            }
        }
        else
        {
            // Reached for any observer other than ten or two degrees; the message carries the
            // constant's display name instead of the enum value.
            throw new ArgumentOutOfRangeException(nameof(stdIlluminantObserver), stdIlluminantObserver.DisplayName);
        }
    }

    /// <summary>
    /// Maps the hub enum to the public type by matching names one for one; hub D65Uv420 keeps that
    /// name on the public side, which stands for the two-degree UV-cut setting.
    /// </summary>
    public static Abstractions.Enum.IlluminantObserverType MapFromHub(IlluminantObserverDtoEnum illuminantObserverEnum)
    {
        return illuminantObserverEnum switch
        {
            IlluminantObserverDtoEnum.D65TenDegree      => IlluminantObserverType.D65TenDegree,
            IlluminantObserverDtoEnum.D50TenDegree      => IlluminantObserverType.D50TenDegree,
            IlluminantObserverDtoEnum.D55TenDegree      => IlluminantObserverType.D55TenDegree,
            IlluminantObserverDtoEnum.D75TenDegree      => IlluminantObserverType.D75TenDegree,
            IlluminantObserverDtoEnum.D65TwoDegree      => IlluminantObserverType.D65TwoDegree,
            IlluminantObserverDtoEnum.D50TwoDegree      => IlluminantObserverType.D50TwoDegree,
            IlluminantObserverDtoEnum.D55TwoDegree      => IlluminantObserverType.D55TwoDegree,
            IlluminantObserverDtoEnum.D75TwoDegree      => IlluminantObserverType.D75TwoDegree,
            IlluminantObserverDtoEnum.D65Uv420          => IlluminantObserverType.D65Uv420,
            IlluminantObserverDtoEnum.D65UvCutTenDegree => IlluminantObserverType.D65UvCutTenDegree,
            IlluminantObserverDtoEnum.ATwoDegree        => IlluminantObserverType.ATwoDegree,
            IlluminantObserverDtoEnum.ATenDegree        => IlluminantObserverType.ATenDegree,
            IlluminantObserverDtoEnum.CTwoDegree        => IlluminantObserverType.CTwoDegree,
            IlluminantObserverDtoEnum.CTenDegree        => IlluminantObserverType.CTenDegree,
            IlluminantObserverDtoEnum.F2TwoDegree       => IlluminantObserverType.F2TwoDegree,
            IlluminantObserverDtoEnum.F2TenDegree       => IlluminantObserverType.F2TenDegree,
            IlluminantObserverDtoEnum.F7TwoDegree       => IlluminantObserverType.F7TwoDegree,
            IlluminantObserverDtoEnum.F7TenDegree       => IlluminantObserverType.F7TenDegree,
            IlluminantObserverDtoEnum.F11TwoDegree      => IlluminantObserverType.F11TwoDegree,
            IlluminantObserverDtoEnum.F11TenDegree      => IlluminantObserverType.F11TenDegree,
            IlluminantObserverDtoEnum.NaTwoDegree       => IlluminantObserverType.NaTwoDegree,
            IlluminantObserverDtoEnum.NaTenDegree       => IlluminantObserverType.NaTenDegree,
            IlluminantObserverDtoEnum.Ul30TwoDegree     => IlluminantObserverType.Ul30TwoDegree,
            IlluminantObserverDtoEnum.Ul30TenDegree     => IlluminantObserverType.Ul30TenDegree,
            IlluminantObserverDtoEnum.LedB1TenDegree    => IlluminantObserverType.LedB1TenDegree,
            IlluminantObserverDtoEnum.LedB1TwoDegree    => IlluminantObserverType.LedB1TwoDegree,
            IlluminantObserverDtoEnum.LedB2TenDegree    => IlluminantObserverType.LedB2TenDegree,
            IlluminantObserverDtoEnum.LedB2TwoDegree    => IlluminantObserverType.LedB2TwoDegree,
            IlluminantObserverDtoEnum.LedB3TenDegree    => IlluminantObserverType.LedB3TenDegree,
            IlluminantObserverDtoEnum.LedB3TwoDegree    => IlluminantObserverType.LedB3TwoDegree,
            IlluminantObserverDtoEnum.LedB4TenDegree    => IlluminantObserverType.LedB4TenDegree,
            IlluminantObserverDtoEnum.LedB4TwoDegree    => IlluminantObserverType.LedB4TwoDegree,
            IlluminantObserverDtoEnum.LedB5TenDegree    => IlluminantObserverType.LedB5TenDegree,
            IlluminantObserverDtoEnum.LedB5TwoDegree    => IlluminantObserverType.LedB5TwoDegree,
            IlluminantObserverDtoEnum.LedBh1TenDegree   => IlluminantObserverType.LedBh1TenDegree,
            IlluminantObserverDtoEnum.LedBh1TwoDegree   => IlluminantObserverType.LedBh1TwoDegree,
            IlluminantObserverDtoEnum.LedRgb1TenDegree  => IlluminantObserverType.LedRgb1TenDegree,
            IlluminantObserverDtoEnum.LedRgb1TwoDegree  => IlluminantObserverType.LedRgb1TwoDegree,
            IlluminantObserverDtoEnum.LedV1TenDegree    => IlluminantObserverType.LedV1TenDegree,
            IlluminantObserverDtoEnum.LedV1TwoDegree    => IlluminantObserverType.LedV1TwoDegree,
            IlluminantObserverDtoEnum.LedV2TenDegree    => IlluminantObserverType.LedV2TenDegree,
            IlluminantObserverDtoEnum.LedV2TwoDegree    => IlluminantObserverType.LedV2TwoDegree,
            IlluminantObserverDtoEnum.HorizonTenDegree  => IlluminantObserverType.HorizonTenDegree,
            IlluminantObserverDtoEnum.HorizonTwoDegree  => IlluminantObserverType.HorizonTwoDegree,

            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverEnum), illuminantObserverEnum, null)
        };
    }

    /// <summary>
    /// The two-degree UV-cut value is the one exception to same-name mapping: it becomes D65Uv420,
    /// while its ten-degree partner keeps the UvCutTenDegree name.
    /// </summary>
    public static IlluminantObserverType MapIlluminantObserverEnumToType(IlluminantObserverEnum illuminantObserverEnum)
    {
        return illuminantObserverEnum switch
        {
            IlluminantObserverEnum.D65TenDegree => IlluminantObserverType.D65TenDegree,
            IlluminantObserverEnum.D50TenDegree => IlluminantObserverType.D50TenDegree,
            IlluminantObserverEnum.D55TenDegree => IlluminantObserverType.D55TenDegree,
            IlluminantObserverEnum.D75TenDegree => IlluminantObserverType.D75TenDegree,
            IlluminantObserverEnum.D65TwoDegree => IlluminantObserverType.D65TwoDegree,
            IlluminantObserverEnum.D50TwoDegree => IlluminantObserverType.D50TwoDegree,
            IlluminantObserverEnum.D55TwoDegree => IlluminantObserverType.D55TwoDegree,
            IlluminantObserverEnum.D75TwoDegree => IlluminantObserverType.D75TwoDegree,
            IlluminantObserverEnum.D65UvCutTwoDegree => IlluminantObserverType.D65Uv420,
            IlluminantObserverEnum.D65UvCutTenDegree => IlluminantObserverType.D65UvCutTenDegree,
            IlluminantObserverEnum.ATwoDegree => IlluminantObserverType.ATwoDegree,
            IlluminantObserverEnum.ATenDegree => IlluminantObserverType.ATenDegree,
            IlluminantObserverEnum.CTwoDegree => IlluminantObserverType.CTwoDegree,
            IlluminantObserverEnum.CTenDegree => IlluminantObserverType.CTenDegree,
            IlluminantObserverEnum.F2TwoDegree => IlluminantObserverType.F2TwoDegree,
            IlluminantObserverEnum.F2TenDegree => IlluminantObserverType.F2TenDegree,
            IlluminantObserverEnum.F7TwoDegree => IlluminantObserverType.F7TwoDegree,
            IlluminantObserverEnum.F7TenDegree => IlluminantObserverType.F7TenDegree,
            IlluminantObserverEnum.F11TwoDegree => IlluminantObserverType.F11TwoDegree,
            IlluminantObserverEnum.F11TenDegree => IlluminantObserverType.F11TenDegree,
            IlluminantObserverEnum.NaTwoDegree => IlluminantObserverType.NaTwoDegree,
            IlluminantObserverEnum.NaTenDegree => IlluminantObserverType.NaTenDegree,
            IlluminantObserverEnum.Ul30TwoDegree => IlluminantObserverType.Ul30TwoDegree,
            IlluminantObserverEnum.Ul30TenDegree => IlluminantObserverType.Ul30TenDegree,
            IlluminantObserverEnum.LedB1TenDegree => IlluminantObserverType.LedB1TenDegree,
            IlluminantObserverEnum.LedB1TwoDegree => IlluminantObserverType.LedB1TwoDegree,
            IlluminantObserverEnum.LedB2TenDegree => IlluminantObserverType.LedB2TenDegree,
            IlluminantObserverEnum.LedB2TwoDegree => IlluminantObserverType.LedB2TwoDegree,
            IlluminantObserverEnum.LedB3TenDegree => IlluminantObserverType.LedB3TenDegree,
            IlluminantObserverEnum.LedB3TwoDegree => IlluminantObserverType.LedB3TwoDegree,
            IlluminantObserverEnum.LedB4TenDegree => IlluminantObserverType.LedB4TenDegree,
            IlluminantObserverEnum.LedB4TwoDegree => IlluminantObserverType.LedB4TwoDegree,
            IlluminantObserverEnum.LedB5TenDegree => IlluminantObserverType.LedB5TenDegree,
            IlluminantObserverEnum.LedB5TwoDegree => IlluminantObserverType.LedB5TwoDegree,
            IlluminantObserverEnum.LedBh1TenDegree => IlluminantObserverType.LedBh1TenDegree,
            IlluminantObserverEnum.LedBh1TwoDegree => IlluminantObserverType.LedBh1TwoDegree,
            IlluminantObserverEnum.LedRgb1TenDegree => IlluminantObserverType.LedRgb1TenDegree,
            IlluminantObserverEnum.LedRgb1TwoDegree => IlluminantObserverType.LedRgb1TwoDegree,
            IlluminantObserverEnum.LedV1TenDegree => IlluminantObserverType.LedV1TenDegree,
            IlluminantObserverEnum.LedV1TwoDegree => IlluminantObserverType.LedV1TwoDegree,
            IlluminantObserverEnum.LedV2TenDegree => IlluminantObserverType.LedV2TenDegree,
            IlluminantObserverEnum.LedV2TwoDegree => IlluminantObserverType.LedV2TwoDegree,
            IlluminantObserverEnum.HorizonTenDegree => IlluminantObserverType.HorizonTenDegree,
            IlluminantObserverEnum.HorizonTwoDegree => IlluminantObserverType.HorizonTwoDegree,
            _ => throw new InvalidEnumArgumentException(nameof(illuminantObserverEnum), (int)illuminantObserverEnum, typeof(IlluminantObserverEnum))
        };
    }

    /// <summary>
    /// This is the inverse of MapIlluminantObserverEnumToType, including D65Uv420 going back to
    /// D65UvCutTwoDegree, so a value survives a round trip through both methods unchanged.
    /// </summary>
    public static IlluminantObserverEnum MapIlluminantObserverTypeToEnum(IlluminantObserverType illuminantObserverType)
    {
        // The switch matches on named members only; a value cast from an undefined integer reaches
        // the discard and throws InvalidEnumArgumentException carrying that integer.
        return illuminantObserverType switch
        {
            IlluminantObserverType.D65TenDegree => IlluminantObserverEnum.D65TenDegree,
            IlluminantObserverType.D50TenDegree => IlluminantObserverEnum.D50TenDegree,
            IlluminantObserverType.D55TenDegree => IlluminantObserverEnum.D55TenDegree,
            IlluminantObserverType.D75TenDegree => IlluminantObserverEnum.D75TenDegree,
            IlluminantObserverType.D65TwoDegree => IlluminantObserverEnum.D65TwoDegree,
            IlluminantObserverType.D50TwoDegree => IlluminantObserverEnum.D50TwoDegree,
            IlluminantObserverType.D55TwoDegree => IlluminantObserverEnum.D55TwoDegree,
            IlluminantObserverType.D75TwoDegree => IlluminantObserverEnum.D75TwoDegree,
            IlluminantObserverType.D65Uv420 => IlluminantObserverEnum.D65UvCutTwoDegree,
            IlluminantObserverType.D65UvCutTenDegree => IlluminantObserverEnum.D65UvCutTenDegree,
            IlluminantObserverType.ATwoDegree => IlluminantObserverEnum.ATwoDegree,
            IlluminantObserverType.ATenDegree => IlluminantObserverEnum.ATenDegree,
            IlluminantObserverType.CTwoDegree => IlluminantObserverEnum.CTwoDegree,
            IlluminantObserverType.CTenDegree => IlluminantObserverEnum.CTenDegree,
            IlluminantObserverType.F2TwoDegree => IlluminantObserverEnum.F2TwoDegree,
            IlluminantObserverType.F2TenDegree => IlluminantObserverEnum.F2TenDegree,
            IlluminantObserverType.F7TwoDegree => IlluminantObserverEnum.F7TwoDegree,
            IlluminantObserverType.F7TenDegree => IlluminantObserverEnum.F7TenDegree,
            IlluminantObserverType.F11TwoDegree => IlluminantObserverEnum.F11TwoDegree,
            IlluminantObserverType.F11TenDegree => IlluminantObserverEnum.F11TenDegree,
            IlluminantObserverType.NaTwoDegree => IlluminantObserverEnum.NaTwoDegree,
            IlluminantObserverType.NaTenDegree => IlluminantObserverEnum.NaTenDegree,
            IlluminantObserverType.Ul30TwoDegree => IlluminantObserverEnum.Ul30TwoDegree,
            IlluminantObserverType.Ul30TenDegree => IlluminantObserverEnum.Ul30TenDegree,
            IlluminantObserverType.LedB1TenDegree => IlluminantObserverEnum.LedB1TenDegree,
            IlluminantObserverType.LedB1TwoDegree => IlluminantObserverEnum.LedB1TwoDegree,
            IlluminantObserverType.LedB2TenDegree => IlluminantObserverEnum.LedB2TenDegree,
            IlluminantObserverType.LedB2TwoDegree => IlluminantObserverEnum.LedB2TwoDegree,
            IlluminantObserverType.LedB3TenDegree => IlluminantObserverEnum.LedB3TenDegree,
            IlluminantObserverType.LedB3TwoDegree => IlluminantObserverEnum.LedB3TwoDegree,
            IlluminantObserverType.LedB4TenDegree => IlluminantObserverEnum.LedB4TenDegree,
            IlluminantObserverType.LedB4TwoDegree => IlluminantObserverEnum.LedB4TwoDegree,
            IlluminantObserverType.LedB5TenDegree => IlluminantObserverEnum.LedB5TenDegree,
            IlluminantObserverType.LedB5TwoDegree => IlluminantObserverEnum.LedB5TwoDegree,
            IlluminantObserverType.LedBh1TenDegree => IlluminantObserverEnum.LedBh1TenDegree,
            IlluminantObserverType.LedBh1TwoDegree => IlluminantObserverEnum.LedBh1TwoDegree,
            IlluminantObserverType.LedRgb1TenDegree => IlluminantObserverEnum.LedRgb1TenDegree,
            IlluminantObserverType.LedRgb1TwoDegree => IlluminantObserverEnum.LedRgb1TwoDegree,
            IlluminantObserverType.LedV1TenDegree => IlluminantObserverEnum.LedV1TenDegree,
            IlluminantObserverType.LedV1TwoDegree => IlluminantObserverEnum.LedV1TwoDegree,
            IlluminantObserverType.LedV2TenDegree => IlluminantObserverEnum.LedV2TenDegree,
            IlluminantObserverType.LedV2TwoDegree => IlluminantObserverEnum.LedV2TwoDegree,
            IlluminantObserverType.HorizonTenDegree => IlluminantObserverEnum.HorizonTenDegree,
            IlluminantObserverType.HorizonTwoDegree => IlluminantObserverEnum.HorizonTwoDegree,
            _ => throw new InvalidEnumArgumentException(nameof(illuminantObserverType), (int)illuminantObserverType, typeof(IlluminantObserverType))
        };
    }

    /// <summary>
    /// Unlike MapFromHub, this covers only the daylight, UV-cut, A, C, fluorescent, Na and Ul30
    /// members; LED and Horizon inputs throw ArgumentOutOfRangeException here even though
    /// MapFromHub accepts them.
    /// </summary>
    public static Abstractions.Enum.IlluminantObserverType MapIlluminantObserver(IlluminantObserverDtoEnum computeEnum)
    {
        return computeEnum switch
        {
            IlluminantObserverDtoEnum.D50TwoDegree => IlluminantObserverType.D50TwoDegree,
            IlluminantObserverDtoEnum.D50TenDegree => IlluminantObserverType.D50TenDegree,
            IlluminantObserverDtoEnum.D55TwoDegree => IlluminantObserverType.D55TwoDegree,
            IlluminantObserverDtoEnum.D55TenDegree => IlluminantObserverType.D55TenDegree,
            IlluminantObserverDtoEnum.D65TwoDegree => IlluminantObserverType.D65TwoDegree,
            IlluminantObserverDtoEnum.D65Uv420 => IlluminantObserverType.D65Uv420,
            IlluminantObserverDtoEnum.D65UvCutTenDegree => IlluminantObserverType.D65UvCutTenDegree,
            IlluminantObserverDtoEnum.D65TenDegree => IlluminantObserverType.D65TenDegree,
            IlluminantObserverDtoEnum.D75TwoDegree => IlluminantObserverType.D75TwoDegree,
            IlluminantObserverDtoEnum.D75TenDegree => IlluminantObserverType.D75TenDegree,
            IlluminantObserverDtoEnum.ATwoDegree => IlluminantObserverType.ATwoDegree,
            IlluminantObserverDtoEnum.ATenDegree => IlluminantObserverType.ATenDegree,
            IlluminantObserverDtoEnum.CTwoDegree => IlluminantObserverType.CTwoDegree,
            IlluminantObserverDtoEnum.CTenDegree => IlluminantObserverType.CTenDegree,
            IlluminantObserverDtoEnum.F2TwoDegree => IlluminantObserverType.F2TwoDegree,
            IlluminantObserverDtoEnum.F2TenDegree => IlluminantObserverType.F2TenDegree,
            IlluminantObserverDtoEnum.F7TwoDegree => IlluminantObserverType.F7TwoDegree,
            IlluminantObserverDtoEnum.F7TenDegree => IlluminantObserverType.F7TenDegree,
            IlluminantObserverDtoEnum.F11TwoDegree => IlluminantObserverType.F11TwoDegree,
            IlluminantObserverDtoEnum.F11TenDegree => IlluminantObserverType.F11TenDegree,
            IlluminantObserverDtoEnum.NaTwoDegree => IlluminantObserverType.NaTwoDegree,
            IlluminantObserverDtoEnum.NaTenDegree => IlluminantObserverType.NaTenDegree,
            IlluminantObserverDtoEnum.Ul30TwoDegree => IlluminantObserverType.Ul30TwoDegree,
            IlluminantObserverDtoEnum.Ul30TenDegree => IlluminantObserverType.Ul30TenDegree,
            _ => throw new ArgumentOutOfRangeException(nameof(computeEnum), computeEnum, null)
        };
    }
    
    /// <summary>
    /// The compute enum keeps the internal names as they are, including D65UvCutTwoDegree, so no
    /// renaming happens on the way to the calculation engine.
    /// </summary>
    public static Compute.Abstractions.Enums.IlluminantObserverEnum MapToCompute(IlluminantObserverEnum illuminantObserverEnum)
    {
        // The discard arm throws ArgumentOutOfRangeException here, while the public-type mappings
        // throw InvalidEnumArgumentException; code that catches these must allow for both types.
        return illuminantObserverEnum switch
        {
            IlluminantObserverEnum.D65TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D65TenDegree,
            IlluminantObserverEnum.D50TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D50TenDegree,
            IlluminantObserverEnum.D55TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D55TenDegree,
            IlluminantObserverEnum.D75TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D75TenDegree,
            IlluminantObserverEnum.D65TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D65TwoDegree,
            IlluminantObserverEnum.D50TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D50TwoDegree,
            IlluminantObserverEnum.D55TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D55TwoDegree,
            IlluminantObserverEnum.D75TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D75TwoDegree,
            IlluminantObserverEnum.D65UvCutTwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D65UvCutTwoDegree,
            IlluminantObserverEnum.D65UvCutTenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.D65UvCutTenDegree,
            IlluminantObserverEnum.ATwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.ATwoDegree,
            IlluminantObserverEnum.ATenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.ATenDegree,
            IlluminantObserverEnum.CTwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.CTwoDegree,
            IlluminantObserverEnum.CTenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.CTenDegree,
            IlluminantObserverEnum.F2TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.F2TwoDegree,
            IlluminantObserverEnum.F2TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.F2TenDegree,
            IlluminantObserverEnum.F7TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.F7TwoDegree,
            IlluminantObserverEnum.F7TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.F7TenDegree,
            IlluminantObserverEnum.F11TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.F11TwoDegree,
            IlluminantObserverEnum.F11TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.F11TenDegree,
            IlluminantObserverEnum.NaTwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.NaTwoDegree,
            IlluminantObserverEnum.NaTenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.NaTenDegree,
            IlluminantObserverEnum.Ul30TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.Ul30TwoDegree,
            IlluminantObserverEnum.Ul30TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.Ul30TenDegree,
            IlluminantObserverEnum.LedB1TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1TenDegree,
            IlluminantObserverEnum.LedB1TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1TwoDegree,
            IlluminantObserverEnum.LedB2TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB2TenDegree,
            IlluminantObserverEnum.LedB2TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB2TwoDegree,
            IlluminantObserverEnum.LedB3TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB3TenDegree,
            IlluminantObserverEnum.LedB3TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB3TwoDegree,
            IlluminantObserverEnum.LedB4TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB4TenDegree,
            IlluminantObserverEnum.LedB4TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB4TwoDegree,
            IlluminantObserverEnum.LedB5TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB5TenDegree,
            IlluminantObserverEnum.LedB5TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedB5TwoDegree,
            IlluminantObserverEnum.LedBh1TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedBh1TenDegree,
            IlluminantObserverEnum.LedBh1TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedBh1TwoDegree,
            IlluminantObserverEnum.LedRgb1TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedRgb1TenDegree,
            IlluminantObserverEnum.LedRgb1TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedRgb1TwoDegree,
            IlluminantObserverEnum.LedV1TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV1TenDegree,
            IlluminantObserverEnum.LedV1TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV1TwoDegree,
            IlluminantObserverEnum.LedV2TenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV2TenDegree,
            IlluminantObserverEnum.LedV2TwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.LedV2TwoDegree,
            IlluminantObserverEnum.HorizonTenDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonTenDegree,
            IlluminantObserverEnum.HorizonTwoDegree => Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonTwoDegree,
            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserverEnum), illuminantObserverEnum, null)
        };
    }
}

/*
 * Translates illuminant/observer selections between the hub's DTO enum and the compute library's
 * enums, with one case per named member in each direction. ToComputeEnum is an extension method on
 * IlluminantObserverDtoEnum that yields an IlluminantObserver. ToDtoEnum is a plain static method
 * that takes an IlluminantObserverEnum, so the two directions are written against differently
 * named compute types. Both match by member name rather than by numeric value, so the integer
 * values behind the enums never need to line up. Neither method keeps state, and any input without
 * a case ends in an InvalidEnumArgumentException rather than a fallback value.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Compute.Abstractions.Enums;
using System.ComponentModel;

namespace Selratia.Services.Hub.Util.Mappers;

/// <summary>
/// Both switches list the same 44 member names. A member added to one of the enums needs a matching
/// case in the relevant switch, or callers get an exception at runtime instead of a compile error.
/// </summary>
public static class IlluminantObserverEnumComputeMapper
{
    /// <summary>
    /// Called as dtoValue.ToComputeEnum(). Each case returns the IlluminantObserver member of the
    /// same name, so IlluminantObserverDtoEnum.D65Ten gives IlluminantObserver.D65Ten.
    /// </summary>
    public static IlluminantObserver ToComputeEnum(this IlluminantObserverDtoEnum dtoEnum)
    {
        switch (dtoEnum)
        {
            // The daylight entries come first here, while ToDtoEnum starts with ATwo. The order of
            // cases has no effect on the result, since every label is distinct.
            case IlluminantObserverDtoEnum.D50Two:
                
                return IlluminantObserver.D50Two;

            case IlluminantObserverDtoEnum.D50Ten:

                return IlluminantObserver.D50Ten;

            case IlluminantObserverDtoEnum.D55Two:

                return IlluminantObserver.D55Two;

            case IlluminantObserverDtoEnum.D55Ten:

                return IlluminantObserver.D55Ten;

            case IlluminantObserverDtoEnum.D65Two:

                return IlluminantObserver.D65Two;

            // The UvCut pair sits between D65Two and D65Ten. It maps to its own members and is not
            // folded into the plain D65 entries.
            case IlluminantObserverDtoEnum.D65UvCutTwo:

                return IlluminantObserver.D65UvCutTwo;

            case IlluminantObserverDtoEnum.D65UvCutTen:

                return IlluminantObserver.D65UvCutTen;

            case IlluminantObserverDtoEnum.D65Ten:

                return IlluminantObserver.D65Ten;

            case IlluminantObserverDtoEnum.D75Two:

                return IlluminantObserver.D75Two;

            case IlluminantObserverDtoEnum.D75Ten:

                return IlluminantObserver.D75Ten;

            // The A and C entries follow the daylight ones. For each letter, the Two and Ten
            // variants are separate members on both sides.
            case IlluminantObserverDtoEnum.ATwo:
                
                return IlluminantObserver.ATwo;

            case IlluminantObserverDtoEnum.ATen:

                return IlluminantObserver.ATen;

            case IlluminantObserverDtoEnum.CTwo:

                return IlluminantObserver.CTwo;

            case IlluminantObserverDtoEnum.CTen:

                return IlluminantObserver.CTen;

            // The F2, F7 and F11 entries each map their Two and Ten variants one to one, with no
            // shared fallback between them.
            case IlluminantObserverDtoEnum.F2Two:

                return IlluminantObserver.F2Two;

            case IlluminantObserverDtoEnum.F2Ten:

                return IlluminantObserver.F2Ten;

            case IlluminantObserverDtoEnum.F7Two:

                return IlluminantObserver.F7Two;

            case IlluminantObserverDtoEnum.F7Ten:

                return IlluminantObserver.F7Ten;

            case IlluminantObserverDtoEnum.F11Two:

                return IlluminantObserver.F11Two;

            case IlluminantObserverDtoEnum.F11Ten:

                return IlluminantObserver.F11Ten;

            case IlluminantObserverDtoEnum.NaTwo:

                return IlluminantObserver.NaTwo;

            case IlluminantObserverDtoEnum.NaTen:

                return IlluminantObserver.NaTen;

            case IlluminantObserverDtoEnum.Ul30Two:

                return IlluminantObserver.Ul30Two;

            case IlluminantObserverDtoEnum.Ul30Ten:

                return IlluminantObserver.Ul30Ten;

            // In the LED block the Ten variant comes before Two, the reverse of the earlier
            // blocks. Again only the labels matter, not their order.
            case IlluminantObserverDtoEnum.LedB1Ten:

                return IlluminantObserver.LedB1Ten;

            case IlluminantObserverDtoEnum.LedB1Two:

                return IlluminantObserver.LedB1Two;

            case IlluminantObserverDtoEnum.LedB2Ten:
                
                return IlluminantObserver.LedB2Ten;

            case IlluminantObserverDtoEnum.LedB2Two:

                return IlluminantObserver.LedB2Two;

            case IlluminantObserverDtoEnum.LedB3Ten:

                return IlluminantObserver.LedB3Ten;

            case IlluminantObserverDtoEnum.LedB3Two:

                return IlluminantObserver.LedB3Two;

            case IlluminantObserverDtoEnum.LedB4Ten:

                return IlluminantObserver.LedB4Ten;

            case IlluminantObserverDtoEnum.LedB4Two:

                return IlluminantObserver.LedB4Two;

            case IlluminantObserverDtoEnum.LedB5Ten:

                return IlluminantObserver.LedB5Ten;

            case IlluminantObserverDtoEnum.LedB5Two:

                return IlluminantObserver.LedB5Two;

            case IlluminantObserverDtoEnum.LedBh1Ten:

                return IlluminantObserver.LedBh1Ten;

            case IlluminantObserverDtoEnum.LedBh1Two:

                return IlluminantObserver.LedBh1Two;

            case IlluminantObserverDtoEnum.LedRgb1Ten:
                
                return IlluminantObserver.LedRgb1Ten;

            case IlluminantObserverDtoEnum.LedRgb1Two:

                return IlluminantObserver.LedRgb1Two;

            case IlluminantObserverDtoEnum.LedV1Ten:

                return IlluminantObserver.LedV1Ten;

            case IlluminantObserverDtoEnum.LedV1Two:

                return IlluminantObserver.LedV1Two;

            case IlluminantObserverDtoEnum.LedV2Ten:

                return IlluminantObserver.LedV2Ten;

            case IlluminantObserverDtoEnum.LedV2Two:

                return IlluminantObserver.LedV2Two;

            // Horizon is the last named case. Any later addition to IlluminantObserverDtoEnum
            // falls through to the default below until a case is written for it.
            case IlluminantObserverDtoEnum.HorizonTen:

                return IlluminantObserver.HorizonTen;

            case IlluminantObserverDtoEnum.HorizonTwo:

                return IlluminantObserver.HorizonTwo;

            default:

                // Reached for any value with no case, including an integer cast to the enum that
                // names no member, such as (IlluminantObserverDtoEnum)999. The exception carries
                // the parameter name, that integer and the enum type.
                throw new InvalidEnumArgumentException(nameof(dtoEnum), (int)dtoEnum, typeof(IlluminantObserverDtoEnum));
        }
    }

    /// <summary>
    /// This is not an extension method, so it is called as
    /// IlluminantObserverEnumComputeMapper.ToDtoEnum(value). It takes IlluminantObserverEnum rather
    /// than the IlluminantObserver named in ToComputeEnum.
    /// </summary>
    public static IlluminantObserverDtoEnum ToDtoEnum(IlluminantObserverEnum computeEnum)
    {
        switch (computeEnum)
        {
            // Each case returns the IlluminantObserverDtoEnum member of the same name. For a name
            // present in both switches, ToDtoEnum followed by ToComputeEnum lands on the
            // same-named IlluminantObserver member.
            case IlluminantObserverEnum.ATwo:
                
                return IlluminantObserverDtoEnum.ATwo;

            case IlluminantObserverEnum.ATen:
                return IlluminantObserverDtoEnum.ATen;

            case IlluminantObserverEnum.D50Two:
                return IlluminantObserverDtoEnum.D50Two;

            case IlluminantObserverEnum.D50Ten:
                return IlluminantObserverDtoEnum.D50Ten;

            case IlluminantObserverEnum.D55Two:
                return IlluminantObserverDtoEnum.D55Two;

            case IlluminantObserverEnum.D55Ten:
                return IlluminantObserverDtoEnum.D55Ten;

            case IlluminantObserverEnum.D65Two:
                return IlluminantObserverDtoEnum.D65Two;

            // As in ToComputeEnum, the two UvCut members keep their own DTO members rather than
            // mapping to D65Two or D65Ten.
            case IlluminantObserverEnum.D65UvCutTwo:
                return IlluminantObserverDtoEnum.D65UvCutTwo;

            case IlluminantObserverEnum.D65UvCutTen:
                return IlluminantObserverDtoEnum.D65UvCutTen;

            case IlluminantObserverEnum.D65Ten:
                return IlluminantObserverDtoEnum.D65Ten;

            case IlluminantObserverEnum.D75Two:
                return IlluminantObserverDtoEnum.D75Two;

            case IlluminantObserverEnum.D75Ten:
                return IlluminantObserverDtoEnum.D75Ten;

            case IlluminantObserverEnum.CTwo:
                return IlluminantObserverDtoEnum.CTwo;

            case IlluminantObserverEnum.CTen:
                return IlluminantObserverDtoEnum.CTen;

            case IlluminantObserverEnum.F2Two:
                return IlluminantObserverDtoEnum.F2Two;

            case IlluminantObserverEnum.F2Ten:
                return IlluminantObserverDtoEnum.F2Ten;

            case IlluminantObserverEnum.F7Two:
                return IlluminantObserverDtoEnum.F7Two;

            case IlluminantObserverEnum.F7Ten:
                return IlluminantObserverDtoEnum.F7Ten;

            case IlluminantObserverEnum.F11Two:
                return IlluminantObserverDtoEnum.F11Two;

            case IlluminantObserverEnum.F11Ten:
                return IlluminantObserverDtoEnum.F11Ten;

            case IlluminantObserverEnum.NaTwo:
                return IlluminantObserverDtoEnum.NaTwo;

            case IlluminantObserverEnum.NaTen:
                return IlluminantObserverDtoEnum.NaTen;

            // Na and Ul30 are mapped by name like the rest. The remaining cases below cover the
            // LED and Horizon members.
            case IlluminantObserverEnum.Ul30Two:

                return IlluminantObserverDtoEnum.Ul30Two;

            case IlluminantObserverEnum.Ul30Ten:

                return IlluminantObserverDtoEnum.Ul30Ten;

            // The LED cases list Ten before Two, matching the order used in ToComputeEnum.
            case IlluminantObserverEnum.LedB1Ten:
                
                return IlluminantObserverDtoEnum.LedB1Ten;

            case IlluminantObserverEnum.LedB1Two:

                return IlluminantObserverDtoEnum.LedB1Two;

            case IlluminantObserverEnum.LedB2Ten:

                return IlluminantObserverDtoEnum.LedB2Ten;

            case IlluminantObserverEnum.LedB2Two:

                return IlluminantObserverDtoEnum.LedB2Two;

            case IlluminantObserverEnum.LedB3Ten:

                return IlluminantObserverDtoEnum.LedB3Ten;

            case IlluminantObserverEnum.LedB3Two:

                return IlluminantObserverDtoEnum.LedB3Two;

            case IlluminantObserverEnum.LedB4Ten:

                return IlluminantObserverDtoEnum.LedB4Ten;

            case IlluminantObserverEnum.LedB4Two:

                return IlluminantObserverDtoEnum.LedB4Two;

            case IlluminantObserverEnum.LedB5Ten:

                return IlluminantObserverDtoEnum.LedB5Ten;

            case IlluminantObserverEnum.LedB5Two:

                return IlluminantObserverDtoEnum.LedB5Two;

            case IlluminantObserverEnum.LedBh1Ten:

                return IlluminantObserverDtoEnum.LedBh1Ten;

            case IlluminantObserverEnum.LedBh1Two:

                return IlluminantObserverDtoEnum.LedBh1Two;

            case IlluminantObserverEnum.LedRgb1Ten:

                return IlluminantObserverDtoEnum.LedRgb1Ten;

            case IlluminantObserverEnum.LedRgb1Two:

                return IlluminantObserverDtoEnum.LedRgb1Two;

            case IlluminantObserverEnum.LedV1Ten:

                return IlluminantObserverDtoEnum.LedV1Ten;

            case IlluminantObserverEnum.LedV1Two:

                return IlluminantObserverDtoEnum.LedV1Two;

            case IlluminantObserverEnum.LedV2Ten:

                return IlluminantObserverDtoEnum.LedV2Ten;

            case IlluminantObserverEnum.LedV2Two:

                return IlluminantObserverDtoEnum.LedV2Two;

            // HorizonTen and HorizonTwo close the list, giving the same 44 names as the first
            // switch.
            case IlluminantObserverEnum.HorizonTen:

                return IlluminantObserverDtoEnum.HorizonTen;

            case IlluminantObserverEnum.HorizonTwo:

                return IlluminantObserverDtoEnum.HorizonTwo;

            default:

                // Any IlluminantObserverEnum value without a case, whether an unnamed integer or a
                // member added later, throws here with the parameter name, the integer value and
                // the enum type.
                throw new InvalidEnumArgumentException(nameof(computeEnum), (int)computeEnum, typeof(IlluminantObserverEnum));
        }
    }
}

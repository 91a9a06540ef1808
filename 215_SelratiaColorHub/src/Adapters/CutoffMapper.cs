/*
 * Translates measurement cutoff modes between the API DTO enum and the colour domain enum. The
 * seven named modes match one to one, so a round trip returns the same mode.
 */
using Selratia.ColorHub.Abstractions.Enums;
using CutoffEnum = Selratia.ColorHub.Domain.ColorAggregate.Cutoff;
using CutoffDtoEnum = Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum;

namespace Selratia.ColorHub.Adapters;

public static class CutoffMapper
{
    /// <summary>
    /// Any value outside the seven named members, such as an integer cast to the enum, throws
    /// ArgumentOutOfRangeException instead of falling back to a default.
    /// </summary>
    public static CutoffEnum Map(CutoffDtoEnum cutoff) =>
        cutoff switch
        {
            CutoffDtoEnum.M0 => CutoffEnum.M0,
            CutoffDtoEnum.M1 => CutoffEnum.M1,
            CutoffDtoEnum.M2 => CutoffEnum.M2,
            CutoffDtoEnum.M3 => CutoffEnum.M3,
            CutoffDtoEnum.M2_400 => CutoffEnum.M2_400,
            CutoffDtoEnum.M2_420 => CutoffEnum.M2_420,
            CutoffDtoEnum.M2_460 => CutoffEnum.M2_460,
            _ => throw new ArgumentOutOfRangeException(nameof(cutoff), cutoff, null)
        };

    /// <summary>
    /// This direction is the exact mirror of the one above and throws the same way on unnamed
    /// values.
    /// </summary>
    public static CutoffDtoEnum Map(CutoffEnum cutoff) =>
        cutoff switch
        {
            CutoffEnum.M0 => CutoffDtoEnum.M0,
            CutoffEnum.M1 => CutoffDtoEnum.M1,
            CutoffEnum.M2 => CutoffDtoEnum.M2,
            CutoffEnum.M3 => CutoffDtoEnum.M3,
            CutoffEnum.M2_400 => CutoffDtoEnum.M2_400,
            CutoffEnum.M2_420 => CutoffDtoEnum.M2_420,
            CutoffEnum.M2_460 => CutoffDtoEnum.M2_460,
            _ => throw new ArgumentOutOfRangeException(nameof(cutoff), cutoff, null)
        };
}

/*
 * Lists illuminant and observer combinations as single values, each member naming an illuminant
 * followed by a Two or Ten suffix. Values are implicit, 0 to 69 in declaration order, so only
 * appending after Unknown keeps every existing integer unchanged.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum IlluminantObserverEnum
{
    /// <summary>
    /// D50Two is 0, so default(IlluminantObserverEnum) is this pair and not Unknown.
    /// </summary>
    [Display(Name = nameof(D50Two))] D50Two,
    [Display(Name = nameof(D50Ten))] D50Ten,
    [Display(Name = nameof(D55Two))] D55Two,
    [Display(Name = nameof(D55Ten))] D55Ten,
    [Display(Name = nameof(D65Two))] D65Two,
    /// <summary>
    /// The two UV-cut members sit between D65Two and D65Ten, which places D65Two at 4 and D65Ten at
    /// 7.
    /// </summary>
    [Display(Name = nameof(D65UvCutTwo))] D65UvCutTwo,
    [Display(Name = nameof(D65UvCutTen))] D65UvCutTen,
    [Display(Name = nameof(D65Ten))] D65Ten,
    [Display(Name = nameof(D75Two))] D75Two,
    [Display(Name = nameof(D75Ten))] D75Ten,
    [Display(Name = nameof(ATwo))] ATwo,
    [Display(Name = nameof(ATen))] ATen,
    [Display(Name = nameof(CTwo))] CTwo,
    [Display(Name = nameof(CTen))] CTen,
    [Display(Name = nameof(F2Two))] F2Two,
    [Display(Name = nameof(F2Ten))] F2Ten,
    [Display(Name = nameof(F7Two))] F7Two,
    [Display(Name = nameof(F7Ten))] F7Ten,
    [Display(Name = nameof(F11Two))] F11Two,
    [Display(Name = nameof(F11Ten))] F11Ten,
    [Display(Name = nameof(NaTwo))] NaTwo,
    [Display(Name = nameof(NaTen))] NaTen,
    [Display(Name = nameof(Ul30Two))] Ul30Two,
    [Display(Name = nameof(Ul30Ten))] Ul30Ten,
    /// <summary>
    /// From here each pair lists Ten before Two, so the parity of a value does not reveal the
    /// observer: before this point Two members are even (D50Two is 0), after it they are odd
    /// (LedB1Two is 25).
    /// </summary>
    [Display(Name = nameof(LedB1Ten))] LedB1Ten,
    [Display(Name = nameof(LedB1Two))] LedB1Two,
    [Display(Name = nameof(LedB2Ten))] LedB2Ten,
    [Display(Name = nameof(LedB2Two))] LedB2Two,
    [Display(Name = nameof(LedB3Ten))] LedB3Ten,
    [Display(Name = nameof(LedB3Two))] LedB3Two,
    [Display(Name = nameof(LedB4Ten))] LedB4Ten,
    [Display(Name = nameof(LedB4Two))] LedB4Two,
    [Display(Name = nameof(LedB5Ten))] LedB5Ten,
    [Display(Name = nameof(LedB5Two))] LedB5Two,
    [Display(Name = nameof(LedBh1Ten))] LedBh1Ten,
    [Display(Name = nameof(LedBh1Two))] LedBh1Two,
    [Display(Name = nameof(LedRgb1Ten))] LedRgb1Ten,
    [Display(Name = nameof(LedRgb1Two))] LedRgb1Two,
    [Display(Name = nameof(LedV1Ten))] LedV1Ten,
    [Display(Name = nameof(LedV1Two))] LedV1Two,
    [Display(Name = nameof(LedV2Ten))] LedV2Ten,
    [Display(Name = nameof(LedV2Two))] LedV2Two,
    [Display(Name = nameof(Ud1Ten))] Ud1Ten,
    [Display(Name = nameof(Ud1Two))] Ud1Two,
    [Display(Name = nameof(Ud2Ten))] Ud2Ten,
    [Display(Name = nameof(Ud2Two))] Ud2Two,
    [Display(Name = nameof(HorizonTen))] HorizonTen,
    [Display(Name = nameof(HorizonTwo))] HorizonTwo,
    [Display(Name = nameof(D60Ten))] D60Ten,
    [Display(Name = nameof(D60Two))] D60Two,
    [Display(Name = nameof(F10Ten))] F10Ten,
    [Display(Name = nameof(F10Two))] F10Two,
    [Display(Name = nameof(F12Ten))] F12Ten,
    [Display(Name = nameof(F12Two))] F12Two,
    [Display(Name = nameof(F1Ten))] F1Ten,
    [Display(Name = nameof(F1Two))] F1Two,
    [Display(Name = nameof(F3Ten))] F3Ten,
    [Display(Name = nameof(F3Two))] F3Two,
    [Display(Name = nameof(F4Ten))] F4Ten,
    [Display(Name = nameof(F4Two))] F4Two,
    [Display(Name = nameof(F5Ten))] F5Ten,
    [Display(Name = nameof(F5Two))] F5Two,
    [Display(Name = nameof(F6Ten))] F6Ten,
    [Display(Name = nameof(F6Two))] F6Two,
    [Display(Name = nameof(F8Ten))] F8Ten,
    [Display(Name = nameof(F8Two))] F8Two,
    [Display(Name = nameof(F9Ten))] F9Ten,
    [Display(Name = nameof(F9Two))] F9Two,
    /// <summary>
    /// HorizonFive has no Two/Ten partner and takes 68, after the last pair.
    /// </summary>
    [Display(Name = nameof(HorizonFive))] HorizonFive,
    /// <summary>
    /// Unknown is 69, the highest value, and not the default.
    /// </summary>
    [Display(Name = nameof(Unknown))] Unknown,
}

/*
 * Pairs an illuminant with a 2 or 10 degree standard observer, one member per combination,
 * numbered 0 through 49.
 */
namespace Selratia.ColorHub.Abstractions.Enums;

public enum IlluminantObserverDtoEnum
{
    D50Two = 0,
    D50Ten = 1,
    D55Two = 2,
    D55Ten = 3,
    D65Two = 4,
    D65UvCutTwo = 5,
    D65UvCutTen = 6,
    D65Ten = 7,
    D75Two = 8,
    D75Ten = 9,
    ATwo = 10,
    ATen = 11,
    CTwo = 12,
    CTen = 13,
    F2Two = 14,
    F2Ten = 15,
    F7Two = 16,
    F7Ten = 17,
    F11Two = 18,
    F11Ten = 19,
    NaTwo = 20,
    NaTen = 21,
    Ul30Two = 22,
    Ul30Ten = 23,
    /// <summary>
    /// From here on, Ten comes before Two, so parity cannot tell which observer a value uses.
    /// </summary>
    LedB1Ten = 24,
    LedB1Two = 25,
    LedB2Ten = 26,
    LedB2Two = 27,
    LedB3Ten = 28,
    LedB3Two = 29,
    LedB4Ten = 30,
    LedB4Two = 31,
    LedB5Ten = 32,
    LedB5Two = 33,
    LedBh1Ten = 34,
    LedBh1Two = 35,
    LedRgb1Ten = 36,
    LedRgb1Two = 37,
    LedV1Ten = 38,
    LedV1Two = 39,
    LedV2Ten = 40,
    LedV2Two = 41,
    HorizonTen = 42,
    HorizonTwo = 43,
    /// <summary>
    /// Implicit values 44 to 49; adding a member above them shifts them.
    /// </summary>
    D93_2, D93_10, TL83_2, TL83_10, III_B_2, III_B_10 // values the Cq exchange mappers convert
}

namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

/// <summary>
/// Names pair an illuminant with an observer, Ten or Two. Values are explicit, so new members must
/// use new numbers rather than renumber existing ones.
/// </summary>
public enum IlluminantObserverType
{
    D65Ten = 0,
    D50Ten = 1,
    D55Ten = 2,
    D75Ten = 3,
    D65Two = 4,
    D50Two = 5,
    D55Two = 6,
    D75Two = 7,
    D65UvCutTwo = 8,
    D65UvCutTen = 9,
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
    D65Uv420, // used by 025_SelratiaProduceProductionAssessm
}

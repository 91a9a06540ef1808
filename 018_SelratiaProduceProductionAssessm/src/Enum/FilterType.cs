/*
 * Measurement filter kinds, with Undefined as 0 and explicit values 1 to 8.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum FilterType
{
    Undefined = 0,

    M0 = 1,
    M1 = 2,
    M2 = 3,
    M3 = 4,

    Wildcard = 5,
    M2_400 = 6,
    M2_420 = 7,
    M2_460 = 8
}

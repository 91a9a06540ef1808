/*
 * Price formulation bases; Undefined is 0 and FixedPart is 3.
 */
namespace Selratia.Domain.Constants;

public enum PriceCalculationFormulation
{
    Undefined,
    Gravimetric,
    Volumetric,
    FixedPart,
}

/*
 * Three price calculation algorithms, implicitly numbered 0 to 2.
 */
namespace Selratia.Domain.Constants;

public enum PriceCalculationAlgorithm
{
    Mathematical,
    PriceGroup,
    LookupPriceGroup,
}

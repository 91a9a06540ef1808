/*
 * Two density units, mass per cubic metre (0, the default) or mass per litre.
 */
namespace Selratia.Compute.Abstractions.Enums;

public enum DensityUnitEnum
{
    KilogramPerCubicMeter,
    KilogramPerLiter,
}

/*
 * Thickness units from metre to micrometre; Meter is 0 and the default.
 */
namespace Selratia.Compute.Abstractions.Enums;

public enum ThicknessUnitEnum
{
    Meter,
    Millimeter,
    Micrometer,
}

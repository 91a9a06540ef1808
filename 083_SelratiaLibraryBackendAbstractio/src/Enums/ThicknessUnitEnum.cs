/*
 * Thickness units numbered implicitly from 0 in declaration order.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum ThicknessUnitEnum
{
    millimeter,
    microns,
    inches,
    mils,
    g_m2,
    cm3pm2,
    bcm
}

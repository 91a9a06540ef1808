/*
 * Thickness units; 0 to 6 match Result.Enums.CQThicknessUnitEnum, and MIL_x_100 through MIL3 take
 * 7 to 11 implicitly.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;
 
namespace Selratia.Produce.Cq.Entities.Common.Enums
{
    public enum CQTHICKNESS_UNITEnum
    {
        millimeter = 0,
        microns = 1,
        inches = 2,
        mils = 3,
        g_m2 = 4,
        cm3pm2 = 5,
        bcm = 6,
        MIL_x_100, GRAMS_PER_SQUARE_FOOT, MIL4, MIL2, MIL3 // values the Cq exchange mappers convert
    }
}

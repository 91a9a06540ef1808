/*
 * Seven thickness units whose names and values, 0 to 6, match the start of CQTHICKNESS_UNITEnum.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

namespace Selratia.Produce.Cq.Entities.Result.Enums
{
    /// <summary>
    /// Unit used for sample thickenss
    /// </summary>
    public enum CQThicknessUnitEnum
    {
        millimeter = 0,
        microns = 1,
        inches = 2,
        mils = 3,
        g_m2 = 4,
        cm3pm2 = 5,
        bcm = 6
    }
}

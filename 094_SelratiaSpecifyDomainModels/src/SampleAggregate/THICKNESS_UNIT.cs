namespace Selratia.Specify.Domain.Models.SampleAggregate;

/// <summary>
/// millimeter = 0 matches ThicknessUnit.Default().
/// </summary>
public enum THICKNESS_UNIT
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

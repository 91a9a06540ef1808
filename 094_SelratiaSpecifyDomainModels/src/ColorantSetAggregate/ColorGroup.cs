namespace Selratia.Specify.Domain.Models.ColorantSetAggregate;

/// <summary>
/// None is 0, so default(ColorGroup) is None.
/// </summary>
public enum ColorGroup
{
   None = 0,

   Yellow = 1,

   Orange = 2,

   Brown = 3,

   Red = 4,

   Purple = 5,

   Blue = 6,

   Green = 7,

   Black = 8,

   White = 9,
   Magenta, Cyan, Special, // values the Cq exchange mappers convert
   PROCESS,
   Effect,
   Pigment,
   High, Low, DarkRedYellow, StandardRedYellow, DeepRedYellow, YellowGreenOrangeBrown,
   Base,
   GoldSilver, PearlescentPigments,
   GENERIC,
   Binder, // The colorant set editor forces a new ingredient as the default binder
}

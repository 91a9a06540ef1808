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
   // used by the factories of 198_SelratiaBiz
   PROCESS,
   Effect,
   Pigment,
   // used by 066_SelratiaComputation
   High, Low, DarkRedYellow, StandardRedYellow, DeepRedYellow, YellowGreenOrangeBrown,
   // used by 044_SelratiaComputationMatching
   Base,
   GoldSilver, PearlescentPigments, // used by 197_Selratia
   // used by 149_SelratiaUI
   GENERIC,
   Binder, // used by 130_Selratia (the colorant set editor forces a new ingredient as the default binder)
}

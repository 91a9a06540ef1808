/*
 * Ingredient types start at 1, so the default value 0 has no name; Base to InkPaste take 10 to 15,
 * and each use warns as obsolete.
 */
#region Using Directives

using System;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{
    [Obsolete("Use IngredientClassification")]
    public enum CQIngredientTypeEnum
    {
        Binder = 1,
        Colorant = 2,
        Additive = 3,
        Effectpigment = 4,
        Leftover = 5,
        Solvent = 6,
        Hardener = 7,
        TechBinder = 8,
        InkmatchLeftover = 9,
        Base, Mastermix, GivenMasterbatch, Solid, PrInk, InkPaste // values the Cq exchange mappers convert
    }
}

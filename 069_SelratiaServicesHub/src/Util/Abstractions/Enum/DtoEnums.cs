/*
 * Integer-backed DTO enums for color groups, cutoff settings, ingredient types, recipe quality and
 * units; explicit values fix the numbers, and members without one take the previous value plus
 * one.
 */
namespace Selratia.Services.Hub.Util.Abstractions.Enum
{
    public enum ColorGroupDtoEnum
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
        White = 9
    }

    public enum CutoffDtoEnum
    {
        M0 = 0,
        M1 = 1,
        M2 = 2,
        M3 = 3,
        M2_400 = 4,
        M2_420 = 5,
        M2_460 = 6,
        /// <summary>
        /// These continue after M2_460 = 6, so None is 7 and _590Blank is 13.
        /// </summary>
        None, SixteenHz, ThirtyHz, TwentyHz, _490Blank, _540Blank, _590Blank,
    }

    public enum IngredientTypeDtoEnum
    {
        Binder = 1,
        Colorant = 2,
        Additive = 3,
        Effectpigment = 4,
        Leftover = 5,
        Solvent = 6,
        Hardener = 7,
        TechBinder = 8
    }

    public enum RecipeQualityDtoEnum
    {
        Calculated = 0,
        Engineered = 1,
        Commit, Reference,
    }

    public enum UnitDtoEnum
    {
        Kg = 1,
        Gramm = 2,
        Liter = 3,
        Percent, Volume, Weight,
    }
}

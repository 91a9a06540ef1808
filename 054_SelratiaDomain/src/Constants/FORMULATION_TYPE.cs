namespace Selratia.Domain.Constants
{
    /// <summary>
    /// How a recipe's amounts are expressed. The values are stored as integers (recipes, formulation
    /// parameters, colorant sets, dispensers), so they must not change.
    /// </summary>
    public enum FORMULATION_TYPE
    {
        Solid = 0,
        Weight = 1,
        Volume = 2,
        Masterbatch = 3,
        Concentrate = 4,
        PigmentRatio = 5,
        Shots = 6,
        DIGITAL, DIGITAL_AND_GRAMS, DIGITAL_AND_PERCENTAGE, GRAMS_ONLY, GRAMS_AND_PERCENTAGE, PERCENTAGE_ONLY, STANDARD, GIVEN_MASTERBATCH, ANILOX, THIN_FILM, PrProcess, CALCULATEDMASTERBATCH, // values the Cq exchange mappers convert
        PIGMENT,
        Correction,
        LIQUID,
        DeltaE, ColorBase, ColorMatch, RelDeltaE, Bronzing, WhiteBasis, MultiColor,
        Formulation, Can, BatchWeight, MVC, SVC, MEASURED, SOLVENT_BORNE, PowderCoating, PlasticColoration, LiquidCoating, LiquidPlasticColoration, MasterbatchPlasticColoration, MasterbatchPowderCoatings, DosageLimited, PARTIAL_FORMULATION, BATCH_FROM_BINDER_AND_PIGMENTS, MIXING,
        MixingScheme, CmyWeight,
        FIXED_PART_TINTING, RECIPE,
        BATCH,
        Classical_Added,
        BINDER_SOLUTION, COLOR_PASTE, BATCH_ADDITION, UNDEFINED, DEFAULT, VOLUME_TO_SURFACE, TONE_AND_MODIFICATION,
        SOLIDS_ONLY, Manual,
        SOLVENT, POWDER, ASSISTANCE, BASE, LIQUID_CONTAINER,
        NORMAL, TINTOLINE, // used by the PrismaPro dispenser driver (TINTOLINE is its amount unit id 1)
        FACTOR, PARTS, // Universal Batching System: recipes as factors / parts
        PRECISION, // The DRADETEC window's default formulation type
        Additive, BASE_INK_TYPE, COATING_FORMULATION_TYPE, FORMULATION_TYPE_QUANTITY, FT_CIEATB_CONCENTRATE, FT_CIEATB_MASTERBATCH, FT_PERCENT, HEAVY_FORMULATION_TYPE, LATEX_HEAVY_FORMULATION_TYPE, MASTER, MASTERBATCH6L, NO_CALCULATE, ORTHO, PASTE, PLAIN, WEIGHT_VOLUME, XRAY_FORMULATION_TYPE,
        SINGLE, FT_REFLECTANCE, // used by the colorant set administration (calibration samples of another version's sets: binder derived / binder fixed at 100)
    }
}

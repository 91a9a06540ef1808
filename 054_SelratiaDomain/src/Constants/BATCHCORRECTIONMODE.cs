namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Batch correction mode.
    /// Manual enable of colorants in production sheet.
    /// Some modes need a colorant value guess.
    /// </summary>
    public enum BatchCorrectionMode
    {
        /// <summary>
        /// No batch correction.
        /// </summary>
        NoBatchCorrection = 0,
        /// <summary>
        /// Allows manual addition of black,white and colorants. No binder. Amounts are edited manual.
        /// Feature for pigment-only, or paste like colorants.
        /// </summary>
        PigmentAdditionOnly = 1,
        /// <summary>
        /// Allows manual addition of black,white and colorants, and stepless concentration ratio - binder.
        /// Feature for paste like colorants, with additional binder. Requires host down lot batch guess.
        /// </summary>
        PigmentAndBinderAllowed = 2,
        /// <summary>
        /// Autocorrection is performed. Some ingredients must be addressed for the business system,
        /// while the initial formula is based and adjusted to achieve the desired LAB value. 
        /// The initial colorant must be guessed on base of the target weight. 
        /// Only black, white and Colorants can be changed in production recipe - without binder.
        /// </summary>
        BatchAbsoluteWithoutBinder = 3,

        /// <summary>
        /// Same feature as <see cref="BatchAbsoluteWithoutBinder"/>, but with the option to add binder in user interface.
        /// Requires host down lot batch guess. 
        /// </summary>
        BatchAbsoluteWithBinder = 4,
        /// <summary>
        /// The base recipe for execution will be updated when measurement is transferred with the metric to adjust.
        /// All plain colorants can be adjusted.
        /// </summary>
        SingleInspectionLot = 5,
        /// <summary>
        /// The base recipe for execution will be updated when measurement is transferred with the metric to adjust.
        /// All plain colorants can be adjusted. Binder is not allowed.
        /// </summary>
        SingleInspectionLotWithoutBinder = 6,
        /// <summary>
        /// Correction of already dispensed ratio recipe. Recipe Correction Mode.
        /// Binder can't be added.
        /// </summary>
        RecipeCorrection = 7,
        Recipe, GivenNumberPigment, MaximumNumberPigments, BestPossibleNumberPigments, MinimalNumberPigments, ParticularPigmentAsTopUp, Normal, StandardRecipe, // values the Cq exchange mappers convert
        On, Extended, FixedFormulation, ScientificEngine, FROM_SCRATCH,
        Off,
        MIXED_COLOR_PASTE, ABSOLUTE_COLOR, ScientificEngineRecipe,
        Absolute,
        BATCH_CORR_AUTO, BATCH_CORR_AUTO_WITHOUT_BINDER, BATCH_CORR_RELATIVE, BATCH_CORR_RELATIVE_WITHOUT_BINDER, BINDER, BOTH_BINDERS_AND_LEFT_OVERS, ConcentrationBase, FIXED_BATCH_OTHER_ADDITIVES, NoBatchCorrectionNew, WithFixedBaseColorAndWithKeepingRatios,
    }
}

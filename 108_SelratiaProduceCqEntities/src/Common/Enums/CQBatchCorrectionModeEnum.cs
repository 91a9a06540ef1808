/*
 * Lists batch correction modes, numbered 0 to 7 explicitly and then implicitly onward.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    public enum CQBatchCorrectionModeEnum
    {
        NoBatchCorrection = 0,
        PigmentAdditionOnly = 1,
        PigmentAndBinderAllowed = 2,
        BatchAbsoluteWithoutBinder = 3,
        BatchAbsoluteWithBinder = 4,
        SingleInspectionLot = 5,
        SingleInspectionLotWithoutBinder = 6,
        RecipeCorrection = 7,
        /// <summary>
        /// These continue from RecipeCorrection = 7: Recipe is 8 and StandardRecipe 15, and the
        /// next line runs from Batch = 16 to SkipTotalIfBelowPredicted = 21.
        /// </summary>
        Recipe, GivenNumberPigment, MaximumNumberPigments, BestPossibleNumberPigments, MinimalNumberPigments, ParticularPigmentAsTopUp, Normal, StandardRecipe, // values the Cq exchange mappers convert
        Batch, Total, SkipBatchIfBelowSampling, SkipTotalIfBelowSampling, SkipBatchIfBelowPredicted, SkipTotalIfBelowPredicted,
    }

}

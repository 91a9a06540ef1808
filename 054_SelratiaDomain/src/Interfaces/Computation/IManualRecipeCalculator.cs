/*
 * Declares two recipe computations for manual input, both returning a list of IntermediateResult.
 * Both take a colorant set, concentration factors, visibilities, a substrate, two exposed colorant
 * sets and a cancellation token. PredictRecipe starts from a Result and an ink-match flag. Match
 * starts from a Recipe with a SpectrumCondition, plus flags for relative-unit input and
 * batch-correction permission.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Computation;

public interface IManualRecipeCalculator
{
    List<IntermediateResult> PredictRecipe(
        Result manualRecipeInput,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        Substrate substrate,
        ColorantSet exposedColorantSet1,
        ColorantSet exposedColorantSet2,
        bool isInkMatch,
        CancellationToken cancellationToken);

    List<IntermediateResult> Match(
        Recipe recipeInput,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        bool isInputInRelativeUnits,
        bool hasPermissionForBatchCorrectionAbsolute,
        Substrate substrate,
        ColorantSet exposedColorantSet1,
        ColorantSet exposedColorantSet2,
        CancellationToken cancellationToken);
}

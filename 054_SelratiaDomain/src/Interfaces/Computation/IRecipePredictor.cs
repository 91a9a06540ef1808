/*
 * Declares one prediction call that updates a recipe for a spectrum condition and a colorant set
 * and returns a list of intermediate results.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Computation;

public interface IRecipePredictor
{
    /// <summary>
    /// Unlike the corrector methods, this takes no substrate. It takes visibilities as a second
    /// Ingredient_UserGroup_Price list, plus an isInkMatch flag.
    /// </summary>
    List<IntermediateResult> UpdatePredictedRecipe(Recipe recipe, SpectrumCondition spectrumCondition,
        ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        bool hasPermissionForBatchCorrectionAbsolute, bool isInkMatch, CancellationToken cancellationToken);

}

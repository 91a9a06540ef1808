using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Input for recipe correction prediction.
    /// </summary>
    public record CorrectionInputDto(TargetDto target,
                                     CorrectionModeDto correction_mode,
                                     List<SePhysicalSampleDto> physical_samples,
                                     IngredientSetDto ingredient_set,
                                     RecipeConstraintsDto recipe_constraints);
}

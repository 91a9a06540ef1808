/*
 * Immutable request that carries one target sample, a substrate, lists of pigments, lights and
 * keys, a prediction model, an ingredient combination list, and a requested recipe count.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record CombinatoricsSeRequest(
    ColibriTargetSampleDto Target,
    List<ColibriPigmentDto> Pigments,
    ColibriMeasuredSubstrateDto Substrate,
    List<LightDto> Lights,
    PredictionModel Model,
    int RequestedRecipes,
    List<ExpertKeyDto> Keys,
    CombiListDto IngredientCombiList
)
{
}

/*
 * Positional record that wraps a single recipe prediction input DTO and compares by value.
 */
namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PredictRecipeSeRequest(ColibriRecipePredictionInputDto RecipePredictionInput);

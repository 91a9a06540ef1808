/*
 * Groups a prediction model, format code, components, component and ingredient units, densities
 * and ingredients into one immutable record.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriIngredientSetDto(
    PredictionModel Model,
    int Format,
    List<ColibriComponentDto> Components,
    Unit ComponentUnit,
    Unit IngredientUnit,
    double[] Densities,
    List<IngredientDto> Ingredients
);

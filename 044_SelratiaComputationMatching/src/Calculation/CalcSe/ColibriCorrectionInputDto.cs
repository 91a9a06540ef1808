/*
 * Gathers one correction run's inputs: target, correction mode, measured physical samples,
 * ingredient set and recipe constraints.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriCorrectionInputDto(
    ColibriTargetDto Target,
    CorrectionModeDto CorrectionMode,
    List<ColibriSePhysicalSampleDto> PhysicalSamples,
    ColibriIngredientSetDto IngredientSet,
    RecipeConstraintsDto RecipeConstraints
);

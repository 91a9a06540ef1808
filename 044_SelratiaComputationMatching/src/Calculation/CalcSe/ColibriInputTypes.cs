/*
 * Records that bundle the inputs for optical data calculation, recipe calculation and recipe
 * prediction. Most of them wrap a scientific engine DTO unchanged and add a
 * BandpassCorrectedState, so the correction state travels with the wrapped object.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;
using System.Collections.Generic;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
/// Substrates use the wrapped type so each keeps its own bandpass state, while components and
/// calibration samples are passed in their own list types.
/// </summary>
public record ColibriOpticalDataCalculationInputDto(
    OpticalDataCalculationConfigDto Config,
    List<ColibriCalibrationSampleDto> CalibrationSamples,
    List<PigmentConfigDto> Components,
    List<ColibriMeasuredSubstrateDto> Substrates,
    LightDto Light,
    List<ColibriSkippedIngredientWarningDto> SkippedIngredients);

/// <summary>
/// Each wrapper from here on holds exactly one engine DTO plus its bandpass correction state and
/// nothing else.
/// </summary>
public record ColibriMeasuredSubstrateDto(
    MeasuredSubstrateDto MeasuredSubstrateDto,
    BandpassCorrectedState BandpassCorrected);

public record ColibriOpticalDataPigmentInputDto(
    OpticalDataPigmentInputDto OpticalDataPigmentInputDto,
    BandpassCorrectedState BandpassCorrected);

public record ColibriPhysicalSampleDto(
    PhysicalSampleDto PhysicalSampleDto,
    BandpassCorrectedState BandpassCorrected);

public record ColibriPigmentDto(
    PigmentDto PigmentDto,
    BandpassCorrectedState BandpassCorrected);

public record ColibriPigmentOpticalDataDto(
    PigmentOpticalDataDto PigmentOpticalDataDto,
    BandpassCorrectedState BandpassCorrected);

public record ColibriSePhysicalSampleDto(
    SePhysicalSampleDto SePhysicalSampleDto,
    BandpassCorrectedState BandpassCorrected);

public record ColibriSeSpectrumDto(
    SpectrumDto SpectrumDto,
    BandpassCorrectedState BandpassCorrected);

/// <summary>
/// An ingredient left out of the optical data calculation; it does not go to the engine but is
/// handed back with the response.
/// </summary>
public record ColibriSkippedIngredientWarningDto(
    System.Guid IngredientOid,
    string Name,
    Selratia.Domain.ColibriWarning ColibriWarning);

/// <summary>
/// Takes candidate ingredient combinations, whereas the prediction input below takes given recipes;
/// the target, amount, ingredient set and constraints appear in both.
/// </summary>
public record ColibriRecipeCalculationInputDto(
    List<IngredientCombinationDto> IngredientCombinations,
    ColibriTargetDto Target,
    AbsoluteValueConstraintDto TargetIngredientAmount,
    ColibriIngredientSetDto IngredientSet,
    RecipeConstraintsDto RecipeConstraints);

public record ColibriRecipePredictionInputDto(
    List<RecipeIngredientsDto> Recipes,
    ColibriTargetDto Target,
    AbsoluteValueConstraintDto TargetIngredientAmount,
    ColibriIngredientSetDto IngredientSet,
    RecipeConstraintsDto RecipeCconstraints);

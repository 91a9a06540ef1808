using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ScientificEngine.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Interface for all the calculations needed for a colorant set.
/// </summary>
public interface IOpticalDataCalculator
{
    /// <summary>
    /// Calculate optical data of all ingredients for a specific spectrum condition
    /// </summary>
    /// <returns>Warnings from the calculation</returns>
    IList<ColibriWarning> NewCalculateAllOpticalData(
        ColorantSet colorantSet,
        bool volumetric,
        SpectrumCondition spectrumCondition);

    /// <summary>
    /// Calculate optical data for every ingredient in the colorant set with calibration samples
    /// </summary>
    /// <returns>Warnings from the calculation</returns>
    IList<ColibriWarning> CalculateAllOpticalData(
        ColorantSet colorantSet,
        bool volumetric,
        IProgress<ProgressInformation> progress);

    /// <summary>
    /// Calculate optical data of one ingredient with specific spectrum conditions
    /// </summary>
    /// <returns>Warnings from the calculation</returns>
    IList<ColibriWarning> CalculateIngredientOpticalDataWithSpecificSpectrumConditions(
        ColorantSet colorantSet,
        Guid ingredientOidInColorantSet,
        IList<SpectrumCondition> spectrumConditions,
        IProgress<ProgressInformation> progress);

    /// <summary>
    /// Returns each spectrum condition of the ingredient only once.
    /// </summary>
    IList<SpectrumCondition> CollectDistinctSpectrumConditions(Ingredient ingredient);

    /// <summary>
    /// Run optical data calculation.
    /// </summary>
    /// <param name="colorantSet">Colorantset</param>
    /// <param name="backings">A list of backings for which to calculate optical data.</param>
    /// <param name="ingredientOid">The selected ingredient Oid</param>
    /// <param name="updateColorPreview">Update the color preview</param>
    /// <param name="spectrumConditionsRow">The spectrum condition for which to calculate optical data.</param>
    /// <param name="opticalDataMode">
    /// Calculation mode: OPTICAL_DATA_MODE.CALIBRATION_SINGLE_ONLY (only calculate defined ingredient - requires calibration sample), or
    /// OPTICAL_DATA_MODE.CALIBRATION_ALL (recalculate all ingredients - requires calibration samples)
    /// </param>
    /// <param name="useInitCalcTrick">Enable or disable the usage of the 21/22 trick.</param>
    /// <param name="scientificEngineModel">Provide the parameter model for TDH/PUBLIC_SPECTRAL</param>
    /// <param name="volumetric">
    /// Whether the calculation operates on individual intermediate results
    /// or on the aggregate of all intermediate results.
    /// </param>
    /// <param name="progress">An IProgress object for status reporting.</param>
    IList<ColibriWarning> Calculate(
        ColorantSet colorantSet,
        IList<Substrate> backings,
        Guid ingredientOid,
        bool updateColorPreview,
        SpectrumCondition spectrumConditionsRow,
        OPTICAL_DATA_MODE opticalDataMode,
        bool useInitCalcTrick,
        ScientificEngineModel scientificEngineModel,
        bool volumetric,
        IProgress<ProgressInformation> progress);

    /// <summary>
    /// Reads the optical data of one ingredient for one spectrum condition and model.
    /// </summary>
    OpticalData GetOpticalData(
        Ingredient ingredient,
        SpectrumCondition spectrumCondition,
        ScientificEngineModel scientificEngineModel,
        bool volumetric);

    /// <summary>
    /// Stores a calculated optical data result into the colorant set for the given condition and
    /// model.
    /// </summary>
    void UpdateOpticalData(
        ColorantSet colorantSet,
        bool volumetric,
        OpticalDataCalculationResultDto opticalDataResult,
        SpectrumCondition spectrumCondition,
        ScientificEngineModel scientificEngineModel);
}

/*
 * Declares the engine-facing contracts used by matching. ISelratiaCalc exposes each
 * scientific-engine operation as one method that takes a request object and returns a response,
 * plus a text description of the implementation. ITable5ToTable6Adjuster turns wrapper DTOs into
 * engine DTOs, and ISelratiaTargetColor lets a color report its bandpass-corrected state and
 * convert itself to an ITargetColor. AbsoluteBatchCalculator calls Solids and then Recipe, reading
 * is_error, error.error_message and result from each response's Result.
 */
using System.Collections.Generic;
using Selratia.ScientificEngine.Abstractions;


namespace Selratia.Computation.Matching.Calculation.CalcSe
{
    /// <summary>
    /// Implementations are obtained through the object factory, as AbsoluteBatchCalculator does
    /// with factory.Create&lt;ISelratiaCalc&gt;().
    /// </summary>
    public interface ISelratiaCalc
    {
        OpticalDataSeResponse OpticalData(OpticalDataSeRequest opticalDataSeRequest);
        OpticalDataV2SeResponse OpticalDataV2(OpticalDataV2SeRequest opticalDataV2SeRequest);

        PredictSeResponse Predict(PredictSeRequest predictSeRequest);
        AllOpticalDataSeResponse AllOpticalData(AllOpticalDataSeRequest allOpticalDataSeRequest);
        BatchSeResponse Batch(BatchSeRequest batchSeRequest);
        /// <summary>
        /// The batch calculator sends paste amounts here and writes result.concentration into the
        /// target sample before predicting.
        /// </summary>
        SolidsSeResponse Solids(SolidsSeRequest solidsSeRequest);
        CombinatoricsSeResponse Combinatorics(CombinatoricsSeRequest combinatoricsSeRequest);
        PigmentColorsSeResponse PigmentColors(PigmentColorsSeRequest pigmentColorsSeRequest);

        /// <summary>
        /// Returns a predicted sample whose delta_w and contrast_fit make up the batch-correction
        /// error.
        /// </summary>
        RecipeSeResponse Recipe(RecipeSeRequest recipeSeRequest);

        BatchCorrectionSeResponse BatchCorrection(BatchCorrectionSeRequest batchCorrectionSeRequest);
        RecyclingCompoundSeResponse RecyclingCompound(RecyclingCompoundSeRequest recyclingCompoundSeRequest);

        CalculateCorrectionSeResponse CalculateCorrection(CalculateCorrectionSeRequest calculateCorrectionSeRequest);
        CalculateCombinatoricsSeResponse CalculateCombinatorics(CalculateCombinatoricsSeRequest calculateCombinatoricsSeRequest);
        CalculateRecipeSeResponse CalculateRecipe(CalculateRecipeSeRequest calculateRecipeSeRequest);
        PredictRecipeSeResponse PredictRecipe(PredictRecipeSeRequest predictRecipeSeRequest);

        CalculateInkOpticalDataSeResponse CalculateInkOpticalData(CalculateInkOpticalDataSeRequest calculateInkOpticalDataSeRequest);
        RefineInkOpticalDataSeResponse RefineInkOpticalData(RefineInkOpticalDataSeRequest refineInkOpticalDataSeRequest);

        CalibrateInkThicknessAndSubstrateSeResponse CalibrateInkThicknessAndSubstrate(CalibrateInkThicknessAndSubstrateSeRequest calibrateInkThicknessAndSubstrateSeRequest);
        PredictInkCalibrationSamplesSeResponse PredictInkCalibrationSamples(PredictInkCalibrationSamplesSeRequest predictInkCalibrationSamplesSeRequest);

        CalcDeltaESeResponse CalcDeltaE(CalcDeltaESeRequest calcDeltaESeRequest);
        
        string GetCalcImplementationInfo();
    }

    /// <summary>
    /// Adjusts engine inputs and outputs between two table layouts. Each overload reports through
    /// conversionNecessary whether a conversion took place.
    /// </summary>
    public interface ITable5ToTable6Adjuster
    {
        (TargetDto result, bool conversionNecessary) ConvertIfRequired(ColibriTargetDto selratiaTargetDto);
        (TargetSampleDto result, bool conversionNecessary) ConvertIfRequired(ColibriTargetSampleDto selratiaTargetSampleDto);
        (PredictSeResponse result, bool conversionNecessary) ConvertIfRequired(PredictSeResponse predictSeResponse, Compute.Abstractions.Enums.BandpassCorrectedState bandpassCorrected);
        (MeasuredSubstrateDto result, bool conversionNecessary) ConvertIfRequired(ColibriMeasuredSubstrateDto selratiaMeasuredSubstrateDto);
        (List<SePhysicalSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriSePhysicalSampleDto> sePhysicalSampleDtos);
        (List<MeasuredSubstrateDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriMeasuredSubstrateDto> selratiaMeasuredSubstrateDtos);
        (List<CalibrationSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriCalibrationSampleDto> calibrationSamples);
        (List<PhysicalSampleDto> result, bool conversionNecessary) ConvertIfRequired(List<ColibriPhysicalSampleDto> physicalSamples);
    }
    
    public interface ISelratiaTargetColor
    {
        Compute.Abstractions.Enums.BandpassCorrectedState BandpassCorrected { get; }
        /// <summary>
        /// The no-op adjuster calls this to put a target's color into a TargetDto.
        /// </summary>
        ITargetColor AsTargetColor();
    }
}

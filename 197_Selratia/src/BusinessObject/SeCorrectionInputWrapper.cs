/*
 * Assembles the complete correction input for the engine from a target, one or more measured
 * physical samples, their substrates and the job parameters. One correction ingredient set is
 * built first, and every later part is derived from it: the original amounts, one DTO per physical
 * sample row, the correction mode, the ingredient set DTO and the recipe constraints. The helper
 * wrappers come from ObjectFactory when each instance is created. The method reads row 0 of the
 * calculation, formulation, spectrum condition, colorant set and physical sample tables, so each
 * of them needs at least one row.
 */
using System.Linq;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.BusinessObject;

public class SeCorrectionInputWrapper
{
    private readonly SeTargetDtoWrapper targetDtoWrapper =
        ObjectFactory.Create<SeTargetDtoWrapper>();

    private readonly SePhysicalSampleDtoWrapper physicalSampleDtoWrapper =
        ObjectFactory.Create<SePhysicalSampleDtoWrapper>();

    private readonly IngredientSetDtoWrapper ingredientSetDtoWrapper =
        ObjectFactory.Create<IngredientSetDtoWrapper>();

    private readonly RecipeConstraintsDtoWrapper recipeConstraintsDtoWrapper =
        ObjectFactory.Create<RecipeConstraintsDtoWrapper>();

    private readonly CorrectionInputWrapper correctionInputWrapper =
        ObjectFactory.Create<CorrectionInputWrapper>();

    private readonly DsMatchingIngredientSetFactory dsMatchingIngredientSetFactory =
        ObjectFactory.Create<DsMatchingIngredientSetFactory>();

    public ColibriCorrectionInputDto GetCorrectionInputDto(ColorantSetDS colorantSet, 
                                                           SampleBO target, 
                                                           SampleBO targetSubstrate, 
                                                           SampleBO physicalSample,
                                                           SampleBO physicalSampleSubstrate,
                                                           CalculationParametersBO calculationParameters,
                                                           FormulationParametersBO formulationParameters, 
                                                           CombinatoricsParametersBO combinatoricsParameters,
                                                           SpectrumConditionsDS spectrumCondition)
    {
        // The factory is always called with volumetric set to false here. The Volumetric flag from
        // the calculation parameters is applied only later, when the ingredient set DTO is built.
        var ingredientSet = dsMatchingIngredientSetFactory.CreateForCorrection(
            colorantSet, 
            combinatoricsParameters, 
            formulationParameters, 
            physicalSample, 
            calculationParameters.CalculationParameters[0].ScientificEngineModel, 
            false, 
            spectrumCondition.SpectrumConditions[0]);
        
        // The fully qualified name selects the static helper in the Computation namespace, not the
        // class of the same name in this namespace. The amounts come from the first physical
        // sample row only and feed the correction mode below.
        var originalAmounts = Selratia.Computation.Matching.Calculation.SePhysicalSampleDtoWrapper.GetIngredientAmounts(ingredientSet, physicalSample.Sample[0]);

        // The row itself is ignored and only its position is used. This produces one DTO per
        // sample row, in table order, and the wrapper looks up row index itself.
        var physicalSamples = physicalSample.Sample.Select((_, index) => 
                physicalSampleDtoWrapper.GetSePhysicalSampleDto(
                ingredientSet, 
                physicalSample,
                physicalSampleSubstrate,
                spectrumCondition, 
                index)).ToList();

        // Optical contact comes from the sub-industry of the first colorant set row, and First
        // throws if that table is empty. Dosage, the volume flag and amount type are likewise read
        // from the first formulation parameter and colorant set rows.
        return new ColibriCorrectionInputDto(targetDtoWrapper.GetTargetDto(target, targetSubstrate, calculationParameters, spectrumCondition, 
                colorantSet.ColorantSet.First().GetSubIndustryOrDefault().HasOpticalContact), 
                correctionInputWrapper
                    .GetCorrectionMode(formulationParameters.FormulationParameter[0], ingredientSet, originalAmounts),
                physicalSamples, 
                ingredientSetDtoWrapper
                    .GetIngredientSetDto(ingredientSet, 
                                        formulationParameters.FormulationParameter[0].GetDosageOrDefault(), 
                                        calculationParameters.CalculationParameters[0].Volumetric,
                                        SampleFormulationService.IsByVolume(formulationParameters.FormulationParameter[0])),
                recipeConstraintsDtoWrapper.GetRecipeConstraintsDtoForCorrection(
                                        ingredientSet, 
                                        combinatoricsParameters, 
                                        formulationParameters.FormulationParameter[0], 
                                        colorantSet.ColorantSet[0].GetAmountType()));
    }
}

/*
 * Turns a physical sample into the engine's physical-sample DTO and offers static helpers that
 * read per-ingredient amounts from a sample. GetSePhysicalSampleDto combines the measurement from
 * SpectrumMeasurementService, the sample config, the concentrations ordered by the ingredient set,
 * and the substrate DTO with a weight derived from the sample's delta E. The amount helpers all go
 * through GetFormulationAmounts, which aligns values to the ingredient set rather than to the
 * recipe rows.
 */
using System.Linq;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Wrapping <see cref="Poco"/> objects as DTO objects to send over SE interface
/// </summary>
public class SePhysicalSampleDtoWrapper
{
    private readonly Poco2SeSubstrateWrapper poco2SeSubstrateWrapper;
    private readonly SpectrumMeasurementService spectrumMeasurementService;

    public SePhysicalSampleDtoWrapper(IPoco2SeSubstrateWrapper poco2SeSubstrateWrapper, SpectrumMeasurementService spectrumMeasurementService)
    {
        // The as cast yields null for any other implementation of the interface, and
        // GetSubstrateDto below is then called on that field.
        this.poco2SeSubstrateWrapper = poco2SeSubstrateWrapper as Poco2SeSubstrateWrapper;
        this.spectrumMeasurementService = spectrumMeasurementService;
    }

    public ColibriSePhysicalSampleDto GetSePhysicalSampleDto(MatchingIngredientSet ingredientSet, Sample physicalSample, SpectrumCondition spectrumCondition)
    {
        var seMeasurement = spectrumMeasurementService.GetMeasurement(physicalSample, spectrumCondition);
        var sampleConfig = SampleConfigWrapper.GetSampleConfigDto(physicalSample, ingredientSet.HasOpticalContact);
        var concentrations = GetComponentConcentrations(ingredientSet, physicalSample);
        var numberOfMeasurements = seMeasurement.NumberOfMeasurements;
        var remissionOverWhite = seMeasurement.RemissionOverWhite;
        var remissionOverBlack = seMeasurement.RemissionOverBlack;
        var substrateDto = poco2SeSubstrateWrapper.GetSubstrateDto(physicalSample.Substrate, spectrumCondition).MeasuredSubstrateDto;
        // The last argument weights the sample by closeness of fit: 1 / (deltaE + 0.1), e.g.
        // deltaE 0.4 gives 2 and deltaE 0 gives 10; without a delta E the weight is 1.
        var physicalSampleSeDto = new SePhysicalSampleDto(sampleConfig, concentrations, numberOfMeasurements, remissionOverWhite, remissionOverBlack, substrateDto, physicalSample.PhysicalSampleDeltaE.HasValue ? 1 / (physicalSample.PhysicalSampleDeltaE.Value + 0.1) : 1);
        var bandpassCorrectedComputeState = spectrumCondition.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute();
        return new ColibriSePhysicalSampleDto(physicalSampleSeDto, bandpassCorrectedComputeState);
    }

    public static double[] GetComponentConcentrations(MatchingIngredientSet ingredientSet, ISamplePoco sample)
    {
        return GetFormulationAmounts(ingredientSet, sample, AmountType.Concentration);
    }

    public static double[] GetIngredientAmounts(MatchingIngredientSet ingredientSet, ISamplePoco sample)
    {
        return GetFormulationAmounts(ingredientSet, sample, AmountType.Formulation).ToArray();
    }

    public static double[] GetFormulationAmounts(MatchingIngredientSet ingredientSet, ISamplePoco sample, AmountType amountType)
    {
        var solidRecipeRows = sample.GetOrderedSolidRecipes();
        // One value per ingredient in set order; an ingredient without a matching recipe row gives
        // 0, and if several rows share an ingredient the first one wins.
        var formulationAmounts = ingredientSet.Ingredients.Select(i => solidRecipeRows.FirstOrDefault(s=>s.IngredientOid == i.Oid)?.GetAmount(amountType.Enum) ?? 0).ToArray();
        return formulationAmounts;
    }

    public static double GetCurrentPigmentLoad(ISamplePoco sample)
    {
        // Pigment load here is the sum of concentration amounts over all non-binder rows, e.g. two
        // pigments at 3 and 2 give 5.
        return sample.GetOrderedSolidRecipes().Where(i => i.GetIngredientType() != IngredientType.Binder).Sum(i => i.GetAmount(AmountTypeEnum.Concentration));
    }
}

/*
 * Converts one row of a physical sample into the engine's physical sample DTO. The row's
 * measurement is looked up for the first spectrum condition, and its remissions are combined with
 * the row's ingredient concentrations, the substrate measurement and a substrate weighting factor.
 */
using System;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Interfaces.Domain;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject;

public class SePhysicalSampleDtoWrapper
{
    public ColibriSePhysicalSampleDto GetSePhysicalSampleDto(MatchingIngredientSet ingredientSet,
                                                             SampleBO physicalSample,
                                                             SampleBO substrate,
                                                             SpectrumConditionsDS spectrumCondition,
                                                             int index)
    {
        // A missing or unusable measurement for the row at index aborts the whole conversion with
        // an exception that names the sample.
        if (!SpectrumMeasurementService.TryGetMeasurement(physicalSample, physicalSample.Sample[index], spectrumCondition.SpectrumConditions[0], out var measurement)) 
            throw new Exception("Sample with strange number of spectra found for sample '" + physicalSample.Sample[index].GetName() + "'!");
        
        // The sample configuration is taken from row 0 whatever index is. Concentrations, the
        // measurement and the substrate factor come from row index.
        return new ColibriSePhysicalSampleDto(
            new SePhysicalSampleDto(
                SampleConfigWrapper.GetSampleConfigDto(physicalSample.Sample[0], ingredientSet.HasOpticalContact),
                Selratia.Computation.Matching.Calculation.SePhysicalSampleDtoWrapper.GetComponentConcentrations(ingredientSet, physicalSample.Sample[index]),
                measurement.NumberOfMeasurements,
                measurement.RemissionOverWhite, 
                measurement.RemissionOverBlack, 
                SESubstrateWrapper.GetSubstrateDto(substrate, spectrumCondition.SpectrumConditions[0]).MeasuredSubstrateDto,  
                physicalSample.Sample[index].IsSubstrateFactorNull() 
                    ? 1 
                    : 1 / (physicalSample.Sample[index].SubstrateFactor + 0.1)),
            measurement.BandpassCorrected);
    }
}

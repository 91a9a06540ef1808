/*
 * Converts one row of a measured sample into a physical sample DTO whose pigments are expressed as
 * positions in a caller-supplied pigment id array. The row's measurement is fetched for the given
 * spectrum condition. Its solid recipes are filtered to those pigments, and each remaining recipe
 * yields a content value and an index into that array. The POCO helper is a single static instance
 * shared by all calls.
 */
using System;
using System.Linq;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.Interfaces.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;

namespace Selratia.BusinessObject;

public static class SEPhysicalSampleWrapper
{
    private static readonly Poco2SePhysicalSampleWrapper PocoPhysicalSampleWrapper =
        ObjectFactory.Create<Poco2SePhysicalSampleWrapper>();

    public static ColibriPhysicalSampleDto GetPhysicalSampleDto(
        SampleBO sampleBo,
        Guid[] pigmentOids,
        SpectrumConditionsDS.SpectrumConditionsRow specCondRow,
        CalculationParametersBO calculationParams,
        int sampleIndex,
        bool hasOpticalContact)
    {
        // Decides whether recipe contents are read as volume or as mass values.
        var volumetric = calculationParams.CalculationParameters[0].Volumetric;
        var sample = sampleBo.Sample[sampleIndex];

        if (!SpectrumMeasurementService.TryGetMeasurement(sampleBo, sample, specCondRow, out var measurement))
        {
            throw new Exception("Sample with strange number of spectra found for sample '" + sample.GetName() + "'!");
        }

        var physicalSampleName = "";
        // A null factor gives 1. Otherwise the result is 1 / (factor + 0.1), so 0.4 gives 2.
        var substrateFactor = sample.IsSubstrateFactorNull() ? 1 : 1 / (sample.SubstrateFactor + 0.1);

        // The filtered recipes fix the order used for the count, the index array and the contents
        // array, so the three stay aligned.
        var ownerSolidRecipes = PocoPhysicalSampleWrapper.GetFilteredSolidRecipes(sample, pigmentOids);

        // GetContentOrThrow throws if a recipe lacks a content value in the requested unit, which
        // stops the conversion.
        var pigmentContents = ownerSolidRecipes
            .Select(s => s.GetContentOrThrow(volumetric))
            .ToArray();

        return new ColibriPhysicalSampleDto(
            new PhysicalSampleDto(
                measurement.NumberOfMeasurements,
                measurement.HasGloss,
                SampleConfigWrapper.GetSampleConfigDto(sample, hasOpticalContact),
                0,
                measurement.RemissionOverWhite,
                measurement.RemissionOverBlack,
                ownerSolidRecipes.Count,
                ownerSolidRecipes
                    .Select(s => Array.FindIndex(pigmentOids, oid => oid == s.IngredientOid))
                    .ToArray(),
                pigmentContents,
                measurement.IsTransmission,
                physicalSampleName,
                substrateFactor, 
                PocoPhysicalSampleWrapper.GetPaste(ownerSolidRecipes)),
            specCondRow
                .GetBandpassCorrectedState()
                .ConvertToSpecify()
                .ConvertToCompute());
    }
}

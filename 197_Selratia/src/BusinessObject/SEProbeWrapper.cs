/*
 * Builds the scientific engine's target-sample DTOs from a sample dataset row for combinatorics,
 * correction and recycling-compound calculations. GetSampleDtoForCombinatorics is the base: it
 * reads the measurement through SpectrumMeasurementService, copies the spectra, floors the
 * contrast, adds colour offsets and fills the formulation settings from the first row of each
 * parameter table. GetSampleDtoForCorrection reuses that result and overwrites the pigment indexes
 * and concentrations. GetSampleDtoForRecyclingCompound instead builds a recipe from the sample's
 * solid recipe rows. Every pigment index is a position in the pigmentOids array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.BusinessObject
{
    public static class SEProbeWrapper
    {
        /// <summary>
        /// Created once, when the class is first used, so the service locator must already be set
        /// up by then; every call shares this instance.
        /// </summary>
        private static readonly Poco2SeProbeWrapper Poco2SeProbeWrapper =
            ServiceLocator.ObjectFactory.Create<Poco2SeProbeWrapper>();

        public static ColibriTargetSampleDto GetSampleDtoForCombinatorics(
            SampleBO sampleBo,
            SpectrumConditionsDS.SpectrumConditionsRow specCondRow,
            FormulationParametersBO formulationParams,
            CalculationParametersBO calculationParams,
            int sampleIndex,
            bool ignoreArtificial,
            bool hasOpticalContact
        )
        {
            // sampleIndex must be a valid row position in the Sample table.
            SampleDS.SampleRow sampleRow = sampleBo.Sample[sampleIndex];
            // Fails when there are no white-backed spectra, or when black-backed spectra exist in
            // a different number than the white ones.
            if (!SpectrumMeasurementService.TryGetMeasurement(sampleBo, sampleRow, specCondRow,
                    out Measurement measurement))
                throw new Exception("Sample with strange number of spectra found for sample '" + sampleRow.GetName() +
                                    "'!");

            // The DTO's spectrum arrays are sized from the white remission length.
            var sample = new TargetSampleDto(measurement.RemissionOverWhite.Length);
            FillSpectrumIntoProbe(sample, measurement);

            // Contrast is floored at 0.0049: a null contrast or 0.002 becomes 0.0049, while 0.01
            // is kept.
            if (sampleRow.IsContrastNull() || sampleRow.Contrast < 0.0049)
                sample.contrast = 0.0049;
            else
                sample.contrast = sampleRow.Contrast;

            sample.config = SampleConfigWrapper.GetSampleConfigDto(sampleRow, hasOpticalContact);
            // pigs starts at zero; the correction path later sets it to its ingredient count.
            sample.pigs = 0;

            // coord_w_offset holds L, a, b, C and h in that order; it is zeroed so that, unless
            // the sample is artificial, only the offsets below end up in it.
            for (var i = 0; i < 5; i++) sample.coord_w_offset[i] = 0;

            // For an artificial measurement the row's stored colour coordinates become the target,
            // and measurements is reset to 0, overriding the count set by FillSpectrumIntoProbe;
            // ignoreArtificial skips this and keeps the zeroed coordinates and the measured count.
            if (!ignoreArtificial && measurement.IsArtificial)
            {
                sample.measurements = 0;
                sample.coord_w_offset[0] = sampleRow.L;
                sample.coord_w_offset[1] = sampleRow.a;
                sample.coord_w_offset[2] = sampleRow.b;
                sample.coord_w_offset[3] = sampleRow.C;
                sample.coord_w_offset[4] = sampleRow.h;
            }

            // Offsets are added to what is already there: an artificial L of 50 with Offset_L 2
            // gives 52, while a measured sample with Offset_L 2 gives 2.
            if (!sampleRow.IsOffset_LNull()) sample.coord_w_offset[0] += sampleRow.Offset_L;
            if (!sampleRow.IsOffset_aNull()) sample.coord_w_offset[1] += sampleRow.Offset_a;
            if (!sampleRow.IsOffset_bNull()) sample.coord_w_offset[2] += sampleRow.Offset_b;
            if (!sampleRow.IsOffset_CNull()) sample.coord_w_offset[3] += sampleRow.Offset_C;
            if (!sampleRow.IsOffset_hNull()) sample.coord_w_offset[4] += sampleRow.Offset_h;

            // Without formulation parameters, the formulation keeps whatever value
            // TargetSampleDto's constructor gave it.
            if (formulationParams != null)
                sample.formulation =
                    SampleFormulationService.GetSampleFormulationDtoOrDefault(formulationParams.FormulationParameter[0]);

            // The with-expression copies the formulation and replaces only the volumetric flag,
            // taken from the first calculation-parameter row, and the dosage, fixed at 100.0.
            sample.formulation = sample.formulation with
            {
                is_volumetric = calculationParams.CalculationParameters[0].Volumetric,
                dosage = 100.0
            };

            sample.is_contrast_optimization_disabled =
                calculationParams.CalculationParameters[0].DisableContrastOptimization;

            BandpassCorrectedState bandpassCorrectedState = measurement.BandpassCorrected;
            // The bandpass state is carried next to the sample DTO rather than inside it.
            return new ColibriTargetSampleDto(sample, bandpassCorrectedState);
        }

        public static RecipeDto GetSampleDtoForRecyclingCompound(
            SampleBO sampleBo,
            Guid[] pigmentOids,
            CalculationParametersBO calculationParams,
            int sampleIndex)
        {
            bool volumetric = calculationParams.CalculationParameters[0].Volumetric;
            SampleDS.SolidRecipeRow[] solidRecipeRows = sampleBo.Sample[sampleIndex].GetSolidRecipeRows();

            // Pigment powders come first, followed by every ingredient that is not a powder, a
            // pigment paste on base or a modified base paste, so both paste types are left out
            // entirely.
            var pigmentRows = solidRecipeRows
                .Where(s => s.GetIngredientType() == IngredientType.DryPigmentPowder);

            var others = solidRecipeRows
                .Where(s =>
                    s.GetIngredientType() != IngredientType.DryPigmentPowder
                    && s.GetIngredientType() != IngredientType.PigmentPasteOnBase
                    && s.GetIngredientType() != IngredientType.BasePasteModified
                );

            var allIngredientRows = pigmentRows.Concat(others).ToList();

            double[] concentrations = allIngredientRows
                .Select(s => volumetric ? s.VolumetricContent ?? throw new NullReferenceException("VolumetricContent was null!") : s.Concentration).ToArray();

            // Each index is the ingredient's position in pigmentOids, or -1 when it is not found;
            // -1 values are passed on unchanged.
            int[] indexes = allIngredientRows.Select(s =>
            {
                int index = Array.FindIndex(pigmentOids, oid => oid == s.Ingredient_OID);
                return index;
            }).ToArray();
            // The count equals the length of both arrays, because all three come from the same
            // list.
            return new RecipeDto(concentrations, allIngredientRows.Count, indexes);
        }

        public static ColibriTargetSampleDto GetSampleDtoForCorrection(
            SampleBO sampleBo,
            CombinatoricsParametersBO combiParams,
            Guid[] pigmentOids,
            SpectrumConditionsDS.SpectrumConditionsRow specCondRow,
            FormulationParametersBO formulationParams,
            CalculationParametersBO calculationParams,
            int sampleIndex,
            bool ignoreArtificial,
            bool hasOpticalContact
        )
        {
            bool volumetric = calculationParams.CalculationParameters[0].Volumetric;
            SampleDS.SampleDataTable sampleDataTable = sampleBo.Sample;
            // Starts from the full combinatorics DTO, so the same spectrum checks and exceptions
            // apply, then overwrites pig, conc and pigs.
            ColibriTargetSampleDto sampleDto = GetSampleDtoForCombinatorics(sampleBo, specCondRow, formulationParams,
                calculationParams, sampleIndex, ignoreArtificial, hasOpticalContact);
            SampleDS.SolidRecipeRow[] solidRecipeRows = sampleDataTable[sampleIndex].GetSolidRecipeRows();

            IReadonlyCombiParamIngredient[] filteredCombinatoricsIngredients =
                GetFilteredCombinatoricsIngredients(combiParams.Ingredient, pigmentOids);

            // Solvent and technical binder may be missing from pigmentOids; any other missing
            // ingredient aborts the calculation with an ApplicationException.
            if (filteredCombinatoricsIngredients.Any(i =>
                    i.IngredientOid != INGREDIENT_GUID.SOLVENT_OID
                    && i.IngredientOid != INGREDIENT_GUID.TECHNICAL_BINDER_OID
                    && Array.FindIndex(pigmentOids, oid => oid == i.IngredientOid) == -1))
                throw new ApplicationException(
                    "An ingredient that is in the calculation was not found in the colorant set.");

            // pig[i] is the position in pigmentOids of filtered ingredient i, so a solvent or
            // binder that is not in the colorant set gets -1.
            sampleDto.TargetSampleDto.pig = filteredCombinatoricsIngredients.Select(i =>
            {
                int index = Array.FindIndex(pigmentOids, oid => oid == i.IngredientOid);
                return index;
            }).ToArray();
            // An ingredient found in the sample's solid recipe takes its content from there,
            // volumetric or not; otherwise it takes its FixConc. For example, a pigment that is
            // absent from the recipe and has FixConc 0.5 gets 0.5.
            sampleDto.TargetSampleDto.conc = filteredCombinatoricsIngredients.Select(i =>
            {
                SampleDS.SolidRecipeRow row = solidRecipeRows.FirstOrDefault(s => s.IngredientOid == i.IngredientOid);
                double concentration = row == null ? i.FixConc : row.GetContentOrThrow(volumetric);
                return concentration;
            }).ToArray();
            // pigs matches the length of pig and conc.
            sampleDto.TargetSampleDto.pigs = filteredCombinatoricsIngredients.Length;

            return sampleDto;
        }

        private static void FillSpectrumIntoProbe(TargetSampleDto sample,
            Measurement measurement)
        {
            // For artificial samples, GetSampleDtoForCombinatorics later overwrites this
            // measurement count with 0.
            sample.measurements = measurement.NumberOfMeasurements;
            sample.has_gloss = measurement.HasGloss;
            sample.is_transmission = measurement.IsTransmission;
            sample.rw = measurement.RemissionOverWhite;
            sample.rb = measurement.RemissionOverBlack;
        }

        private static IReadonlyCombiParamIngredient[] GetFilteredCombinatoricsIngredients(
            IEnumerable<IReadonlyCombiParamIngredient> combinatoricsParametersIngredients, Guid[] pigmentOids)
        {
            // Both public helpers below also delegate to the shared Poco2SeProbeWrapper instance.
            return Poco2SeProbeWrapper.GetFilteredCombinatoricsIngredients(combinatoricsParametersIngredients,
                pigmentOids);
        }

        public static double[] GetFixedPasteAmountForAbsoluteBatchCalculator(
            IEnumerable<IReadonlyCombiParamIngredient> combinatoricsParametersIngredients, Guid[] pigmentOids,
            int[] pigmentIndexes, AmountType amountType)
        {
            return Poco2SeProbeWrapper.GetFixedPasteAmountForAbsoluteBatchCalculator(
                combinatoricsParametersIngredients, pigmentOids, pigmentIndexes, amountType);
        }
    }
}

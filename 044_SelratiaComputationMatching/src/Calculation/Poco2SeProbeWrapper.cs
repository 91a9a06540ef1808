/*
 * Builds the scientific-engine input for a sample: a target probe with the measured spectrum, a
 * floored contrast, the configuration, five colour-coordinate offset slots and an optional
 * formulation, plus pigment-index and concentration arrays for recycling compounds and
 * corrections. GetSampleDtoForCombinatorics builds the base probe, and GetSampleDtoForCorrection
 * reuses it and attaches the fixed ingredient list that GetFilteredCombinatoricsIngredients orders
 * as binder, colorants, then the rest. In the pigment list and in the oid array, the first entry
 * is taken as the binder, and positions are resolved as indexes into that same list or array.
 */
using Measurement = Selratia.Computation.Matching.Domain.Measurement;
using System;
using System.Collections.Generic;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System.Linq;

namespace Selratia.Computation.Matching.Calculation
{
    public class Poco2SeProbeWrapper: IPoco2SeProbeWrapper
    {
        /// <summary>
        /// Resolves which measurement of a sample belongs to a given spectrum condition.
        /// </summary>
        private readonly SpectrumMeasurementService spectrumMeasurementService;

        [DInjectAttribute]
        public Poco2SeProbeWrapper(SpectrumMeasurementService spectrumMeasurementService)
        {
            this.spectrumMeasurementService = spectrumMeasurementService;
        }

        /// <summary>
        /// The probe's spectrum length follows the measurement's remission-over-white array, and a
        /// null formulationParams returns the probe without formulation or contrast-optimization
        /// settings.
        /// </summary>
        public ColibriTargetSampleDto GetSampleDtoForCombinatorics(Sample sample, SpectrumCondition specCondRow, FormulationParameters formulationParams,
            CalculationParameters calculationParams, bool ignoreArtificial, bool hasOpticalContact)
        {
            Measurement measurement = spectrumMeasurementService.GetMeasurement(sample, specCondRow);

            TargetSampleDto targetSampleDto = new TargetSampleDto(measurement.RemissionOverWhite.Length);
            FillSpectrumIntoProbe(targetSampleDto, measurement);

            // Null, NaN and values below 0.0049 all become 0.0049, so 0.002 gives 0.0049 while 0.3
            // is kept.
            targetSampleDto.contrast = sample.Contrast is not (null or < 0.0049 or double.NaN) ? sample.Contrast!.Value : 0.0049;
            targetSampleDto.config = SampleConfigWrapper.GetSampleConfigDto(sample, hasOpticalContact);

            // Zeroing the five slots (L, a, b, C, h in the order used below) makes the later
            // additions start from zero.
            for (var i = 0; i < 5; i++)
            {
                targetSampleDto.coord_w_offset[i] = 0.0000000000;
            }

            // Unless ignored, an artificial measurement carries the sample's own coordinates
            // instead of a measured count, overriding the count set by FillSpectrumIntoProbe;
            // missing coordinates become 0.
            if (!ignoreArtificial && measurement.IsArtificial)
            {
                targetSampleDto.measurements = 0;
                targetSampleDto.coord_w_offset[0] = sample.L.GetValueOrDefault();

                targetSampleDto.coord_w_offset[1] = sample.a.GetValueOrDefault();

                targetSampleDto.coord_w_offset[2] = sample.b.GetValueOrDefault();

                targetSampleDto.coord_w_offset[3] = sample.C.GetValueOrDefault();

                targetSampleDto.coord_w_offset[4] = sample.h.GetValueOrDefault();
            }

            // Standards add their offsets on top of the slots, so an artificial standard with L 50
            // and Offset_L 1.5 ends at 51.5, and a non-artificial one holds just the offset; null
            // offsets leave a slot unchanged.
            if (sample is Standard standard)
            {
                if (standard.Offset_L != null)
                    targetSampleDto.coord_w_offset[0] += standard.Offset_L.GetValueOrDefault();

                if (standard.Offset_a != null)
                    targetSampleDto.coord_w_offset[1] += standard.Offset_a.GetValueOrDefault();

                if (standard.Offset_b != null)
                    targetSampleDto.coord_w_offset[2] += standard.Offset_b.GetValueOrDefault();

                if (standard.Offset_C != null)
                    targetSampleDto.coord_w_offset[3] += standard.Offset_C.GetValueOrDefault();

                if (standard.Offset_h != null)
                    targetSampleDto.coord_w_offset[4] += standard.Offset_h.GetValueOrDefault();
            }

            BandpassCorrectedState bandpassCorrectedState = measurement.BandpassCorrected;

            if (formulationParams == null)
                return new ColibriTargetSampleDto(targetSampleDto, bandpassCorrectedState);

            // The default formulation is copied with the volumetric flag taken from the
            // calculation parameters and the dosage fixed at 100.0.
            targetSampleDto.formulation = SampleFormulationService.GetSampleFormulationDtoOrDefault(formulationParams)
                with
                {
                    is_volumetric = calculationParams.Volumetric,
                    dosage = 100.0,
                };

            targetSampleDto.is_contrast_optimization_disabled = calculationParams.DisableContrastOptimization;

            return new ColibriTargetSampleDto(targetSampleDto, bandpassCorrectedState);
        }

        /// <summary>
        /// pigments[0] is taken as the binder, so an empty pigment list fails on indexing.
        /// </summary>
        public RecipeDto GetSampleDtoForRecyclingCompound(Sample sample, List<ColibriPigmentDto> pigments, CalculationParameters calculationParams)
        {
            var volumetric = calculationParams.Volumetric;
            Guid binderOid = pigments[0].PigmentDto.config.guid;
            var solidRecipeRows = sample.GetOrderedSolidRecipes().ToArray();

            // The binder is required among the solid recipes, otherwise an ApplicationException is
            // thrown.
            var binderRecipeRow = solidRecipeRows
                              .FirstOrDefault(s => s.IngredientOid == binderOid)
                              ?? throw new ApplicationException("Binder not found in solid recipes!");

            // The binder moves to the front and appears once; the other rows keep their
            // GetOrderedSolidRecipes order, with glitter and effect ingredients dropped.
            var solidRecipesToProcess = solidRecipeRows
                                        .Where(s => binderOid != s.IngredientOid && s.GetIngredientType() != IngredientType.GLITTER && s.GetIngredientType() != IngredientType.EFFECT)
                                        .Prepend(binderRecipeRow)
                                        .ToList();

            // The three arrays run in parallel; pig holds positions in pigments, or -1 where
            // FindIndex finds no match, e.g. pigments [B, P1, P2] and recipes [P2, B, P1] give pig
            // [0, 2, 1].
            return new
            (
                concentration: solidRecipesToProcess.Select(s => s.GetContent(volumetric)).ToArray(),
                number_of_pigments: solidRecipesToProcess.Count,
                pig: solidRecipesToProcess.Select(s => pigments.FindIndex(p => p.PigmentDto.config.guid == s.IngredientOid)).ToArray()
            );
        }

        public ColibriTargetSampleDto GetSampleDtoForCorrection(Standard newTarget,
            CombinatoricsParameters combiParams, Guid[] pigmentOids, SpectrumCondition specCondRow,
            FormulationParameters formulationParams, CalculationParameters calculationParams, bool ignoreArtificial, bool hasOpticalContact)
        {
            var volumetric = calculationParams.Volumetric;

            // The correction probe starts as the combinatorics probe, so contrast, offsets and
            // formulation follow the same rules.
            var colibriTargetSampleDto = GetSampleDtoForCombinatorics(newTarget, specCondRow, formulationParams, calculationParams, ignoreArtificial, hasOpticalContact);

            var solidRecipeRows = newTarget.SolidRecipes.ToArray();

            //Prepare fixed lists
            IReadonlyCombiParamIngredient[] fCombiIngreds = GetFilteredCombinatoricsIngredients(combiParams.Ingredients, pigmentOids);
            // Every filtered ingredient except solvent and technical binder must occur in
            // pigmentOids; otherwise an ApplicationException is thrown.
            if (fCombiIngreds.Any(i => i.IngredientOid != INGREDIENT_GUID.SOLVENT_OID &&
                                       i.IngredientOid != INGREDIENT_GUID.TECHNICAL_BINDER_OID && Array.FindIndex(pigmentOids, oid => oid == i.IngredientOid) == -1))
            {
                throw new ApplicationException("An ingredient that is in the calculation was not found in the colorant set.");
            }

            // Solvent and technical binder may be missing from pigmentOids and then get index -1.
            colibriTargetSampleDto.TargetSampleDto.pig = fCombiIngreds.Select(i => Array.FindIndex(pigmentOids, oid => oid == i.IngredientOid)).ToArray();
            // The target's own recipe content wins, and an ingredient absent from its solid
            // recipes falls back to the fixed concentration; GetContentOrThrow may throw for a
            // present row.
            colibriTargetSampleDto.TargetSampleDto.conc = fCombiIngreds.Select
                            (i => solidRecipeRows.FirstOrDefault(s => s.IngredientOid == i.IngredientOid)?.GetContentOrThrow(volumetric) ?? i.FixConc)
                        .ToArray();
            // The count matches the length of both the pig and conc arrays.
            colibriTargetSampleDto.TargetSampleDto.pigs = fCombiIngreds.Length;

            return colibriTargetSampleDto;
        }

        private void FillSpectrumIntoProbe(TargetSampleDto probe, Measurement measurement)
        {
            probe.measurements = measurement.NumberOfMeasurements;
            probe.has_gloss = measurement.HasGloss;
            probe.is_transmission = measurement.IsTransmission;
            probe.rw = measurement.RemissionOverWhite;
            probe.rb = measurement.RemissionOverBlack;
        }

        /// <summary>
        /// pigmentOids[0] is the binder and must exist among the ingredients, otherwise an
        /// ApplicationException is thrown; it is kept even when not marked in calculation.
        /// </summary>
        public IReadonlyCombiParamIngredient[] GetFilteredCombinatoricsIngredients(IEnumerable<IReadonlyCombiParamIngredient> combinatoricsParametersIngredients, Guid[] pigmentOids)
        {
            Guid binderOid = pigmentOids[0];

            var sorted = combinatoricsParametersIngredients.ToList();

            var binderFixedCombiIngreds = sorted
                                              .FirstOrDefault(s => s.IngredientOid == binderOid)
                                          ?? throw new ApplicationException($"Binder '{binderOid}' not found in Colorant Set");

            // Colorants in the calculation, sorted by Sequence, excluding the binder.
            var pasteFixedCombiIngreds = sorted
                                        .OrderBy(i => i.Sequence)
                                        .Where(i => i.GetIngredientTypeSafeOrDefault().EnumType == IngredientType.Colorant && i.GetIsInCalculation() && i.IngredientOid != binderOid);

            // All non-colorant ingredients in the calculation, also by Sequence; anything not in
            // the calculation is dropped.
            var additiveFixedCombiIngreds = sorted
                                         .OrderBy(i => i.Sequence)
                                         .Where(i => i.GetIngredientTypeSafeOrDefault().EnumType != IngredientType.Colorant && i.GetIsInCalculation() && i.IngredientOid != binderOid);

            // Binder B with colorants C1 (sequence 2) and C2 (sequence 1) and additive A (sequence
            // 0) yields [B, C2, C1, A].
            return pasteFixedCombiIngreds.Prepend(binderFixedCombiIngreds)
                .Concat(additiveFixedCombiIngreds)
                .ToArray();
        }

        /// <summary>
        /// Returns one amount per entry of pigmentIndexes, in the same order, by mapping each index
        /// to an oid and looking up that ingredient; First throws when no ingredient matches.
        /// </summary>
        public double[] GetFixedPasteAmountForAbsoluteBatchCalculator(IEnumerable<IReadonlyCombiParamIngredient> combinatoricsParametersIngredients,
            Guid[] pigmentOids,
            int[] pigmentIndexes, AmountType amountType)
        {
            return pigmentIndexes.Select(index =>
                    combinatoricsParametersIngredients.First(ingredient => ingredient.IngredientOid == pigmentOids[index]).GetAmount(amountType.Enum))
                .ToArray();
        }
    }
}

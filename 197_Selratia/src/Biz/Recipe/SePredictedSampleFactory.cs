/*
 * Builds a predicted sample from a colour-matching result and writes it into three places: a
 * sample row in the recipe SampleDS, that row's solid-recipe rows and fitted spectra, and one row
 * in the recipe summary. AddPredictedSample is the entry point. It creates the sample row first,
 * because FillSolidRecipe and FillSpectraIntoSample attach child rows to it. It computes the
 * colorimetry once and passes it to FillRecipeSummaryList. Services are resolved from the
 * ServiceLocator when the type is first used and are shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C15.Biz.Extensions;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Computation.Matching;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Factories;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using log4net;

namespace Selratia.Biz.Recipe
{
    /// <summary>
    /// Instances hold no state; every collaborator is in a static field, so one instance can serve
    /// any number of calls.
    /// </summary>
    public class SePredictedSampleFactory
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ColormatchCorrectionService));

        /// <summary>
        /// Resolved once during type initialization; if this resolution throws, the type
        /// initializer fails and every later use of this class throws TypeInitializationException.
        /// </summary>
        private static readonly IViscosityService ViscosityService = ServiceLocator.ObjectFactory.Create<IViscosityService>();

        private static readonly IContrastOpacityTransparencyCalculator ContrastOpacityTransparencyCalculator = ServiceLocator.ObjectFactory.Create<IContrastOpacityTransparencyCalculator>();

        /// <summary>
        /// Requires target, bestFitSpectrumConditions and colorantSetDs to hold at least one row
        /// each, because the first row of each is read directly. backingOid is only read here and
        /// becomes the background reference of the new row; index is stored as the predicted sample
        /// index in the summary.
        /// </summary>
        public void AddPredictedSample(
            SampleDS recipeDs,
            RecipeSummaryDS recipeSummary,
            MatchingResult matchingResult,
            SpectrumConditionsDS bestFitSpectrumConditions,
            CalculationParametersDS calculationParameters,
            FormulationParametersDS formulationParameters,
            CombinatoricsParametersDS combinatoricsParameters,
            SampleDS target,
            bool volumetric,
            ref Guid backingOid,
            ColorantSetDS colorantSetDs,
            int index,
            int maxPigments,
            BandpassCorrectedState bandpassCorrectedStateReference,
            BandpassCorrectedState bandpassCorrectedStatePredicted)
        {
            // This sequential GUID is also written as text into the summary row, which links the
            // summary to this sample.
            var sampleGuid = SequentialGuidCreator.NewGuid();
            // The fit is compared against the target's first sample using both bandpass states.
            // The result supplies the contrast fit here and all colorimetric values in the
            // summary.
            var colorimetryResult = ColorimetryResultFactory.Create(matchingResult, calculationParameters, target.Sample[0], bandpassCorrectedStateReference, bandpassCorrectedStatePredicted);
            // Most measurement-derived columns are zeroed. Topcoat and titer fall back to 0 when
            // the target has none. hascontrast is 1 only when the colorant set's sub-industry has
            // optical contact. The timestamp columns take the current UTC time.
            var sampleRow = recipeDs.Sample.AddSampleRow(
                sampleGuid, //sampleOID
                Convert.ToInt32(SAMPLE_TYPE.Predicted),//sampletype
                backingOid, //backgroundOID
                Guid.Empty, //recommendedLayerOID
                "", //targetsampleid
                "", //targetsamplename
                colorimetryResult.ContrastFit, //contrastfit
                matchingResult.Thickness, //newrecipethickness
                0,//colorationeffectiveness
                target.Sample[0].GetTopcoat() ?? 0,//topcoat
                target.Sample[0].GetTiter() ?? 0,//targetsampletiter
                0,//targetsamplewhiteness
                colorantSetDs.ColorantSet.First().GetSubIndustryOrDefault().HasOpticalContact ? 1 : 0,//hascontrast
                0,//fadingdistanceblack
                0,//fadingdistanceblackweber
                0,//fadingdistancecolor
                0,//fadingdistancecolorweber
                0,//lightlossindex
                DateTime.UtcNow,
                DateTime.UtcNow,
                matchingResult.RecipeCode,
                matchingResult.Cost,
                false,
                100, //Concentration relative to the target sample concentration
                false,
                100,
                "",
                0,
                DateTime.UtcNow,
                0.0,
                0.0,
                0.0,
                "",
                0,
                0,
                false,
                "");

            // AddSampleRow takes no values for these references or for the expiration date, so
            // they are set to DBNull explicitly.
            sampleRow.SetWhitebase_SampleOIDNull();
            sampleRow.SetFulltone_Sample_OIDNull();
            sampleRow.SetGrouping_Sample_OIDNull();
            sampleRow.SetMaster_Sample_OIDNull();
            sampleRow.SetExpirationDateNull();

            // The order matters: solid-recipe and spectrum rows reference sampleRow, and the
            // summary needs sampleGuid and the colorimetry computed above.
            FillSolidRecipe(recipeDs.SolidRecipe, sampleRow, matchingResult, formulationParameters, volumetric, colorantSetDs);
            FillSpectraIntoSample(recipeDs, sampleRow, matchingResult, bestFitSpectrumConditions.SpectrumConditions[0]);
            FillRecipeSummaryList(recipeSummary, matchingResult, colorimetryResult, sampleGuid, calculationParameters, combinatoricsParameters, target.Sample[0], colorantSetDs, index, maxPigments);
        }

        /// <summary>
        /// Can refill a sample that already has solid-recipe rows. Existing rows are reset and
        /// reused per ingredient, and new ingredients get new rows. Rows for ingredients missing
        /// from the result stay with zero amounts and are not removed. Ink colorant sets then have
        /// their batch amounts recalculated.
        /// </summary>
        public static void FillSolidRecipe(SampleDS.SolidRecipeDataTable solidRecipe, SampleDS.SampleRow sampleRow, MatchingResult matchingResult,
            FormulationParametersDS formulationParameters, bool volumetric, ColorantSetDS colorantSetDs)
        {
            // Maps each ingredient OID to the solid-recipe row that holds it, so repeated
            // ingredients add into one row.
            IDictionary<Guid, Guid> solidRecipeByIngredient = new Dictionary<Guid, Guid>();
            var solidRecipeRows = sampleRow.GetSolidRecipeRows();
            if (solidRecipeRows != null && solidRecipeRows.Length > 0)
                foreach (var row in solidRecipeRows)
                {
                    solidRecipeByIngredient[row.Ingredient_OID] = row.SolidRecipe_OID;
                    // Zeroing is required because the matched amounts are added with += below;
                    // without it, a refill would add onto the previous recipe.
                    row.Concentration = 0;
                    row.FormulationConcentration = 0;
                    row.FormulationConcentration_1 = 0;
                    row.PRInkAmount = 0.0;
                    row.HeavyInkAmount = 0;
                    row.PasteInkAmount = 0;
                }

            foreach (var ingredient in matchingResult.Ingredients)
            {
                // If the ingredient already has a row, from the previous fill or from earlier in
                // this loop, its concentration, amount and addition are added in. Example: two
                // entries for the same OID with concentrations 2 and 3 give one row holding 5.
                if (solidRecipeByIngredient.TryGetValue(ingredient.Oid, out var solidRecipeOid))
                {
                    var existingSolidRow = solidRecipe.FindBySolidRecipe_OID(solidRecipeOid);
                    // If the mapped row is not found in the table, the code falls through and adds
                    // a new row.
                    if (existingSolidRow != null)
                    {
                        existingSolidRow.Concentration += ingredient.Concentration;
                        existingSolidRow.FormulationConcentration += ingredient.Amount;
                        existingSolidRow.FormulationConcentration_1 += ingredient.Addition;
                        continue;
                    }
                }

                var ingredientRow = colorantSetDs.Ingredient.FindByIngredient_OID(ingredient.Oid);

                // Viscosity is resolved against the first formulation parameter row; null means
                // there is no viscosity data for this ingredient.
                var ingredientViscosity = ViscosityService.GetViscosity(formulationParameters.FormulationParameter[0], ingredientRow, null);

                // Position is the ingredient's zero-based Index plus one. With no viscosity data,
                // viscosity, solvent and ink concentration are NaN and the unit is 1. With
                // viscosity data but no defined viscosity, viscosity is 1. Ink paste concentration
                // defaults to 100, colour group to 0 and concentration factor to 1.
                var ingredientColorantSetRow = solidRecipe.AddSolidRecipeRow(
                    sampleRow, ingredient.Index + 1, ingredientRow.Ingredient_OID,
                    ingredientRow.IngredientType, ingredientRow.GetTradeNameOrName(), ingredient.Concentration,
                    ingredient.Amount, ingredient.Addition, ingredientRow.IsSupplierNull()
                        ? ""
                        : ingredientRow.Supplier, ingredient.ExpertRating, ingredientRow.BindConc,
                    ingredientRow.Conc, ingredientRow.Density,
                    ingredientRow.IsHyperLinkNull()
                        ? ""
                        : ingredientRow.HyperLink,
                    ingredientViscosity != null
                        ? ingredientViscosity.HasViscosityDefined() ? ingredientViscosity.GetViscosity() : 1d
                        : double.NaN,
                    ingredientViscosity?.GetSolvConcOrDefault() ?? double.NaN,
                    ingredientViscosity?.GetInkConcOrDefault() ?? double.NaN,
                    ingredientViscosity != null ? (int)ingredientViscosity.GetViscosityUnitOrDefault() : 1,
                    ingredientRow.IsInkPasteConcNull() ? 100d : ingredientRow.InkPasteConc,
                    0, 0, 0, ingredient.IsFixed, ingredient.Price, "", "",
                    ingredientRow.IsColorGroupNull()
                        ? 0
                        : ingredientRow.ColorGroup,
                    ingredientRow.IsConcentrationFactorNull()
                        ? 1
                        : ingredientRow.ConcentrationFactor,
                    ingredientRow.IsProductCodeNull()
                        ? ""
                        : ingredientRow.ProductCode,
                    0, 100, 0, "", ""
                );

                // Registers the new row, so a later entry for the same ingredient adds into it
                // instead of creating a second row.
                solidRecipeByIngredient[ingredientRow.Ingredient_OID] = ingredientColorantSetRow.SolidRecipe_OID;
            }

            var sb = new ColorantSetBO(colorantSetDs);
            // The batch calculation runs only for ink colorant sets; other sets keep only the
            // concentrations filled in above.
            if (!sb.IsInks) return;

            var bl = new Formulation(colorantSetDs);
            bl.CalculateBatchForSingleSample(sampleRow, formulationParameters, volumetric);
        }

        /// <summary>
        /// Attaches the best-fit spectrum conditions to the sample, then stores the fitted colour
        /// spectrum, and also the contrast spectrum when the result has an over-black fit.
        /// </summary>
        private static void FillSpectraIntoSample(SampleDS sampleBo, SampleDS.SampleRow sampleRow, MatchingResult matchingResult, SpectrumConditionsDS.SpectrumConditionsRow bestFitSpectrumConditions)
        {
            var predictedSampleSpectrumConditionsRow = sampleBo.AddSpectrumConditionsToPredictedSample(bestFitSpectrumConditions);

            var sampleSpectrumRow = CreateSampleSpectrumRow(sampleBo, sampleRow);

            // The colour fit is linked to the sample through the Sample_Spectrum row and has no
            // white-spectrum reference.
            var spectrum = AddSpectrumRow(sampleBo, predictedSampleSpectrumConditionsRow, matchingResult.ColorSpectrumFit, sampleSpectrumRow, null);

            if (matchingResult.HasOverBlackSpectrum)
            {
                // The contrast spectrum gets no Sample_Spectrum link; it references the colour
                // spectrum row as its white spectrum.
                AddSpectrumRow(sampleBo, predictedSampleSpectrumConditionsRow, matchingResult.ContrastSpectrumFit, null, spectrum);
            }

        }

        /// <summary>
        /// Creates the Sample_Spectrum link row, stamped with the current UTC time and the current
        /// user's id. The user state is resolved on every call.
        /// </summary>
        private static SampleDS.Sample_SpectrumRow CreateSampleSpectrumRow(SampleDS sampleBo, SampleDS.SampleRow sampleRow)
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            var spectrum = sampleBo.Sample_Spectrum.AddSample_SpectrumRow(
                    SequentialGuidCreator.NewGuid(),
                    sampleRow,
                    Guid.Empty,
                    1,
                    "",
                    0,
                    DateTime.UtcNow,
                    userState.GetUserId(),
                    0.0,
                    0,
                    0
                );

            // A computed spectrum has no environmental readings and no spectrum reference, so
            // these fields are stored as DBNull.
            spectrum.SetSurfaceTemperatureNull();
            spectrum.SetUnitTemperatureNull();
            spectrum.SetHumidityNull();
            spectrum.SetSpectrum_OIDNull();

            return spectrum;
        }

        /// <summary>
        /// The fitted values are stored as text through SpectrumHelper. In the calls from
        /// FillSpectraIntoSample, exactly one of sampleSpectrumRow and whiteSpectrumRow is
        /// non-null.
        /// </summary>
        private static SampleDS.SpectrumRow AddSpectrumRow(SampleDS sampleBo, SampleDS.SpectrumConditionsRow spectrumConditionsRow,
            double[] spectralFit, SampleDS.Sample_SpectrumRow sampleSpectrumRow, SampleDS.SpectrumRow whiteSpectrumRow)
        {
            return sampleBo.Spectrum.AddSpectrumRow(
                SequentialGuidCreator.NewGuid(),
                spectrumConditionsRow,
                1,
                "",
                "",
                "",
                SpectrumHelper.SpectrumArrayToString(spectralFit),
                "",
                "",
                1,
                sampleSpectrumRow,
                whiteSpectrumRow);
        }

        private static readonly RecipeSummaryService RecipeSummaryService = ServiceLocator.ObjectFactory.Create<RecipeSummaryService>();

        private readonly static ColorimetryResultFactory ColorimetryResultFactory = ServiceLocator.ObjectFactory.Create<ColorimetryResultFactory>();

        /// <summary>
        /// Adds one summary row for the predicted recipe. The fixed columns hold the first six
        /// colorants, the first three DeltaECmc values, ratings and metameric indices, and the
        /// first four colour inconsistencies. ElementAtOrDefault fills missing positions with null
        /// for strings and 0 for numbers.
        /// </summary>
        private static void FillRecipeSummaryList(RecipeSummaryDS recipeSummary,
            MatchingResult matchingResult,
            ColorimetryResult colorimetryResult,
            Guid recipeGuid,
            CalculationParametersDS calculationParameters,
            CombinatoricsParametersDS combinatoricsParameters,
            SampleDS.SampleRow targetSampleRow,
            ColorantSetDS colorantSetDs,
            int predictedSampleIndex,
            int maxPigments)
        {
            // Ingredients below this concentration are left out of the names, densities and
            // concentrations, except the one with Index 0, which is always kept. Example: an Index
            // 2 ingredient at 0.00001 is dropped, while the Index 0 ingredient is kept even at 0.
            var concentrationThreshold = 0.00005;
            var ingredients = matchingResult.Ingredients
                .Where(i => i.Index == 0 || i.Concentration >= concentrationThreshold)
                .ToList();

            // First throws InvalidOperationException if an ingredient OID is not in this colorant
            // set.
            var colorantRows = ingredients
                .Select(i => colorantSetDs.Ingredient.First(csi => csi.Ingredient_OID == i.Oid))
                .ToList();

            // Trailing spaces are trimmed from each name.
            var colorantNames = colorantRows
                .Select(ingredient => ingredient.GetTradeNameOrName().TrimEnd(' '))
                .ToArray();
            var colorantDensities = ingredients
                .Select(i => i.Density)
                .ToArray();
            var colorantConcentrations = ingredients
                .Select(i => i.Concentration)
                .ToArray();

            // Densities and concentrations line up by position because both come from the same
            // filtered list. The formatted values are reused later for the colorants list.
            var formattedConcentrationUnits = RecipeSummaryService.GetColorantConcentration(colorantConcentrations, colorantDensities, calculationParameters);

            // One rating per DeltaECmc value, in the same order, cast to int.
            var expertSystemRatings = colorimetryResult.DeltaECmc
                .Select(e => (int) RecipeSummaryService.GetExpertSystemRating(e))
                .ToArray();

            var delta = RecipeSummaryService.GetDelta(calculationParameters, colorimetryResult);

            // Missing light rows are logged as empty.
            Log.Debug($"CMC({calculationParameters.Light.ElementAtOrDefault(0)?.Illuminant}): {colorimetryResult.DeltaECmc.ElementAtOrDefault(0):f2}({expertSystemRatings.ElementAtOrDefault(0)}) " +
                      $"CMC({calculationParameters.Light.ElementAtOrDefault(1)?.Illuminant}): {colorimetryResult.DeltaECmc.ElementAtOrDefault(1):f2}({expertSystemRatings.ElementAtOrDefault(1)}) " +
                      $"CMC({calculationParameters.Light.ElementAtOrDefault(2)?.Illuminant}): {colorimetryResult.DeltaECmc.ElementAtOrDefault(2):f2}({expertSystemRatings.ElementAtOrDefault(2)}) ");

            // Opacity stays NaN without a contrast fit. A null array also fails the pattern test,
            // so the calculator only ever receives a non-empty contrast spectrum.
            var opacity = double.NaN;
            if (matchingResult.ContrastSpectrumFit is {Length: > 0})
            {
                opacity = ContrastOpacityTransparencyCalculator.Opacity(matchingResult.ColorSpectrumFit, matchingResult.ContrastSpectrumFit);
            }
            else
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("no over black spectrum -> no opacity possible");
            }

            // Cost is written into three columns. The offset column takes the offset-corrected
            // delta only when the target sample has offsets, and otherwise repeats delta. Null
            // combinatorics parameters are stored as an empty string. The trailing NaN values fill
            // the remaining numeric columns.
            var summaryEntry = recipeSummary.RecipeSummary.AddRecipeSummaryRow(
                delta,
                colorimetryResult.MetamericIndices.ElementAtOrDefault(0),
                colorimetryResult.MetamericIndices.ElementAtOrDefault(1),
                colorimetryResult.MetamericIndices.ElementAtOrDefault(2),
                matchingResult.Cost,
                matchingResult.RecipeCode,
                colorantNames.ElementAtOrDefault(0),
                colorantNames.ElementAtOrDefault(1),
                colorantNames.ElementAtOrDefault(2),
                colorantNames.ElementAtOrDefault(3),
                colorantNames.ElementAtOrDefault(4),
                colorantNames.ElementAtOrDefault(5),
                recipeGuid.ToString(),
                colorimetryResult.ContrastFit,
                colorimetryResult.DeltaECmc.ElementAtOrDefault(0),
                colorimetryResult.DeltaECmc.ElementAtOrDefault(1),
                colorimetryResult.DeltaECmc.ElementAtOrDefault(2),
                expertSystemRatings.ElementAtOrDefault(0),
                expertSystemRatings.ElementAtOrDefault(1),
                expertSystemRatings.ElementAtOrDefault(2),
                predictedSampleIndex,
                matchingResult.Dosage,
                formattedConcentrationUnits.ElementAtOrDefault(0),
                formattedConcentrationUnits.ElementAtOrDefault(1),
                formattedConcentrationUnits.ElementAtOrDefault(2),
                formattedConcentrationUnits.ElementAtOrDefault(3),
                formattedConcentrationUnits.ElementAtOrDefault(4),
                formattedConcentrationUnits.ElementAtOrDefault(5),
                false,
                "",
                0,
                combinatoricsParameters == null ? "" : combinatoricsParameters.ToXmlString(),
                Guid.Empty,
                colorimetryResult.ColorInconsistencies.ElementAtOrDefault(0),
                colorimetryResult.ColorInconsistencies.ElementAtOrDefault(1),
                colorimetryResult.ColorInconsistencies.ElementAtOrDefault(2),
                colorimetryResult.ColorInconsistencies.ElementAtOrDefault(3),
                RecipeSummaryService.GetColorPreviews(colorantRows, maxPigments),
                RecipeSummaryService.GetColorantsList(colorantRows, formattedConcentrationUnits),
                colorimetryResult.DeltaELabCh.DeltaL,
                colorimetryResult.DeltaELabCh.DeltaA,
                colorimetryResult.DeltaELabCh.DeltaB,
                colorimetryResult.DeltaELabCh.DeltaC,
                colorimetryResult.DeltaELabCh.DeltaH,
                colorimetryResult.CoordinateOverWhiteFit.L,
                colorimetryResult.CoordinateOverWhiteFit.a,
                colorimetryResult.CoordinateOverWhiteFit.b,
                colorimetryResult.CoordinateOverWhiteFit.C,
                colorimetryResult.CoordinateOverWhiteFit.h,
                SampleBO.HasOffsets(targetSampleRow)
                    ? colorimetryResult.DeltaEWithOffset
                    : delta,
                false,
                matchingResult.Cost,
                matchingResult.Cost,
                opacity,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN,
                double.NaN);
            // Flop is not computed here, so it is stored as DBNull.
            summaryEntry.SetFlopNull();
        }
    }
}

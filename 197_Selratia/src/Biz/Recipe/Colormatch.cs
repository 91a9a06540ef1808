using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using log4net;
using System.Text;
using System.Threading.Tasks;
using C15.Biz.Recipe;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Computation;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using static Selratia.Computation.Matching.Extensions.ExpertSystemParametersExtensions;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.Logging;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Biz.Recipe
{
    // Selratia.Biz.BusinessLayerHelper would otherwise hide the DataSet helper inside this namespace.
    using BusinessLayerHelper = Selratia.BusinessObject.BusinessLayerHelper;

    /// <summary>
    /// Entry object for recipe calculations: engine and helper services are static and created once
    /// through ObjectFactory, three helper services are per instance, and the only mutable instance
    /// state is _backingOid.
    /// </summary>
    public class Colormatch : IColormatch
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Colormatch));
        /// <summary>
        /// These static services are created when the type is initialized and are shared by every
        /// Colormatch instance and every call.
        /// </summary>
        private static readonly IRecipeCalcHelper RecipeCalcHelper = ObjectFactory.Create<IRecipeCalcHelper>();
        private static readonly IColorCoordinateCalculator ColorCoordinateCalculator = ObjectFactory.Create<IColorCoordinateCalculator>();
        private static readonly IColorDifferenceCalculator ColorDifferenceCalculator = ObjectFactory.Create<IColorDifferenceCalculator>();
        private static readonly IParallelOptionsProvider ParallelOptionsProvider = ObjectFactory.Create<IParallelOptionsProvider>();
        private static readonly ISelratiaCalc Calc = ObjectFactory.Create<ISelratiaCalc>();
        private static readonly SeNewRecipeCalculator RecipeCalculator = ObjectFactory.Create<SeNewRecipeCalculator>();
        private static readonly SePredictedSampleFactory PredictedSampleFactory = ObjectFactory.Create<SePredictedSampleFactory>();
        private static readonly SEPigmentWrapper SePigmentWrapper = ObjectFactory.Create<SEPigmentWrapper>();
        /// <summary>
        /// Lists the fixed leftovers that carry an amount, builds their combinations, and toggles
        /// leftover rows in the combinatorics parameters for each combination run.
        /// </summary>
        private readonly FixedLeftoverCombinatoricsForDS _fixedLeftoverCombinatorics = new FixedLeftoverCombinatoricsForDS();
        /// <summary>
        /// Supplies the excluded ingredient combinations of a template, which GetSeCombiList turns
        /// into the engine's combination list.
        /// </summary>
        private readonly IngredientCombiListServiceForDataSet _ingredientCombiListServiceForDataSet = new IngredientCombiListServiceForDataSet();
        /// <summary>
        /// Recipe conversion, correction recipes, negative-binder handling and ranking are all
        /// delegated to this service.
        /// </summary>
        private readonly ColormatchCorrectionService _colormatchCorrectionService = new ColormatchCorrectionService();
        /// <summary>
        /// Used when a caller passes null for moreMultiflux; with true, recipes above the
        /// multi-flux limit but with a 3-flux delta E of at most 20 are also refined.
        /// </summary>
        private const bool MoreMultifluxDefault = true;
        /// <summary>
        /// OID of the backing sample of the latest calculation; set at the start of
        /// CalculateRecipesII and CalculateManualRecipe, assigned by the correction service through
        /// out, and passed by ref into every conversion call.
        /// </summary>
        private Guid _backingOid;


        /// <summary>
        /// Matches the signature of CalculateRecipesV4 so the variant runners can repeat one
        /// calculation with altered parameters without knowing which method does the work.
        /// </summary>
        private delegate void CalculateRecipesDelegate(SampleBO recipeList, RecipeSummaryDS recipeSummaries, CalculateRecipesParameters calculateRecipesParameters, bool? moreMultiflux);

        /// <summary>
        /// Runs the full variant set once with the parameters as given, then once more for each
        /// combination of fixed leftovers with an amount, appending every result to recipeList and
        /// recipeSummaries; the first pass always stays in the output even when all combinations
        /// are later rejected.
        /// </summary>
        public void CalculateRecipesV3(
            SampleBO recipeList,
            RecipeSummaryDS recipeSummaries,
            CalculateRecipesParameters crp,
            bool? moreMultiflux)
        {
            // Binding to CalculateRecipesV4 means every variant run also logs its elapsed time.
            var calculateDelegate = new CalculateRecipesDelegate(CalculateRecipesV4);
            CalcRecV3WithAndWithoutContrastOptimization(recipeList, recipeSummaries, crp, calculateDelegate, moreMultiflux);

            // Use original fix leftovers to find all different combinations.
            var leftOverModeById = _fixedLeftoverCombinatorics.GetFixedLeftoversWithAmount(crp.CombinatoricsParams);
            // Any fixed leftover with an amount triggers the combination runs; with none, only the
            // first pass is kept.
            if (leftOverModeById.Count >= 1)
            {
                // Snapshot taken before any combination changes leftover rows, so each combination
                // can start again from the caller's combinatorics settings.
                var originalCombiParams = new CombinatoricsParametersBO((CombinatoricsParametersDS)crp.CombinatoricsParams);
                var leftoverCombis = _fixedLeftoverCombinatorics.GetCombinations(leftOverModeById);
                // In weight-of-total mode the leftover combinations are checked against the total
                // amount from the formulation parameters, and only those the helper keeps are
                // calculated.
                if (WeightMode.WeightOfTotal == _fixedLeftoverCombinatorics.GetWeightMode(crp.FormulationParams.FormulationParameter[0]))
                {
                    var totalAmount = crp.FormulationParams.GetAmount();
                    leftoverCombis = _fixedLeftoverCombinatorics.OnlyLeftoverCombisWhichDoNotExceedTotalAmount(leftOverModeById, leftoverCombis, totalAmount);
                }

                // When every combination is rejected the method returns early; the first-pass
                // recipes already merged are kept.
                if (leftoverCombis.Count == 0)
                {
                    // This is bad.
                    Log.WarnFormat("All possible combinations of fixed leftovers exceed the total amount.");
                    return;
                }

                // The same count fills both placeholders: each combination repeats the whole
                // variant set, so run time grows by that factor.
                Log.InfoFormat("Found {0} combinations of fixed leftovers, calculation will take {0} times longer.", leftoverCombis.Count);

                // Combinations run one after another on the same crp, which is why each run
                // restores the combinatorics parameters before the next starts.
                foreach (var combination in leftoverCombis)
                {
                    CallCalcRecV3WithCombi(recipeList, recipeSummaries, crp, combination, calculateDelegate, originalCombiParams, moreMultiflux);
                }
            }
        }

        /// <summary>
        /// Runs the variant set for one leftover combination into temporary datasets and merges
        /// them into the caller's lists. It then replaces crp.CombinatoricsParams with a fresh copy
        /// of the snapshot, because EnableDisableRespectiveLeftovers changed the current object.
        /// </summary>
        private void CallCalcRecV3WithCombi(SampleBO recipeList, RecipeSummaryDS recipeSummaries, CalculateRecipesParameters crp,
            LinkedList<Guid> combination, CalculateRecipesDelegate calculateDelegate, CombinatoricsParametersBO originalCombiParams, bool? moreMultiflux)
        {
            _fixedLeftoverCombinatorics.EnableDisableRespectiveLeftovers(combination, crp.CombinatoricsParams);
            SampleBO recipeListTmp = new SampleBO();
            RecipeSummaryDS recipeSummariesTmp = new RecipeSummaryDS();
            CalcRecV3WithAndWithoutContrastOptimization(recipeListTmp, recipeSummariesTmp, crp, calculateDelegate, moreMultiflux);
            recipeList.Merge(recipeListTmp);
            recipeSummaries.Merge(recipeSummariesTmp);
            // A new copy is made for every combination; assigning the snapshot itself would let
            // the next EnableDisableRespectiveLeftovers call alter it and corrupt later
            // restorations.
            crp.CombinatoricsParams = new CombinatoricsParametersBO((CombinatoricsParametersDS)originalCombiParams);
        }

        /// <summary>
        /// Debug-only dump of a summary table; returns at once when debug logging is off, so the
        /// formatting cost is paid only when it is logged.
        /// </summary>
        private static void WriteRecipeListsIntoLog(string msg, RecipeSummaryDS recipeSummaries)
        {
            if (!Log.IsDebugEnabled) return;
            Log.Debug("");
            Log.Debug(msg);
            // Walks from the last row to the first, so the log lists recipes in reverse table
            // order.
            for (var i = recipeSummaries.RecipeSummary.Count - 1; i >= 0; i--)
            {
                // Null colorant cells print as empty strings instead of throwing
                // StrongTypingException from the typed accessor.
                var colorant0 = recipeSummaries.RecipeSummary[i].IsColorant0Null() ? "" : recipeSummaries.RecipeSummary[i].Colorant0;
                var colorant1 = recipeSummaries.RecipeSummary[i].IsColorant1Null() ? "" : recipeSummaries.RecipeSummary[i].Colorant1;
                var colorant2 = recipeSummaries.RecipeSummary[i].IsColorant2Null() ? "" : recipeSummaries.RecipeSummary[i].Colorant2;
                var colorant3 = recipeSummaries.RecipeSummary[i].IsColorant3Null() ? "" : recipeSummaries.RecipeSummary[i].Colorant3;
                // Math.Round with two digits rounds midpoints to even, so 0.125 logs as 0.12.
                var contrast = Math.Round(recipeSummaries.RecipeSummary[i].Contrast, 2);
                var deltaE = Math.Round(recipeSummaries.RecipeSummary[i].DeltaEWithOffset, 2);
                var mi2 = Math.Round(recipeSummaries.RecipeSummary[i].MetamericIndex2, 2);
                var mi3 = Math.Round(recipeSummaries.RecipeSummary[i].MetamericIndex3, 2);
                Log.DebugFormat("recipe {0}; {1}; {2}; {3} -> dE:{4} mi:{5} {6} contrast: {7}", colorant0, colorant1, colorant2, colorant3, deltaE, mi2, mi3, contrast);
            }
            Log.Debug("^^^^^^^^^^^^^^^^^^^^^^^^");
        }

        /// <summary>
        /// Runs up to four variants: (1) contrast optimization forced on, (2) the same with pots
        /// stripped, and, only when the backing has over-black spectra, (3) contrast optimization
        /// disabled and (4) disabled with pots stripped. Results are appended with Merge and
        /// duplicates are not removed here; DeleteDuplicateRecipes, called from CutRecipeList,
        /// removes them later. The shared CalculationParameters row flag is changed in place and
        /// set back to the caller's value at the end.
        /// </summary>
        private static void CalcRecV3WithAndWithoutContrastOptimization(
            SampleBO recipeList,
            RecipeSummaryDS recipeSummaries,
            CalculateRecipesParameters crp,
            CalculateRecipesDelegate calculateDelegate,
            bool? moreMultiflux)
        {
            // Requires at least one CalculationParameters row; the flag is changed on this row,
            // which crp and the delegate both read.
            var calcParamDs = crp.CalculationParams.CalculationParameters[0];
            // The caller's setting is saved so it can be restored once all variants have run.
            var disableContrastOptimization = calcParamDs.DisableContrastOptimization;
            // The first variant always runs with contrast optimization, whatever the caller
            // configured.
            calcParamDs.DisableContrastOptimization = false;
            // The first variant writes straight into the caller's datasets; the later ones go
            // through temporaries so each can be logged on its own before merging.
            calculateDelegate(recipeList, recipeSummaries, crp, moreMultiflux);
            WriteRecipeListsIntoLog("1. recipes with contrast optimization", recipeSummaries);

            SampleBO recipeListTmp = new SampleBO();
            RecipeSummaryDS recipeSummariesTmp = new RecipeSummaryDS();
            
            CalculateWithoutPots(recipeListTmp, recipeSummariesTmp, crp, calculateDelegate, moreMultiflux);
            WriteRecipeListsIntoLog("2. recipes Without POTS combinations", recipeSummariesTmp);
            recipeList.Merge(recipeListTmp);
            recipeSummaries.Merge(recipeSummariesTmp);

            // Over-black spectra are needed before the contrast-free variants are tried; without
            // them only variants 1 and 2 run.
            if (crp.BackingBo.HasOverBlackSpectra)
            {
                // now calculate without contrast optimization, could fitting of color leads to smaller dE by using higher contrast
                recipeListTmp = new SampleBO();
                recipeSummariesTmp = new RecipeSummaryDS();
                // The flag stays true for the no-pots run that follows, so variant 4 combines both
                // changes.
                calcParamDs.DisableContrastOptimization = true;
                calculateDelegate(recipeListTmp, recipeSummariesTmp, crp, moreMultiflux);
                WriteRecipeListsIntoLog("3. recipes Without CONTRAST optimization", recipeSummariesTmp);

                recipeList.Merge(recipeListTmp);
                recipeSummaries.Merge(recipeSummariesTmp);

                // now calculate without contrast optimization and without pots
                recipeListTmp = new SampleBO();
                recipeSummariesTmp = new RecipeSummaryDS();
                CalculateWithoutPots(recipeListTmp, recipeSummariesTmp, crp, calculateDelegate, moreMultiflux);
                WriteRecipeListsIntoLog("4. recipes Without CONTRAST + wo POTS", recipeSummariesTmp);
                recipeList.Merge(recipeListTmp);
                recipeSummaries.Merge(recipeSummariesTmp);
            }

            // Restores the caller's value, so after a normal return the row looks as it did before
            // the call.
            calcParamDs.DisableContrastOptimization = disableContrastOptimization;
        }

        /// <summary>
        /// Strips pot membership in steps (Pot3, then Pot2, then Pot1), and each step keeps the
        /// earlier removals. It calculates after each step that actually changed something. Work
        /// happens on a copy of the combinatorics parameters assigned to crp, and the original
        /// object is put back at the end.
        /// </summary>
        private static void CalculateWithoutPots(SampleBO recipeList, RecipeSummaryDS recipeSummaries, CalculateRecipesParameters crp,
                                                           CalculateRecipesDelegate calculateDelegate, bool? moreMultiflux)
        {
            // With no ingredient having a positive low concentration limit, pots change nothing;
            // an empty ingredient list also returns here.
            if (!crp.CombinatoricsParams.Ingredient.Any(i => i.LowConcLimit > 0))
            {
                // Recipes without pot should be same as with pot because low conc limit is zero by default.
                return;
            }

            // Only the reference is kept; the copy assigned next is the object that gets modified,
            // so the caller's rows keep their pot flags.
            var originalCombiParams = crp.CombinatoricsParams;
            crp.CombinatoricsParams = new CombinatoricsParametersBO((CombinatoricsParametersDS)crp.CombinatoricsParams);
            // Each step runs only if some ingredient still has that pot flag; otherwise it would
            // repeat the previous calculation.
            if (crp.CombinatoricsParams.Ingredient.Any(i => i.Pot3))
            {
                // Remove Pot 3.
                foreach (var ingredient in crp.CombinatoricsParams.Ingredient)
                {
                    ingredient.Pot3 = false;
                }
                // calc again
                var tmpRecipeList = new SampleBO();
                var tmpRecipeSummaries = new RecipeSummaryDS();
                calculateDelegate(tmpRecipeList, tmpRecipeSummaries, crp, moreMultiflux);
                recipeList.Merge(tmpRecipeList);
                recipeSummaries.Merge(tmpRecipeSummaries);
            }

            if (crp.CombinatoricsParams.Ingredient.Any(i => i.Pot2))
            {
                // Remove Pot 2
                foreach (var ingredient in crp.CombinatoricsParams.Ingredient)
                {
                    ingredient.Pot2 = false;
                }
                // calc again
                var tmpRecipeList = new SampleBO();
                var tmpRecipeSummaries = new RecipeSummaryDS();
                calculateDelegate(tmpRecipeList, tmpRecipeSummaries, crp, moreMultiflux);
                recipeList.Merge(tmpRecipeList);
                recipeSummaries.Merge(tmpRecipeSummaries);
            }

            if (crp.CombinatoricsParams.Ingredient.Any(i => i.Pot1))
            {
                // Remove Pot 1
                foreach (var ingredient in crp.CombinatoricsParams.Ingredient)
                {
                    ingredient.Pot1 = false;
                }
                // By this point Pot1 and Pot2 are false on every row, because they were cleared
                // here or never set, so the count is the number of Mandatory ingredients. The
                // engine is called only when at least two remain: with one mandatory ingredient
                // the step is skipped.
                if (crp.CombinatoricsParams.Ingredient.Count(i => i.Mandatory || i.Pot1 || i.Pot2 || i.Pot2) > 1)
                {
                    // everything else is then pot4, no need to calc with this combination.
                    // Just one pigmet is remaining, it's pot4. It's not sensful to do low conc limit for single pigment.

                    // calc again
                    var tmpRecipeList = new SampleBO();
                    var tmpRecipeSummaries = new RecipeSummaryDS();
                    calculateDelegate(tmpRecipeList, tmpRecipeSummaries, crp, moreMultiflux);
                    recipeList.Merge(tmpRecipeList);
                    recipeSummaries.Merge(tmpRecipeSummaries);
                }
            }

            // Puts back the caller's object; the stripped copy is discarded.
            crp.CombinatoricsParams = originalCombiParams;
        }

        /// <summary>
        /// Drops every recipe whose leftover row needs more than the stock of that leftover. For
        /// example, stock 5 and FormulationConcentration 6 removes the recipe. Leftovers not found
        /// in the combinatorics ingredients, or with null stock or stock of at most 1e-7, impose no
        /// limit.
        /// </summary>
        private static void RemoveOutOfStockLeftoverRecipes(SampleBO recipeList, RecipeSummaryDS recipeSummary, CombinatoricsParametersBO combinatoricsParameters)
        {
            // Iterates backwards because removing a sample shifts the positions of the samples
            // after it.
            for (var i = recipeList.Sample.Count - 1; i >= 0; i--)
            {
                foreach (var recipeRow in recipeList.Sample[i].GetSolidRecipeRows())
                {
                    if (recipeRow.Ingredient_Type == SampleDS.SolidRecipeRow.TYPE_LEFTOVER)
                    {
                        var ingredient = combinatoricsParameters.Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
                        if (ingredient != null && !ingredient.IsInStockAmountNull()
                            && ingredient.InStockAmount > 0.0000001 && ingredient.InStockAmount < recipeRow.FormulationConcentration)
                        {
                            // This solid_recipe row has more leftover pigments than we have in stock.
                            recipeSummary.RecipeSummary.FindBySample_OID(recipeList.Sample[i].Sample_OID.ToString()).Delete();
                            recipeList.RemoveSample_BySample_OID(recipeList.Sample[i].Sample_OID);
                            // Stops checking the remaining rows of a sample that has just been
                            // removed, since recipeList.Sample[i] no longer refers to it.
                            break;
                        }
                    }
                }
            }
            // Commits the deletions so the deleted rows leave both tables.
            recipeSummary.AcceptChanges();
            recipeList.AcceptChanges();
        }

        /// <summary>
        /// Filters recipes by delta E, contrast, metamerism, pigment load, cost and expert rating
        /// through the shared helper, which reaches both datasets by index through
        /// CommonIntermediateResultList. It then applies the stock check only when combinatorics
        /// parameters are given.
        /// </summary>
        public void RemoveOutOfRangeRecipes(SampleBO recipeList, RecipeSummaryDS recipeSummary, double maxDeltaE, bool isContrastEnabled, double contrastLowerLimit, double contrastUpperLimit, double mi1Limit, double mi2Limit, double pigmentLoadLower, double pigmentLoadUpper, double pigmentLoadFix, double? costPerUnitLimit, int numberOfDigitsColorimetry, CombinatoricsParametersBO combinatoricsParameters, bool volumetric, bool removeRecipesWithBadExpertRating)
        {
            var recipeCalcCompletedInfo = new RecipeCalcCompletedInfo(); // safe to ignore because there is no completedInfoHandler in colibri colormatching
            RecipeCalcHelper.RemoveOutOfRangeRecipes(new CommonIntermediateResultList(recipeList, recipeSummary), maxDeltaE,
                isContrastEnabled, contrastLowerLimit, contrastUpperLimit, mi1Limit, mi2Limit,
                pigmentLoadLower, pigmentLoadUpper, pigmentLoadFix, costPerUnitLimit, numberOfDigitsColorimetry,
                recipeCalcCompletedInfo, volumetric, removeRecipesWithBadExpertRating, BatchRecipeScanType.Standards);
            // Commits the helper's deletions before the stock pass, which reads the tables by
            // position.
            recipeSummary.AcceptChanges();
            recipeList.AcceptChanges();

            if (combinatoricsParameters != null)
            {
                // This function is only called during the JOB, where in stock amounts are processed.
                RemoveOutOfStockLeftoverRecipes(recipeList, recipeSummary, combinatoricsParameters);
            }
        }

        /// <summary>
        /// Timing wrapper: DateTime ticks are 100 ns, so dividing by 10 and then 1000 gives
        /// milliseconds (25,000,000 ticks give 2500 ms).
        /// </summary>
        public void CalculateRecipesV4(SampleBO recipeList, RecipeSummaryDS recipeSummaries, CalculateRecipesParameters crp, bool? moreMultiflux)
        {
            var start = DateTime.UtcNow.Ticks;
            CalculateRecipesII(recipeList, recipeSummaries, crp, moreMultiflux);
            var time = (DateTime.UtcNow.Ticks - start) / 10 / 1000;
            Log.InfoFormat("Time for whole calculation: '{0}' ms", time);
        }

        /// <summary>
        /// Main calculation. It applies stock limits and picks 3-flux spectrum conditions, then
        /// runs engine combinatorics. Next it optionally refines each recipe with the configured
        /// multi-flux model in parallel. It converts the results into recipeList and
        /// recipeSummaries, fills the exposed-binder columns, runs negative-binder handling, and
        /// rebuilds the lists when warnings must be attached. Finally the converted target is
        /// copied back into inCrp.TargetBo.
        /// </summary>
        public void CalculateRecipesII(SampleBO recipeList, RecipeSummaryDS recipeSummaries, CalculateRecipesParameters inCrp, bool? moreMultiflux)
        {

            // Copy input variables, so that they will not be changed in this function.
            var crp = new CalculateRecipesParameters(inCrp);
            // Warnings collected here, such as the multi-flux fallback, are later written onto
            // every recipe sample.
            var warnings = new KeyValuePairs();
            var calcParamDs = crp.CalculationParams.CalculationParameters[0];
            var calcModel = calcParamDs.ScientificEngineModel;
            var volumetric = calcParamDs.Volumetric;
            // The check runs on the copied parameters and stops with ApplicationException before
            // any engine work.
            if (crp.CombinatoricsParams == null)
            {
                throw new ApplicationException("Combinatorics Parameters is null");
            }

            // Stock turns into a concentration limit in percent of the total amount, capped at
            // 100. For a total of 200, stock 50 gives 25, and stock 300 gives 150 capped to 100.
            // Fixed ingredients get it as fixConc, others as UpperConcLimit.
            var totalAmount = crp.FormulationParams.GetAmount();
            // A total of zero or less skips the limits, which also avoids dividing by zero.
            if (totalAmount > 0)
            {
                foreach (var combiIngredient in crp.CombinatoricsParams.Ingredient)
                {
                    // Deleted rows are skipped first because reading any field of a deleted
                    // DataRow throws DeletedRowInaccessibleException.
                    if (combiIngredient.RowState != DataRowState.Deleted && combiIngredient.InCalculation // entries with InCalculation == false will be calculated without constraints
                        && !combiIngredient.IsInStockAmountNull() && combiIngredient.InStockAmount > 0)
                    {
                        var limit = Math.Min(100, (100 * combiIngredient.InStockAmount / totalAmount));
                        if (combiIngredient.fix)
                        {
                            combiIngredient.fixConc = limit;
                        }
                        else
                        {
                            combiIngredient.UpperConcLimit = limit;
                        }
                    }
                }
            }

            // Requires at least one backing sample; this OID is handed by ref to the conversion
            // and sample-factory calls.
            _backingOid = crp.BackingBo.Sample[0].Sample_OID;
            // A null geometry becomes an empty string for spectrum-condition selection.
            var geometry = calcParamDs.IsGeometryNull() ? "" : calcParamDs.Geometry;
            crp.TargetBo.MergeEqualSpectrumConditions(SPECTRUM_COMPATIBILITY_WARNING.USE_BIGGER_SPECTRUM_CONDITION); // this was in front of everything also for recalc recipe or manual recipe, but for correction and revval
            // Both adjustments run before spectrum-condition selection, which reads crp.TargetBo.
            crp.TargetBo.RemoveUnusedSpectrumConditions();
            var colorantSet = new ColorantSetBO(crp.ColorantSetDs);
            // Combinatorics always works in 3-flux, so the spectrum condition is chosen for Flux3
            // here; the multi-flux condition is chosen later only if refinement succeeds.
            var bestFitSc = SpectrumConditionHelper.GetBestSpectrumConditions(crp.TargetBo, colorantSet, ScientificEngineModel.Flux3, volumetric, geometry);
            var spectrumCondition = bestFitSc.SpectrumConditions[0];
            // The value count of the chosen condition sets the number of spectral points the light
            // DTOs are built with.
            var spectralPoints = bestFitSc.SpectrumConditions[0].ValuesCount;
            // The target is converted to the chosen condition before its engine DTO is built from
            // it.
            crp.TargetBo.Convert(spectrumCondition);
            var target = SEProbeWrapper.GetSampleDtoForCombinatorics(
                        crp.TargetBo,
                        spectrumCondition,
                        crp.FormulationParams,
                        crp.CalculationParams,
                        sampleIndex: 0,
                        ignoreArtificial: false,
                        colorantSet.GetSubIndustryOrDefault().HasOpticalContact);

            // The colorant set is given the chosen conditions before pigments are built from it.
            colorantSet.SetTargetSpectrumConditions(bestFitSc);

            var pigments = SePigmentWrapper.GetPigmentsForCombinatorics(colorantSet,
                crp.CombinatoricsParams,
                crp.FormulationParams,
                crp.ExpertSystemParams,
                ScientificEngineModel.Flux3, volumetric, RECIPE_WIZARD_MODE.NONE);
            var backing = SESubstrateWrapper.GetSubstrateDto(crp.BackingBo, spectrumCondition);
            var lights = crp.CalculationParams.GetLightDtos(spectralPoints, spectrumCondition.GetBandpassCorrectedState());
            // Asks the engine for twice the requested recipe count, clamped to 50..300. For
            // example, 10 requested gives 20, raised to 50; 40 gives 80; 200 gives 400, capped to
            // 300.
            var batchCount = Math.Clamp(calcParamDs.NumberOfRecipes * 2, 50, 300);

            var expertKeys = crp.ExpertSystemParams.GetExpertKeys();
            // Excluded ingredient combinations of the template become the engine's combination
            // list for both calculation paths.
            var combiList = GetSeCombiList(_ingredientCombiListServiceForDataSet.GetExcludeCombinations(crp.CombinatoricsParams.IngredientCombiList.ExcludeListOid, crp.ColormatchTemplateName, colorantSet));
            // Users with the ScientificEngineCombinatorics permission take a separate path:
            // RecipeCalculator's predicted recipes are added directly and the method returns. That
            // path skips multi-flux refinement, negative-binder handling, warning attachment and
            // the copy of TargetBo back into inCrp.
            if (ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ScientificEngineCombinatorics))
            {
                Log.Debug("Using ScientificEngineCombinatorics");
                var combinatorics = RecipeCalculator.Calculate(colorantSet, crp.TargetBo, crp.BackingBo, crp.CalculationParams, crp.FormulationParams, crp.CombinatoricsParams, bestFitSc, combiList);

                // Max on an empty PredictedRecipes sequence throws InvalidOperationException, so
                // this path expects at least one recipe.
                var maxIngredientNumber = combinatorics.PredictedRecipes.Max(s => s.Ingredients.Count);

                // Each recipe gets its position in the result as its batch index, and the largest
                // ingredient count lets every sample be laid out with the same number of
                // ingredient slots.
                foreach (var (recipe, index) in combinatorics.PredictedRecipes.Select((recipe, index) => (recipe, index)))
                {
                    PredictedSampleFactory.AddPredictedSample(recipeList, recipeSummaries, recipe, bestFitSc,
                        crp.CalculationParams, crp.FormulationParams, crp.CombinatoricsParams, crp.TargetBo, volumetric,
                        ref _backingOid, colorantSet, index, maxIngredientNumber, crp.TargetBo.SpectrumConditions.First().GetBandpassCorrectedState(), spectrumCondition.GetBandpassCorrectedState());
                }
                UpdateExposedEntriesInRecipeSummary(recipeList, recipeSummaries, crp, combinatorics.PredictedRecipes.Convert(), bestFitSc, crp.CalculationParams, crp.FormulationParams.FormulationParameter[0]);
                return;
            }

            // Run Combinatorics
            var start = DateTime.UtcNow.Ticks;
            // Blocks on the async engine call; exceptions from the task surface wrapped in
            // AggregateException.
            var combinatoricsResultDto = Calc.Combinatorics(new CombinatoricsSeRequest(target, pigments, backing, lights, ScientificEngineModel.Flux3.ToPredictionModelDto(), batchCount, expertKeys, combiList)
            ).Result;
            // Engine-side errors are turned into an exception before any result field is read.
            combinatoricsResultDto.ThrowScientificEngineExceptionIfErrorInCombinatorics();

            // The approximate and exact totals are only logged.
            var totAppr = combinatoricsResultDto.diagnostics.tot_approx;
            var totExact = combinatoricsResultDto.diagnostics.tot_exact;
            var predictedSampleDtos = combinatoricsResultDto.result;
            var recipeCount = predictedSampleDtos.Count;
            // start is reused to hold the elapsed milliseconds for the log line.
            start = (DateTime.UtcNow.Ticks - start) / 10 / 1000;
            Log.DebugFormat("Time for Calc.Combinatorics(): {0} ms", start);

            if (recipeCount == 0)
            {
                // With no results the caller's datasets stay untouched and TargetBo is not copied
                // back into inCrp.
                return; // we don't even find a recipe on white, so skip 16-flux validation
            }

            Log.Info("Calc.Combinatorics rc=" + recipeCount + ", total=" + totAppr + ", exact=" + totExact);
            // Restarts the timer to measure everything after combinatorics.
            start = DateTime.UtcNow.Ticks;
            // 31102 Calc-Combinatorics:0
            // 31103 Calc-Combinatorics:1 or more recipes found
            // 31104 Recipe has achieved exact target or close to the target
            SeRcAnalysis.AnalyzeCalcCombinatoricsRc(recipeCount);

            // One target DTO per predicted recipe, derived from that prediction, so later
            // recalculations at index i use the matching target.
            var targetSampleDtos = predictedSampleDtos.Select(predicted => target.GetTargetSampleDto(predicted)).ToList();

            // A null MaxDeltaE counts as 20.
            var maxDeltaE = calcParamDs.IsMaxDeltaENull() ? 20 : calcParamDs.MaxDeltaE;
            // Decides which recipes get multi-flux refinement: 2 × maxDeltaE when effect pigments
            // are in the calculation, otherwise 1.2 × maxDeltaE + 2. With maxDeltaE 2 that is 4 or
            // 4.4; with 20 it is 40 or 26.
            var deltaEMultiFluxLimit = crp.CombinatoricsParams != null && crp.CombinatoricsParams.HasInCalculationEffectPigments()
                ? 2 * maxDeltaE
                : 1.2 * maxDeltaE + 2;

            // True only for volumetric calculation with a volume-to-surface formulation; it sends
            // the calculation into the refinement branch even when the model is Flux3.
            var isVolumetric = crp.CalculationParams.CalculationParameters[0].Volumetric && crp.FormulationParams.FormulationParameter[0].GetFormulationType() == FORMULATION_TYPE.VOLUME_TO_SURFACE;
            var multiFluxCalcDone = false;
            List<ColibriMeasuredSubstrateDto> tmpUnterlage;
            // Refinement is attempted for any non-Flux3 model, or for the volumetric case above.
            if (calcModel != ScientificEngineModel.Flux3 || isVolumetric)
            {
                try
                {
                    // A null argument takes MoreMultifluxDefault.
                    moreMultiflux ??= MoreMultifluxDefault;
                    // Assigned to bestFitSc only after every pigment is confirmed to have data for
                    // calcModel, so a failure leaves the 3-flux conditions in place.
                    var bestFitSpectrumConditions = SpectrumConditionHelper.GetBestSpectrumConditions(crp.TargetBo, colorantSet, calcModel, volumetric, geometry);
                    pigments = SePigmentWrapper.GetPigmentsForCombinatorics(
                        colorantSet,
                        crp.CombinatoricsParams,
                        crp.FormulationParams,
                        crp.ExpertSystemParams,
                        calcModel,
                        volumetric,
                        recipeWizardMode: RECIPE_WIZARD_MODE.NONE);

                    // Any pigment without optical data for calcModel aborts refinement by throwing
                    // into the catch below, as does a failure while picking spectrum conditions.
                    if (pigments.Any(pigment => pigment.PigmentDto.config.model != calcModel.ToPredictionModelDto()))
                    {
                        throw new Exception("multi-flux data not found!");
                    }

                    multiFluxCalcDone = true;
                    bestFitSc = bestFitSpectrumConditions; // replace best spectrum conditions with one containing multi-flux optical data
                }
                catch
                {
                    // On failure the parameters row is switched to Flux3 and a warning is stored.
                    // multiFluxCalcDone stays false, so the 3-flux combinatorics results are kept
                    // unrefined.
                    calcParamDs.SetScientificEngineModel(ScientificEngineModel.Flux3); // switch to 3-flux, so client behaves correctly
                    warnings.Put("COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE", LiteralsResx.WARNING, LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);
                }

                if (multiFluxCalcDone)
                {
                    // Refinement passes no physical samples and only the backing as substrate.
                    var physicalSample = new List<ColibriPhysicalSampleDto>();
                    tmpUnterlage = new List<ColibriMeasuredSubstrateDto> { backing };
                    // Runs the per-recipe refinement in parallel; each iteration reads and writes
                    // only index i of predictedSampleDtos and targetSampleDtos, so the lists are
                    // never resized.
                    Parallel.For(0, targetSampleDtos.Count, new ParallelOptions() { MaxDegreeOfParallelism = ParallelOptionsProvider.GetMaxDegreeOfParallelism() }, i =>
                    {
                        // delta_w[3] holds the delta E read from each prediction; this is the
                        // 3-flux value before refinement.
                        var deltaEFrom3Flux = predictedSampleDtos[i].delta_w[3];
                        // Recipes within the multi-flux limit are always recalculated with the
                        // configured model, with at most 20 iterations.
                        if (deltaEFrom3Flux <= deltaEMultiFluxLimit)
                        {
                            try
                            {
                                var r = Calc.Recipe(new RecipeSeRequest(targetSampleDtos[i], physicalSample, pigments, tmpUnterlage, lights, calcModel.ToPredictionModelDto(), expertKeys, MaxIter: 20)).Result;
                                // On an engine error the message is logged and the return code
                                // analysed; the result is still assigned below.
                                if (r.is_error)
                                {
                                    Log.ErrorFormat("A SE error: {0}", r.error.error_message);
                                    SeRcAnalysis.AnalyzeCalcRecipeRc(r.error.GetReturnCode(), -1);
                                }

                                predictedSampleDtos[i] = r.result;
                                // The target DTO is rebuilt from the refined prediction so it
                                // matches the new recipe.
                                targetSampleDtos[i] = targetSampleDtos[i].GetTargetSampleDto(predictedSampleDtos[i]);

                                SeRcAnalysis.AnalyzeCalcRecipeRc(r.diagnostics.return_code, r.diagnostics.iterations);
                            }
                            catch (ScientificEngineException e)
                            {
                                Log.Error("SE error in multiflux calculation. We are setting delta E to a huge value in order to skip the recipe.", e);
                                predictedSampleDtos[i].delta_w[3] = double.MaxValue; // we will get a maximum delta E due to the invalid recipe especially for contrast recipes
                            }

                            if (Log.IsDebugEnabled)
                            {
                                Log.Debug($"MULTIFLUX deltaE: {predictedSampleDtos[i].delta_w[3]} deltaEFrom3Flux: {deltaEFrom3Flux} {targetSampleDtos[i].TargetSampleDto.contrast}");
                            }
                        }
                        else
                        {
                            // If the Combinatorics deltaE is already close to lower threshold (Max dE) we do immediately make a multiflux calc #25165
                            if (moreMultiflux is true and true && deltaEFrom3Flux <= 20)
                            {
                                try
                                {
                                    // Same request as the in-limit branch, so both branches refine
                                    // under identical settings.
                                    var r = Calc.Recipe(new RecipeSeRequest(targetSampleDtos[i], physicalSample, pigments, tmpUnterlage, lights, calcModel.ToPredictionModelDto(), expertKeys, 20)).Result;
                                    if (r.is_error)
                                    {
                                        Log.ErrorFormat("A SE error: {0}", r.error.error_message);
                                        SeRcAnalysis.AnalyzeCalcRecipeRc(r.error.GetReturnCode(), -1);
                                    }
                                    
                                    predictedSampleDtos[i] = r.result;
                                    targetSampleDtos[i] = targetSampleDtos[i].GetTargetSampleDto(predictedSampleDtos[i]);

                                    SeRcAnalysis.AnalyzeCalcRecipeRc(r.diagnostics.return_code, r.diagnostics.iterations);
                                }
                                catch (ScientificEngineException e)
                                {
                                    Log.Error("SE error in multiflux calculation. We are setting delta E to a huge value in order to skip the recipe.", e);
                                    predictedSampleDtos[i].delta_w[3] = double.MaxValue; // we will get a maximum delta E due to the invalid recipe especially for contrast recipes
                                }

                                // The rest of this branch only logs whether the extra calculation
                                // produced a recipe under maxDeltaE and how far above the wider 2
                                // × limit filter it started; it changes no data.
                                var deltaEMultiflux = predictedSampleDtos[i].delta_w[3];
                                if (deltaEMultiflux < maxDeltaE)
                                {
                                    if (deltaEFrom3Flux <= 2 * deltaEMultiFluxLimit)
                                    {
                                        Log.Warn($"!!!! MULTIFLUX deltaE: {deltaEMultiflux} deltaEFrom3Flux: {deltaEFrom3Flux} {targetSampleDtos[i].TargetSampleDto.contrast} - slow calc leads to more valid results!");
                                    }
                                    else
                                    {
                                        Log.Warn($"!!!! MULTIFLUX deltaE: {deltaEMultiflux} deltaEFrom3Flux: {deltaEFrom3Flux} {targetSampleDtos[i].TargetSampleDto.contrast} - slow calc leads to more valid results! larger filter was not large enough: {2 * deltaEMultiFluxLimit}!!!");
                                    }
                                }
                                else
                                {
                                    Log.Info($"slow MULTIFLUX deltaE: {deltaEMultiflux} deltaEFrom3Flux: {deltaEFrom3Flux} {targetSampleDtos[i].TargetSampleDto.contrast} - loss of performance (more calc but not valid result)");
                                }
                            }
                            else
                            {
                                Log.Debug($"deltaEFrom3Flux too large -> omit MULTIFLUX calc: {deltaEFrom3Flux} {targetSampleDtos[i].TargetSampleDto.contrast}");
                            }
                        }
                    });
                }
            }

            // Reassigned here because it was only set inside the refinement branch, and the
            // compiler needs it definitely assigned before use.
            tmpUnterlage = new List<ColibriMeasuredSubstrateDto> { backing };
            // Converts every predicted DTO into sample and summary rows, using the multi-flux
            // conditions when refinement ran and the 3-flux ones otherwise.
            ConvertToWysiwygRecipeAndFillDs(bestFitSpectrumConditions: bestFitSc, recipeList: recipeList, recipeSummary: recipeSummaries,
                targetSampleDtos: targetSampleDtos, predictedSampleDtos: predictedSampleDtos, backing: tmpUnterlage,
                calculationParams: crp.CalculationParams, standard: target, formulationParameters: crp.FormulationParams, pigments: pigments,
                combinatoricsParametersBo: crp.CombinatoricsParams, target: crp.TargetBo,
                scientificEngineModel: calcModel, volumetric: volumetric, lights: lights, expertKeys: expertKeys, colorantSet);

            UpdateExposedEntriesInRecipeSummary(recipeList, recipeSummaries, crp, predictedSampleDtos.Convert(), bestFitSpectrumConditions: bestFitSc, crp.CalculationParams, crp.FormulationParams.FormulationParameter[0]);

            // Warnings per recipe, keyed by batch index, so they survive the rebuild below.
            var warningsList = new Dictionary<int, KeyValuePairs>();
            // Relies on Sample row i and RecipeSummary row i describing the same recipe.
            for (var i = 0; i < recipeList.Sample.Count; i++)
            {
                var sampleRow = recipeList.Sample[i];
                var recipeSummaryRow = recipeSummaries.RecipeSummary[i];
                // Method-level warnings are written first and then read back together with any
                // engine warnings the conversion stored on the row.
                SampleBO.SetSEWarnings(sampleRow, warnings);
                var recipeIndexInBatch = (int)recipeSummaryRow.Index;
                var seWarnings = SampleBO.GetSEWarnings(sampleRow);
                // The negative-binder check is the left operand of ||, so it runs for every recipe
                // whether or not warnings exist.
                if (CheckAndHandleNegativeBinderCase(sampleRow, recipeList.SolidRecipe, backing, targetSampleDtos[recipeIndexInBatch], pigments, expertKeys, calcModel, volumetric, lights,
                        crp.FormulationParams, crp.CombinatoricsParams, colorantSet) || seWarnings.Count > 0)
                {
                    // Dictionary.Add throws on a repeated key, so batch indexes of the converted
                    // recipes must be unique.
                    warningsList.Add(recipeIndexInBatch, SampleBO.GetSEWarnings(sampleRow));
                }
            }

            // Clear discards the warnings stored on the rows, so they are captured in warningsList
            // first. Then both lists are rebuilt from the DTOs, the exposed columns are refilled,
            // and the warnings and the Warning flag are written back by batch index.
            if (warningsList.Count > 0)
            {
                recipeList.Clear();
                recipeSummaries.Clear();

                ConvertToWysiwygRecipeAndFillDs(bestFitSpectrumConditions: bestFitSc, recipeList: recipeList, recipeSummary: recipeSummaries,
                    targetSampleDtos: targetSampleDtos, predictedSampleDtos: predictedSampleDtos, backing: tmpUnterlage,
                    calculationParams: crp.CalculationParams, standard: target, formulationParameters: crp.FormulationParams, pigments: pigments,
                    combinatoricsParametersBo: crp.CombinatoricsParams, target: crp.TargetBo,
                    scientificEngineModel: calcModel, volumetric: volumetric, lights: lights, expertKeys: expertKeys, colorantSet);

                UpdateExposedEntriesInRecipeSummary(recipeList, recipeSummaries, crp, predictedSampleDtos.Convert(), bestFitSpectrumConditions: bestFitSc, crp.CalculationParams, crp.FormulationParams.FormulationParameter[0]);

                for (var i = 0; i < recipeList.Sample.Count; i++)
                {
                    var recipeSummaryRow = recipeSummaries.RecipeSummary[i];
                    var recipeIndexInBatch = (int)recipeSummaryRow.Index;
                    if (warningsList.ContainsKey(recipeIndexInBatch))
                    {
                        SampleBO.SetSEWarnings(recipeList.Sample[i], warningsList[recipeIndexInBatch]);
                        recipeSummaryRow.Warning = true;
                    }
                }
            }

            // Elapsed time since the timer restart, in milliseconds.
            start = (DateTime.UtcNow.Ticks - start) / 10 / 1000;
            Log.Debug("Time for back and 16 flux calculation:" + start + "ms");
            // Copies the converted target back into the caller's parameters, so the caller sees
            // TargetBo in the chosen spectrum condition.
            inCrp.TargetBo.Clear();
            inCrp.TargetBo.Merge(crp.TargetBo);
        }

        /// <summary>
        /// Each excluded combination becomes a list of ingredient OIDs in its original order; an
        /// empty input gives an empty combination list.
        /// </summary>
        private static Selratia.ScientificEngine.Abstractions.CombiListDto GetSeCombiList(IList<LinkedList<Guid>> excludedOids)
        {
            return new Selratia.ScientificEngine.Abstractions.CombiListDto(excludedOids.Select(oids => oids.ToList()).ToList());
        }

        /// <summary>
        /// For every summary row i, predicts how recipe sample i and the over-white fit recipes[i]
        /// look with the first and second exposed colorant sets of the first Exposed row. It stores
        /// delta E, grey scale and the L, a, b, C, H differences. Without an exposed colorant-set
        /// OID the columns are set to NaN. Requires recipes, summary rows and samples to be aligned
        /// by position.
        /// </summary>
        private void UpdateExposedEntriesInRecipeSummary(
            SampleBO recipeList,
            RecipeSummaryDS recipeSummaries,
            CalculateRecipesParameters crp,
            IList<PredictedSampleTuple> recipes,
            SpectrumConditionsDS bestFitSpectrumConditions,
            CalculationParametersDS calcParams,
            FormulationParametersDS.FormulationParameterRow formParamsRow)
        {
            // A null ExpertSystemParams or an empty Exposed table yields Guid.Empty for both, so
            // every row gets NaN.
            var exposedColorantSetOid1 = crp.ExpertSystemParams?.Exposed.FirstOrDefault()?.GetColorantSetOid1() ?? Guid.Empty;
            var exposedColorantSetOid2 = crp.ExpertSystemParams?.Exposed.FirstOrDefault()?.GetColorantSetOid2() ?? Guid.Empty;

            for (var i = 0; i < recipeSummaries.RecipeSummary.Count; i++)
            {
                var recipeSummary = recipeSummaries.RecipeSummary[i];
                var recipeToPredict = recipeList.Sample[i];
                // The target over-white spectrum is the same for every row; it comes from
                // StandardBO, not TargetBo.
                var targetSpectrum = crp.StandardBO.OverWhiteSpectrum.GetOverWhiteSpectrumY(0);
                var predictedUnexposedSpectrumOverWhite = recipes[i].OverWhiteFit;
                // calculate overwhite predictions for two versions of the colorant set containing "normal" = vegetable oil based and "exposed" = solvent based binder
                
                if (exposedColorantSetOid1 != Guid.Empty)
                {
                    // Task.Run moves the async call onto the thread pool and .Result blocks until
                    // it finishes; a failure surfaces as AggregateException and stops the loop.
                    var response = Task.Run(() => ObjectFactory.Create<IExposedPredictionBizService>().PredictAsync(exposedColorantSetOid1, targetSpectrum, _backingOid, bestFitSpectrumConditions.SpectrumConditions[0], recipeToPredict,
                      predictedUnexposedSpectrumOverWhite, calcParams, formParamsRow, CancellationToken.None)).Result;
                    // collect DeltaE, GreyScale etc
                    recipeSummary.DeltaEExposed1 = response.TargetVsExposed.DeltaE;
                    recipeSummary.GreyScaleExposed1 = response.TargetVsExposed.GreyScaleIso105A05;
                    recipeSummary.DeltaLExposed1 = response.TargetVsExposed.DeltaL;
                    recipeSummary.DeltaAExposed1 = response.TargetVsExposed.DeltaA;
                    recipeSummary.DeltaBExposed1 = response.TargetVsExposed.DeltaB;
                    recipeSummary.DeltaCExposed1 = response.TargetVsExposed.DeltaC;
                    recipeSummary.DeltaHExposed1 = response.TargetVsExposed.DeltaH;
                }
                else
                {
                    // NaN marks these columns as not calculated for this colorant set.
                    recipeSummary.DeltaEExposed1 = double.NaN;
                    recipeSummary.GreyScaleExposed1 = double.NaN;
                    recipeSummary.DeltaLExposed1 = double.NaN;
                    recipeSummary.DeltaAExposed1 = double.NaN;
                    recipeSummary.DeltaBExposed1 = double.NaN;
                    recipeSummary.DeltaCExposed1 = double.NaN;
                    recipeSummary.DeltaHExposed1 = double.NaN;
                }

                if (exposedColorantSetOid2 != Guid.Empty)
                {
                    var response = Task.Run(() => ObjectFactory.Create<IExposedPredictionBizService>().PredictAsync(exposedColorantSetOid2, targetSpectrum, _backingOid, bestFitSpectrumConditions.SpectrumConditions[0], recipeToPredict,
                                                                     predictedUnexposedSpectrumOverWhite, calcParams, formParamsRow, CancellationToken.None)).Result;
                    // collect DeltaE, GreyScale etc
                    recipeSummary.DeltaEExposed2 = response.TargetVsExposed.DeltaE;
                    recipeSummary.GreyScaleExposed2 = response.TargetVsExposed.GreyScaleIso105A05;
                    recipeSummary.DeltaLExposed2 = response.TargetVsExposed.DeltaL;
                    recipeSummary.DeltaAExposed2 = response.TargetVsExposed.DeltaA;
                    recipeSummary.DeltaBExposed2 = response.TargetVsExposed.DeltaB;
                    recipeSummary.DeltaCExposed2 = response.TargetVsExposed.DeltaC;
                    recipeSummary.DeltaHExposed2 = response.TargetVsExposed.DeltaH;
                }
                else
                {
                    recipeSummary.DeltaEExposed2 = double.NaN;
                    recipeSummary.GreyScaleExposed2 = double.NaN;
                    recipeSummary.DeltaLExposed2 = double.NaN;
                    recipeSummary.DeltaAExposed2 = double.NaN;
                    recipeSummary.DeltaBExposed2 = double.NaN;
                    recipeSummary.DeltaCExposed2 = double.NaN;
                    recipeSummary.DeltaHExposed2 = double.NaN;
                }
            }
        }

        /// <summary>
        /// Copies thickness, colour offsets and tolerance limits from the standard's first sample
        /// to the target's first sample, each controlled by its own flag; a null flag counts as
        /// off. Returns without changes when the target, the standard or the calculation parameters
        /// have no rows.
        /// </summary>
        public void CopyValuesToTarget(SampleBO target, SampleBO standard, CalculationParametersBO calcParamsDs)
        {
            if (target.Sample.Count == 0 || standard.Sample.Count == 0 || calcParamsDs.CalculationParameters.Count == 0)
            {
                return;
            }

            var calcParam = calcParamsDs.CalculationParameters[0];
            var stdSampleRow = standard.Sample[0];
            var targetSampleRow = target.Sample[0];

            if (!calcParam.IsThicknessFromStandardNull() && calcParam.ThicknessFromStandard)
            {
                // Only a positive standard thickness is copied; otherwise the target keeps its
                // own.
                if (!stdSampleRow.IsThicknessNull() && stdSampleRow.Thickness > 0)
                {
                    targetSampleRow.Thickness = stdSampleRow.Thickness;
                }
            }

            if (!calcParam.IsOffsetsFromStandardNull() && calcParam.OffsetsFromStandard)
            {
                // Every offset is overwritten; null offsets on the standard become 0 on the
                // target.
                targetSampleRow.Offset_a = stdSampleRow.IsOffset_aNull() ? 0 : stdSampleRow.Offset_a;
                targetSampleRow.Offset_b = stdSampleRow.IsOffset_bNull() ? 0 : stdSampleRow.Offset_b;
                targetSampleRow.Offset_C = stdSampleRow.IsOffset_CNull() ? 0 : stdSampleRow.Offset_C;
                targetSampleRow.Offset_h = stdSampleRow.IsOffset_hNull() ? 0 : stdSampleRow.Offset_h;
                targetSampleRow.Offset_L = stdSampleRow.IsOffset_LNull() ? 0 : stdSampleRow.Offset_L;
                targetSampleRow.Offset_Gloss = stdSampleRow.IsOffset_GlossNull() ? 0 : stdSampleRow.Offset_Gloss;
            }

            if (!calcParam.IsLimitsFromStandardNull() && calcParam.LimitsFromStandard)
            {
                if (standard.Sample_Limits.Count > 0)
                {
                    var sampleLimits = standard.Sample_Limits[0];
                    // Requires at least one Light row; its illuminant and observer are replaced by
                    // those of the standard's limits, and the delta type follows the limits.
                    var lightRow = calcParamsDs.Light[0];

                    lightRow.Illuminant = sampleLimits.Light;
                    lightRow.Observer = sampleLimits.Observer;
                    calcParam.DeltaType = (int)SampleBO.GetDeltaType(sampleLimits);

                    // Constraints are off while the limits are replaced, because the merged rows
                    // still carry the standard's Sample_OID until the loop points them at the
                    // target sample; restoring the saved value re-validates the dataset.
                    bool enforceConstraints = target.EnforceConstraints;
                    target.EnforceConstraints = false;
                    target.Sample_Limits.Clear();
                    target.Sample_Limits.Merge(standard.Sample_Limits);
                    foreach (SampleDS.Sample_LimitsRow row in target.Sample_Limits)
                    {
                        row.Sample_OID = targetSampleRow.Sample_OID;
                    }

                    // Marks the copied limit rows as unchanged.
                    target.Sample_Limits.AcceptChanges();
                    target.EnforceConstraints = enforceConstraints;
                }
            }
        }

        /// <summary>
        /// Only acts when offsets are hidden from results and the target's first sample has
        /// offsets; the offsets are then folded into shifted spectra for the first light's
        /// illuminant and observer. Requires a target sample row and a Light row.
        /// </summary>
        public void ApplyOffsetToTarget(SampleBO target, CalculationParametersBO calcParamsDs)
        {
            if (!calcParamsDs.GetHideOffsetsFromResult() || !SampleBO.HasOffsets(target.Sample[0]))
            {
                return;
            }

            target.ConvertOffsetToShiftedSpectra(new IlluminantObserverImpl(calcParamsDs.Light[0].Illuminant, calcParamsDs.Light[0].Observer));
        }

        /// <summary>
        /// Deletes recipes whose key was already seen, keeping the first occurrence. The key is the
        /// sorted ingredient OIDs, "_", the sorted concentrations formatted with two decimals, "_",
        /// and the batch index. Rows at or below 0.00005 are ignored; because the two sets are
        /// sorted separately, identical concentrations collapse into one entry.
        /// </summary>
        private static void DeleteDuplicateRecipes(SampleBO recipeList, RecipeSummaryDS recipeSummary)
        {
            var recipes = new SortedSet<string>();
            for (var i = 0; i < recipeList.Sample.Count; i++)
            {
                // Sample row i and RecipeSummary row i are expected to describe the same recipe,
                // since the key and the deletion both use position i.
                var sampleRow = recipeList.Sample[i];
                if (sampleRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                var recipeRowArray = sampleRow.GetSolidRecipeRows();
                var ingredients = new SortedSet<string>();
                var ingredientsConcentrations = new SortedSet<string>();
                foreach (var recipeRow in recipeRowArray)
                {
                    // Near-zero concentrations are left out so a recipe that only lists an unused
                    // ingredient matches the one without it.
                    if (recipeRow.Concentration > 0.00005)
                    {
                        ingredients.Add(recipeRow.Ingredient_OID.ToString());
                        // Invariant culture keeps the key independent of the decimal separator,
                        // e.g. 5.004 becomes "5.00".
                        ingredientsConcentrations.Add(recipeRow.Concentration.ToString("F2", CultureInfo.InvariantCulture));
                    }
                }

                var sb = new StringBuilder(40 * ingredients.Count + 10 * ingredientsConcentrations.Count + 10);
                foreach (var ingredient in ingredients)
                {
                    sb.Append(ingredient);
                }

                sb.Append("_");
                foreach (var ingredientsConcentration in ingredientsConcentrations)
                {
                    sb.Append(ingredientsConcentration);
                }

                // The batch index is part of the key, so identical recipes with different indexes
                // are both kept.
                sb.Append("_" + recipeSummary.RecipeSummary[i].Index.ToString("F0", CultureInfo.InvariantCulture));
                var s1 = sb.ToString();
                if (recipes.Contains(s1))
                {
                    // delete this recipe
                    recipeSummary.RecipeSummary[i].Delete();

                    var sampleToDelete = recipeList.Sample[i];
                    // Nested spectrum rows of the duplicate are deleted explicitly before the
                    // sample itself.
                    foreach (var sample_spectrumRow in sampleToDelete.GetSample_SpectrumRows())
                    {
                        foreach (var spectrumRow in sample_spectrumRow.GetSpectrumRows())
                        {
                            foreach (var spectrumRow1 in spectrumRow.GetSpectrumRows())
                            {
                                spectrumRow1.Delete(); // crossed concentration corrected spectra
                            }
                        }
                    }

                    sampleToDelete.Delete();
                }
                else
                {
                    recipes.Add(s1);
                }
            }

            recipeList.AcceptChanges();
            recipeSummary.AcceptChanges();
        }

        /// <summary>
        /// The short overload always trims to the exact count.
        /// </summary>
        public void CutRecipeList(SampleBO recipeList, RecipeSummaryDS recipeSummary, int numberOfRecipes)
        {
            CutRecipeList(recipeList, recipeSummary, numberOfRecipes, forceCut: true);
        }

        /// <summary>
        /// Removes duplicates, then keeps the rows with the numberOfRecipes smallest distinct Index
        /// values. With forceCut, rows at the largest kept index are also deleted from the end
        /// until exactly numberOfRecipes remain. For example, indexes 1,1,2,3,4 with a count of 2
        /// keep {1,2}, giving three rows; forceCut then removes the last row with index 2.
        /// </summary>
        public void CutRecipeList(SampleBO recipeList, RecipeSummaryDS recipeSummary, int numberOfRecipes, bool forceCut)
        {
            DeleteDuplicateRecipes(recipeList, recipeSummary);

            // Nothing more is removed when the list, after duplicate removal, is already small
            // enough.
            if (recipeSummary.RecipeSummary.Count <= numberOfRecipes)
            {
                return;
            }

            // A SortedSet orders the distinct indexes ascending, so the enumerator below yields
            // the smallest first.
            var indexes = new SortedSet<double>();
            foreach (var recipe in recipeSummary.RecipeSummary)
            {
                var index = recipe.Index;
                if (!indexes.Contains(index))
                {
                    indexes.Add(index);
                }
            }

            // Ends as the largest whitelisted index; when there are fewer distinct indexes than
            // numberOfRecipes it is the largest index overall.
            double lastIndex = 0;
            ISet<double> indexWhitelist = new HashSet<double>();
            using var enumerator = indexes.GetEnumerator();
            for (var i = 0; i < numberOfRecipes; i++)
            {
                if (enumerator.MoveNext())
                {
                    lastIndex = enumerator.Current;
                    indexWhitelist.Add(lastIndex);
                }
            }

            // Backwards so that removing sample i does not shift samples still to be checked;
            // relies on summary and sample rows sharing positions.
            for (var i = recipeSummary.RecipeSummary.Count - 1; i >= 0; i--)
            {
                var index = recipeSummary.RecipeSummary[i].Index;
                if (!indexWhitelist.Contains(index))
                {
                    recipeSummary.RecipeSummary[i].Delete();
                    recipeList.RemoveSample_BySample_OID(recipeList.Sample[i].Sample_OID);
                }
            }

            recipeSummary.AcceptChanges();
            recipeList.AcceptChanges();

            // Rows sharing a kept index can still push the count above numberOfRecipes.
            var diff = recipeSummary.RecipeSummary.Count - numberOfRecipes;
            if (forceCut && diff > 0)
            {
                for (var i = recipeSummary.RecipeSummary.Count - 1;
                     i >= 0 && diff > 0;
                     i--)
                {
                    // Only rows at or above the last kept index are removed, and the scan from the
                    // end stops once diff reaches 0.
                    if (recipeSummary.RecipeSummary[i].Index >= lastIndex)
                    {
                        recipeSummary.RecipeSummary[i].Delete();
                        recipeList.RemoveSample_BySample_OID(recipeList.Sample[i].Sample_OID);
                        diff--;
                    }
                }

                recipeSummary.AcceptChanges();
                recipeList.AcceptChanges();
            }
        }

        /// <summary>
        /// Delegates to the correction service, which also reports the backing OID it used through
        /// _backingOid.
        /// </summary>
        public void CalculateCorrectionRecipeII(
            SampleDS recipeList,
            RecipeSummaryDS recipeSummaries,
            SampleBO physicalSample,
            SampleBO physicalSampleBacking,
            SampleBO target,
            ColorantSetDS colorantSet,
            SampleBO backing,
            CalculationParametersBO calculationParams,
            ExpertSystemParametersBO expertSystemParams,
            FormulationParametersBO formulationParams,
            CombinatoricsParametersBO combinatoricsParams,
            bool predictSpectrum)
        {
            _colormatchCorrectionService.CalculateCorrectionRecipeII(recipeList, recipeSummaries, physicalSample, physicalSampleBacking, target, colorantSet, backing, calculationParams, expertSystemParams, formulationParams, combinatoricsParams, predictSpectrum, out _backingOid);
        }

        /// <summary>
        /// Same delegation for the V3 datasets; _backingOid again receives the backing OID.
        /// </summary>
        public void CalculateCorrectionRecipeV3(
            SampleBO recipeList,
            RecipeSummaryBO recipeSummaries,
            SampleBO physicalSample,
            SampleBO physicalSampleBacking,
            SampleBO target,
            ColorantSetDS colorantSet,
            SampleBO backing,
            CalculationParametersBO calculationParams,
            ExpertSystemParametersBO expertSystemParams,
            FormulationParametersBO formulationParams,
            CombinatoricsParametersBO combinatoricsParams)
        {
            _colormatchCorrectionService.CalculateCorrectionRecipeV3(recipeList, recipeSummaries, physicalSample, physicalSampleBacking, target, colorantSet, backing, calculationParams, expertSystemParams, formulationParams, combinatoricsParams, out _backingOid);
        }

        /// <summary>
        /// Computes one recipe for the ingredients in the combinatorics parameters with the
        /// configured model, falling back to Flux3 with a warning when spectrum conditions or
        /// pigment data are missing. Outside correction mode, over a black-measured backing, it
        /// also tries without contrast optimization and keeps the better result. The recipe is
        /// written into recipeList and every sample row there receives the collected warnings.
        /// </summary>
        public void CalculateManualRecipe(SampleDS recipeList, RecipeSummaryDS recipeSummaries, SampleBO target,
            ColorantSetDS colorantSet, SampleBO backing,
            CalculationParametersBO calculationParams,
            ExpertSystemParametersBO expertSystemParams,
            FormulationParametersBO formulationParams,
            CombinatoricsParametersBO combinatoricsParams, MANUAL_RECIPE_CALC_MODE mode)
        {
            // Forces a full garbage collection before the calculation starts.
            GC.Collect();

            var calcParamDs = calculationParams.CalculationParameters[0];
            var calcModel = calcParamDs.ScientificEngineModel;
            var volumetric = calcParamDs.Volumetric;
            var warnings = new KeyValuePairs();
            // Requires at least one backing sample; the OID is handed by ref to the conversion.
            _backingOid = backing.Sample[0].Sample_OID;

            var colorantSetBo = new ColorantSetBO(colorantSet);

            var geometry = calcParamDs.IsGeometryNull() ? "" : calcParamDs.Geometry;
            SpectrumConditionsDS bestFitSpectrumCondition;
            // If no spectrum conditions exist for the configured model, the model is switched to
            // Flux3 locally and in the parameters row, a warning is stored, and selection is
            // retried; a failure on the retry propagates.
            try
            {
                bestFitSpectrumCondition = SpectrumConditionHelper.GetBestSpectrumConditions(target, colorantSetBo, calcModel, volumetric, geometry);
            }
            catch (Exception)
            {
                calcModel = ScientificEngineModel.Flux3;
                calcParamDs.SetScientificEngineModel(ScientificEngineModel.Flux3); // switch to 3-flux, so client behaves correctly
                warnings.Put("COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE", LiteralsResx.WARNING, LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);
                bestFitSpectrumCondition = SpectrumConditionHelper.GetBestSpectrumConditions(target, colorantSetBo, calcModel, volumetric, geometry);
            }

            var spectrumCondition = bestFitSpectrumCondition.SpectrumConditions[0];
            // The spectral point count comes from BusinessLayerHelper, which the alias at the top
            // resolves to the BusinessObject helper.
            var spectralPoints = BusinessLayerHelper.GetSpectrumFormat(bestFitSpectrumCondition).ValuesCount;
            colorantSetBo.SetTargetSpectrumConditions(bestFitSpectrumCondition);
            target.Convert(spectrumCondition);

            var tmpUnterlage = new List<ColibriMeasuredSubstrateDto> { SESubstrateWrapper.GetSubstrateDto(backing, spectrumCondition) };
            colorantSetBo.SetTargetSpectrumConditions(bestFitSpectrumCondition);
            var pigments = SePigmentWrapper.GetPigmentsForCombinatorics(colorantSetBo,
                combinatoricsParams, formulationParams, expertSystemParams, calcModel, volumetric, recipeWizardMode: RECIPE_WIZARD_MODE.NONE);

            try
            {
                // If any pigment lacks data for the configured model, the model becomes Flux3 and
                // pigments are rebuilt for it. The throw then only exits the loop into the catch,
                // which stores the warning.
                if (calcModel != ScientificEngineModel.Flux3)
                {
                    foreach (var pigment in pigments)
                    {
                        if (pigment.PigmentDto.config.model != calcModel.ToPredictionModelDto())
                        {
                            calcModel = ScientificEngineModel.Flux3;
                            calcParamDs.SetScientificEngineModel(ScientificEngineModel.Flux3); // switch to 3-flux, so client behaves correctly
                            pigments = SePigmentWrapper.GetPigmentsForCombinatorics(
                                colorantSetBo,
                                combinatoricsParams,
                                formulationParams,
                                expertSystemParams,
                                calcModel,
                                volumetric,
                                recipeWizardMode: RECIPE_WIZARD_MODE.NONE);
                            throw new Exception("16 flux data not found!"); // multi-flux optical data not available for all ingredients, so switch to 3-flux complete for combi
                        }
                    }
                }
            }
            catch
            {
                warnings.Put("COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE", LiteralsResx.WARNING, LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);
            }

            // Builds a correction-style target DTO limited to the OIDs of the pigments actually
            // used.
            var target2 = SEProbeWrapper.GetSampleDtoForCorrection(
                target,
                combinatoricsParams,
                pigments.ToPigmentOids(),
                specCondRow: bestFitSpectrumCondition.SpectrumConditions[0],
                formulationParams: formulationParams,
                calculationParams: calculationParams,
                sampleIndex: 0,
                ignoreArtificial: false,
                colorantSetBo.GetSubIndustryOrDefault().HasOpticalContact);
            var physicalSample = new List<ColibriPhysicalSampleDto>();
            var lights = calculationParams.GetLightDtos(spectralPoints, spectrumCondition.GetBandpassCorrectedState());

            var expertKeys = expertSystemParams.GetExpertKeys();

            // Correction mode passes 0 to the engine and also skips the contrast comparison below;
            // other modes pass 20.
            var bestOfN = mode == MANUAL_RECIPE_CALC_MODE.CORRECTION ? 0 : 20;
            var recipe = Calc.Recipe(new RecipeSeRequest(
                        target2,
                        physicalSample,
                        pigments,
                        tmpUnterlage,
                        lights,
                        calcModel.ToPredictionModelDto(),
                        expertKeys,
                        bestOfN))
                    .Result;
            if (recipe.is_error)
            {
                Log.ErrorFormat("A SE error: {0}", recipe.error.error_message);
                SeRcAnalysis.AnalyzeCalcRecipeRc(recipe.error.GetReturnCode(), -1);
            }

            SeRcAnalysis.AnalyzeCalcRecipeRc(recipe.diagnostics.return_code, recipe.diagnostics.iterations);
            var recipeDto = recipe.result;
            target2 = target2.GetTargetSampleDto(recipeDto);

            // The comparison runs only outside correction mode, with a backing measured as
            // transmission over black, and only if contrast optimization was still enabled.
            if (bestOfN > 0 && tmpUnterlage[0].MeasuredSubstrateDto.measurement_type == MeasurementType.MEASURE_TRANS_OVER_BLACK)
            {
                if (!target2.TargetSampleDto.is_contrast_optimization_disabled)
                {
                    // A copy of the target DTO gets the flag, so target2 keeps its settings if the
                    // first result wins.
                    var target3 = new ColibriTargetSampleDto(target2);
                    target3.TargetSampleDto.is_contrast_optimization_disabled = true;
                    var recipe2Dto = Calc.Recipe(new RecipeSeRequest(
                                target3, physicalSample, pigments, tmpUnterlage, lights,
                                calcModel.ToPredictionModelDto(), expertKeys, bestOfN))
                            .Result;
                    if (recipe2Dto.is_error)
                    {
                        Log.ErrorFormat("A SE error: {0}", recipe2Dto.error.error_message);
                        SeRcAnalysis.AnalyzeCalcRecipeRc(recipe2Dto.error.GetReturnCode(), -1);
                    }

                    SeRcAnalysis.AnalyzeCalcRecipeRc(recipe2Dto.diagnostics.return_code, recipe2Dto.diagnostics.iterations);
                    var predicted = recipe2Dto.result;

                    // Score = delta E + |fitted contrast − target contrast| / 5. For example,
                    // delta E 1.0 with contrast 0.95 against 0.98 scores 1.006; delta E 0.8 with
                    // contrast 0.90 scores 0.816, so the second result wins.
                    var deltaE = recipeDto.delta_w[3];
                    var deltaBetweenContrast = (Math.Abs(recipeDto.contrast_fit - target2.TargetSampleDto.contrast) / 5);
                    var withContrastSum = deltaE + deltaBetweenContrast;

                    var deltaE2 = predicted.delta_w[3];
                    deltaBetweenContrast = (Math.Abs(predicted.contrast_fit - target3.TargetSampleDto.contrast) / 5);
                    var withOutContrastSum = deltaE2 + deltaBetweenContrast;

                    // Strictly lower wins, so a tie keeps the contrast-optimized recipe.
                    if (withOutContrastSum < withContrastSum)
                    {
                        target2 = target3.GetTargetSampleDto(predicted);
                        recipeDto = predicted;
                    }
                }
            }

            // In correction mode a warning is added when every in-calculation row also has a fixed
            // concentration.
            if (combinatoricsParams.DoAllInCalculationRowsAlsoHaveFixedConcentrations() && mode == MANUAL_RECIPE_CALC_MODE.CORRECTION)
            {
                warnings.Put("ALLFIXED_WARNING", LiteralsResx.WARNING, LiteralsResx.ALL_INGREDIENTS_ARE_FIXED);
            }

            // Writes the single recipe without physical samples; RecipesToSampleDs marks it as a
            // manual match.
            RecipesToSampleDs(bestFitSpectrumConditions: bestFitSpectrumCondition, recipeDs: recipeList, recipeSummary: recipeSummaries, predictedSampleDtos: [recipeDto], backing: tmpUnterlage[0], calculationParams: calculationParams, standard: target2, physicalSample: null, formulationParameters: formulationParams, pigments: pigments, combinatoricsParametersBo: combinatoricsParams, target: target, volumetric: volumetric, colorantSet);
            // Loops over every sample row in recipeList, including any that were there before this
            // call.
            foreach (var sampleRow in recipeList.Sample)
            {
                SampleBO.SetSEWarnings(sampleRow, warnings);
            }
        }

        /// <summary>
        /// Delegates with the combinatorics matching type; returns whether the service handled a
        /// negative-binder case for this recipe.
        /// </summary>
        private bool CheckAndHandleNegativeBinderCase(SampleDS.SampleRow sampleRow, SampleDS.SolidRecipeDataTable solidRecipe, ColibriMeasuredSubstrateDto unterlage, ColibriTargetSampleDto targetSampleDto, List<ColibriPigmentDto> pigments, List<ExpertKeyDto> expertKeys, ScientificEngineModel scientificEngineModel, bool volumetric, List<LightDto> lights, FormulationParametersDS formulationParams, CombinatoricsParametersBO combinatoricsParametersBo, ColorantSetDS colorantSet)
        {
            return _colormatchCorrectionService.CheckAndHandleNegativeBinderCase(sampleRow, solidRecipe, unterlage, targetSampleDto, pigments, expertKeys, scientificEngineModel, volumetric, lights, formulationParams, combinatoricsParametersBo, colorantSet, MatchingType.Combinatorics);
        }

        /// <summary>
        /// Passes an empty collection as the physical-sample argument and marks results as
        /// combinatorics matches; _backingOid goes by ref.
        /// </summary>
        private void ConvertToWysiwygRecipeAndFillDs(SpectrumConditionsDS bestFitSpectrumConditions, SampleDS recipeList, RecipeSummaryDS recipeSummary, IList<ColibriTargetSampleDto> targetSampleDtos, IList<PredictedSampleDto> predictedSampleDtos, List<ColibriMeasuredSubstrateDto> backing, CalculationParametersDS calculationParams, ColibriTargetSampleDto standard, FormulationParametersBO formulationParameters, List<ColibriPigmentDto> pigments, CombinatoricsParametersBO combinatoricsParametersBo, SampleDS target, ScientificEngineModel scientificEngineModel, bool volumetric, List<LightDto> lights, List<ExpertKeyDto> expertKeys, ColorantSetDS colorantSet)
        {
            _colormatchCorrectionService.ConvertToWysiwygRecipeAndFillDs(bestFitSpectrumConditions, recipeList, recipeSummary, targetSampleDtos, predictedSampleDtos, backing, calculationParams, standard, [], formulationParameters, pigments, combinatoricsParametersBo, target, scientificEngineModel, volumetric, lights, expertKeys, colorantSet, ref _backingOid, MatchingType.Combinatorics);
        }

        /// <summary>
        /// Marks results as manual matches; _backingOid goes by ref.
        /// </summary>
        private void RecipesToSampleDs(SpectrumConditionsDS bestFitSpectrumConditions, SampleDS recipeDs, RecipeSummaryDS recipeSummary, PredictedSampleDto[] predictedSampleDtos, ColibriMeasuredSubstrateDto backing, CalculationParametersDS calculationParams, ColibriTargetSampleDto standard, List<ColibriPhysicalSampleDto> physicalSample, FormulationParametersDS formulationParameters, List<ColibriPigmentDto> pigments, CombinatoricsParametersBO combinatoricsParametersBo, SampleDS target, bool volumetric, ColorantSetDS colorantSet)
        {
            _colormatchCorrectionService.RecipesToSampleDs(bestFitSpectrumConditions, recipeDs, recipeSummary, predictedSampleDtos, backing, calculationParams, standard, physicalSample, formulationParameters, pigments, combinatoricsParametersBo, target, volumetric, ref _backingOid, colorantSet, MatchingType.Manual);
        }

        public void CalculateRecipeRanking(
            RecipeSummaryDS recipeSummaryList,
            CalculationParametersDS calculationParametersDs,
            SampleDS targetSample,
            decimal costOverride,
            WeightingFactors weightFact = null)
        {
            // Ranking is fully delegated to the static method of the correction service.
            ColormatchCorrectionService.CalculateRecipeRanking(recipeSummaryList, calculationParametersDs, targetSample, costOverride, weightFact);
        }

        /// <summary>
        /// Turns a measured leftover into a new colorant-set ingredient. It builds a new target
        /// from the spectra, using thickness, offsets and contrast from the target settings, and
        /// disables every leftover ingredient. It makes sure one concentrate is mandatory, uses
        /// fixed formulation parameters, runs CalculateRecipesII, ranks the results, and keeps the
        /// first recipe. Returns null with LEFTOVER_NO_BACKING or LEFTOVER_NO_RECIPE, or passes
        /// through CreateIngredientFromSample's result and error code.
        /// </summary>
        public ColorantSetDS.IngredientRow RecyclingCompound(
            SpectrumBO spectrumBo,
            SpectrumBO spectrumBlackBo,
            SampleBO targetSettingsBo,
            ColorantSetBO colorantSetBo,
            SampleBO backingBo,
            CombinatoricsParametersBO combinatoricsParams,
            CalculationParametersBO calculationParams,
            out string errorCode)
        {
            if (backingBo.Sample.Count == 0)
            {
                errorCode = "LEFTOVER_NO_BACKING";
                return null;
            }

            var recipeList = new SampleBO();
            var recipeSummaries = new RecipeSummaryDS();

            // Create new empty target in order to determine the leftover's opacity/L* value
            var newTargetSettingsBo = new SampleBO();
            // The new target is a single empty recipe-type sample row that is filled from the
            // arguments below.
            newTargetSettingsBo.AddEmptySampleRow(SAMPLE_TYPE.RECIPE);

            // Forward current thickness
            var targetSampleRow = targetSettingsBo.Sample.Count > 0 ? targetSettingsBo.Sample[0] : null;
            var newTargetSampleRow = newTargetSettingsBo.Sample[0];
            if (targetSampleRow != null && !targetSampleRow.IsThicknessNull())
            {
                newTargetSampleRow.Thickness = targetSampleRow.Thickness;
            }
            else
            {
                // if 'target' is not defined use (if available) default thickness of colorantset (else 1)
                newTargetSampleRow.Thickness = colorantSetBo.ColorantSet[0].IsDefaultThicknessNull()
                    ? 1
                    : colorantSetBo.ColorantSet[0].DefaultThickness;
            }


            // Forward current backing
            newTargetSampleRow.Backing_Sample_OID = backingBo.Sample[0].Sample_OID;

            if (targetSampleRow != null)
            {
                // Each offset is copied only when set on the target, so unset ones keep the new
                // row's defaults.
                if (!targetSampleRow.IsOffset_LNull()) newTargetSampleRow.Offset_L = targetSampleRow.Offset_L;
                if (!targetSampleRow.IsOffset_aNull()) newTargetSampleRow.Offset_a = targetSampleRow.Offset_a;
                if (!targetSampleRow.IsOffset_bNull()) newTargetSampleRow.Offset_b = targetSampleRow.Offset_b;
                if (!targetSampleRow.IsOffset_CNull()) newTargetSampleRow.Offset_C = targetSampleRow.Offset_C;
                if (!targetSampleRow.IsOffset_hNull()) newTargetSampleRow.Offset_h = targetSampleRow.Offset_h;
                if (!targetSampleRow.IsOffset_GlossNull()) newTargetSampleRow.Offset_Gloss = targetSampleRow.Offset_Gloss;
            }

            newTargetSampleRow.Name = "BarFoo";

            // The returned over-white row is what the over-black spectrum is attached to.
            var sampleOverWhiteRow = newTargetSettingsBo.SetOverWhiteSpectrum(spectrumBo);

            // Contrast falls back in order: calculated from the over-black spectrum, then the
            // target's contrast, then 1.
            if (spectrumBlackBo != null && spectrumBlackBo.Spectrum.Count > 0)
            {
                newTargetSettingsBo.SetOverBlackSpectrum(spectrumBlackBo, sampleOverWhiteRow);
                // Assign contrast to target. skip this if overBlach is not defined (black paper)
                newTargetSampleRow.Contrast = newTargetSettingsBo.CalculatedContrast;
            }
            else if (targetSampleRow != null && !targetSampleRow.IsContrastNull())
            {
                // if no overblack is defined, use the contrast from target.
                newTargetSampleRow.Contrast = targetSampleRow.Contrast;
            }
            else
            {
                newTargetSampleRow.Contrast = 1;
            }

            // Lab values and the colour preview are computed for the new target before the
            // calculation reads it.
            newTargetSettingsBo.CalculateLabAndColorPreview(fastPreview: true);

            // The calculation parameters are copied so the run does not change the caller's
            // object.
            var newCalculationParams = new CalculationParametersBO((CalculationParametersDS)calculationParams);

            // Recipe should not be near or leftover
            combinatoricsParams = new CombinatoricsParametersBO((CombinatoricsParametersDS)combinatoricsParams);
            var hasMandatoryCombination = false;
            foreach (CombinatoricsParametersDS.IngredientRow combiIngredient in combinatoricsParams.Ingredient)
            {
                // Leftover rows are fully excluded, so the recipe for a leftover never contains
                // another leftover.
                if (combiIngredient.IngredientType == RecipeSummaryDS.RecipeSummaryRow.LEFTOVER)
                {
                    combiIngredient.Mandatory = false;
                    combiIngredient.Pot1 = false;
                    combiIngredient.Pot2 = false;
                    combiIngredient.Pot3 = false;
                    combiIngredient.InCalculation = false;
                    combiIngredient.UseLeftoverAsColorant = false;
                }

                if (combiIngredient.IngredientType == RecipeSummaryDS.RecipeSummaryRow.CONCENTRATE && combiIngredient.Mandatory)
                {
                    hasMandatoryCombination = true;
                }
            }

            // if no other pigment is mandatory, set the Concentrate pigment to mandatory.
            if (!hasMandatoryCombination)
            {
                foreach (CombinatoricsParametersDS.IngredientRow combiIngredient in combinatoricsParams.Ingredient)
                {
                    if (combiIngredient.IngredientType == RecipeSummaryDS.RecipeSummaryRow.CONCENTRATE)
                    {
                        combiIngredient.Mandatory = true;
                        combiIngredient.InCalculation = true;
                        break;
                    }
                }
            }

            combinatoricsParams.AcceptChanges();

            var formulationParams = new FormulationParametersBO();
            formulationParams.Clear();
            // The formulation parameters are a single fixed literal row and do not come from the
            // caller's settings.
            formulationParams.FormulationParameter.AddFormulationParameterRow(2, 100, 100, 2, 0, 0, "", false, false, 0, 0, 1, 1,
                          false, 1, "FooBar", 0, 1, 29.57, 96, false, 1, 0, false, 0, 0, 0, true, false, Guid.Empty, string.Empty, string.Empty, string.Empty, 0.0, 0, 0, 0, Guid.Empty, UseThicknessDefinition: false, (int)MinMaxFixMode.Relative.Enum, 100, null, 1, -1, false);
            formulationParams.AcceptChanges();

            
            // Empty expert system parameters mean no expert keys and no Exposed row, so the
            // exposed columns of the result are NaN.
            var expertSystemParams = new ExpertSystemParametersBO();
            // The new target serves as both target and standard.
            var crp = new CalculateRecipesParameters(newTargetSettingsBo, newTargetSettingsBo, colorantSetBo, backingBo,
                newCalculationParams, expertSystemParams, formulationParams, combinatoricsParams, colormatchTemplateName: "?");
            // A null moreMultiflux takes MoreMultifluxDefault.
            CalculateRecipesII(recipeList, recipeSummaries, crp, null);

            // Ranks with no cost override; CutRecipeList then keeps the single row with the
            // smallest Index.
            CalculateRecipeRanking(recipeSummaries, newCalculationParams, newTargetSettingsBo, 0.0m);
            CutRecipeList(recipeList, recipeSummaries, 1);

            if (recipeList.Sample.Count == 0)
            {
                errorCode = "LEFTOVER_NO_RECIPE";
                return null;
            }

            // The first remaining recipe becomes the leftover ingredient; any error code comes
            // from that call.
            return CreateIngredientFromSample(recipeList, 0, colorantSetBo, newTargetSettingsBo, newCalculationParams, out errorCode);
        }

        /// <summary>
        /// Builds a new ingredient from recipe sample recipeIndex and adds it to colorantSetBo. It
        /// derives 3-flux optical data from the recipe, plus multi-flux data when every pigment
        /// scatters by volume. It also computes density, viscosity and transparency and adds the
        /// ingredient, colorant-set link, optical-data and viscosity rows. Returns null with
        /// LEFTOVER_NO_OPTICAL_DATA when the 3-flux engine call fails; the caller's colorant set is
        /// changed only after that check.
        /// </summary>
        public ColorantSetDS.IngredientRow CreateIngredientFromSample(SampleBO recipeList, int recipeIndex, ColorantSetBO colorantSetBo, SampleBO targetBo, CalculationParametersBO calculationParams, out string errorCode)
        {
            var volumetric = calculationParams.CalculationParameters[0].Volumetric;
            // Works on a standalone dataset holding just the chosen sample.
            var newSample = recipeList.GetSingleSampleDS(recipeList.Sample[recipeIndex].Sample_OID);
            newSample.CalculateLabAndColorPreview(fastPreview: true);
            // A copy is trimmed to the recipe's ingredients, so the caller's colorant set keeps
            // all its ingredients.
            var limitedColorantSet = new ColorantSetBO(colorantSetBo);
            // only keep necessary data in order to prevent warnings SE warnings and save CPU time during optical calculation
            limitedColorantSet.DeleteIngredientsNotInRecipe(recipeList);

            var basicPigmentsColibri3 = SePigmentWrapper.GetBasicPigments(limitedColorantSet, limitedColorantSet.GetTargetSprectrumCondition(), ScientificEngineModel.Flux3, volumetric);

            // merge of Pigments
            var sampleRecipeForSE = SEProbeWrapper.GetSampleDtoForRecyclingCompound(newSample, basicPigmentsColibri3.ToPigmentOids(), calculationParams, 0);
            // Blocks on the engine call that combines the recipe's pigment data into one set of
            // 3-flux optical data.
            var leftOverOpticalDataColibri3 = Calc.RecyclingCompound(new RecyclingCompoundSeRequest(sampleRecipeForSE, basicPigmentsColibri3)).Result;
            if (leftOverOpticalDataColibri3.is_error)
            {
                errorCode = "LEFTOVER_NO_OPTICAL_DATA";
                return null;
            }

            var leftOverOpticalData = leftOverOpticalDataColibri3.result;

            var model = calculationParams.CalculationParameters[0].ScientificEngineModel;
            BasicPigmentDto multiFluxOpticalData = null;
            // The multi-flux pigments come from the full colorant set with the configured model,
            // not from the trimmed copy.
            var basicPigmentsMultiFlux = SePigmentWrapper.GetBasicPigments(colorantSetBo, colorantSetBo.GetTargetSprectrumCondition(), model, volumetric);

            if (basicPigmentsMultiFlux != null)
            {
                sampleRecipeForSE = SEProbeWrapper.GetSampleDtoForRecyclingCompound(newSample, basicPigmentsMultiFlux.ToPigmentOids(), calculationParams, 0);
                var allVolumeScatteringPigments = sampleRecipeForSE.GetAllVolumeScatteringPigments(basicPigmentsMultiFlux);
                if (allVolumeScatteringPigments == sampleRecipeForSE.number_of_pigments)
                {
                    // only if all Pigments are volumetric type (like PVCA Topcoat) we do a 8/16 flux calculation with effective absorption & scattering coefficient as optical data
                    var multiFluxOpticalDataTemp = Calc.RecyclingCompound(new RecyclingCompoundSeRequest(sampleRecipeForSE, basicPigmentsMultiFlux))
                        .Result;
                    if (multiFluxOpticalDataTemp.is_error)
                    {
                        errorCode = "LEFTOVER_NO_OPTICAL_DATA";
                    }

                    // The result is taken even when the call reported an error.
                    multiFluxOpticalData = multiFluxOpticalDataTemp.result;
                }
            }

            double density = 0;
            double viscosity = 0;
            var isTransparent = true;
            // Density is a concentration-weighted sum with null densities counted as 1: 60 % at
            // 1.2 and 40 % at 0.9 give 1.08. A null viscosity on any row makes the sum NaN. The
            // last concentrate with a transparency flag decides isTransparent, which defaults to
            // true. Rows whose ingredient is missing from colorantSetBo are ignored.
            foreach (var recipeRow in newSample.SolidRecipe)
            {
                var recipeIngredient = colorantSetBo.Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
                if (recipeIngredient != null)
                {
                    var percent = recipeRow.Concentration / 100;
                    density += percent * (recipeIngredient.IsDensityNull() ? 1 : recipeIngredient.Density);
                    viscosity += percent * (recipeRow.IsViscosityNull() ? double.NaN : recipeRow.Viscosity);

                    if (recipeIngredient.IngredientType == RecipeSummaryDS.RecipeSummaryRow.CONCENTRATE && !recipeIngredient.IsIsTransparentNull())
                    {
                        isTransparent = recipeIngredient.IsTransparent;
                    }
                }
            }

            // Density is rounded to four decimals with midpoints away from zero.
            density = Math.Round(density, 4, MidpointRounding.AwayFromZero);
            // The geometry string, empty when null, is used later to pick the target's spectrum
            // conditions.
            var memo = calculationParams.CalculationParameters[0].IsGeometryNull() ? "" : calculationParams.CalculationParameters[0].Geometry;
            var recipeString = newSample.GetSolidRecipeAsString();
            // Prefixes the recipe text with the delta E between target and recipe for the first
            // light, formatted like "01.23"; any failure is logged and the text stays unprefixed.
            try
            {
                var targetSpectrum = new SpectrumBO(targetBo).GetOverWhiteSpectrumY(0);
                var recipeSpectrum = new SpectrumBO(newSample).GetOverWhiteSpectrumY(0);
                var lightRow = calculationParams.CalculationParameters[0].GetLightRows()?.FirstOrDefault();
                var currentIlluminant = lightRow?.StdIlluminant;
                var currentObserver = lightRow?.StdObserver;
                var targetLab = ColorCoordinateCalculator.LabChFromSpectrum(targetSpectrum, currentIlluminant, currentObserver, new SpectrumBO(targetBo).Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                var recipeLab = ColorCoordinateCalculator.LabChFromSpectrum(recipeSpectrum, currentIlluminant, currentObserver, new SpectrumBO(newSample).Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState());
                var r = ColorDifferenceCalculator.DeltaLabCH(targetLab, recipeLab);
                recipeString = $"dE*={r.DeltaE:00.00}{Environment.NewLine}{recipeString}";
            }
            catch (Exception e)
            {
                Log.Error($"dE calculation for leftover failed.", e);
            }

            // The new ingredient row is added directly to the caller's colorantSetBo.
            var ingredientRow = GetIngredientRow(colorantSetBo, recipeString, newSample.Sample[0].ColorPreview, binderConc: 0, density, isTransparent);

            // Links the new ingredient to the first colorant set row.
            colorantSetBo.ColorantSet_Ingredient.AddColorantSet_IngredientRow(SequentialGuidCreator.NewGuid(), colorantSetBo.ColorantSet[0], ingredientRow, true);

            // The optical data is attached to the colorant set's spectrum-conditions row with the
            // OID of the best condition for the target.
            var scTarget = SpectrumConditionHelper.GetBestSpectrumConditions(targetBo, colorantSetBo, model, volumetric, memo);
            var standardSpectrumConditionsOid = scTarget.SpectrumConditions[0].SpectrumConditions_OID;
            var colorantSetSpectrumConditionsRow = colorantSetBo.SpectrumConditions.FindBySpectrumConditions_OID(standardSpectrumConditionsOid);

            var opticalDataOid = SequentialGuidCreator.NewGuid();
            // The third array is the concentration correction for non-colorant components and the
            // refractive index for colorants; this row is stored as Flux3 data.
            colorantSetBo.OpticalData.AddOpticalDataRow(opticalDataOid, colorantSetSpectrumConditionsRow, ingredientRow,
                              SpectrumHelper.SpectrumArrayToString(leftOverOpticalData.optical_data.omega),
                              SpectrumHelper.SpectrumArrayToString(leftOverOpticalData.optical_data.tau),
                              SpectrumHelper.SpectrumArrayToString(leftOverOpticalData.config.component_type != ComponentType.COLORANT ? leftOverOpticalData.optical_data.concentration_correction : leftOverOpticalData.config.refractive_index),
                              (int)ScientificEngineModel.Flux3,
                              null,
                              null,
                              null,
                              null,
                              null);

            // A second optical-data row for the configured model is added only when multi-flux
            // data exists and the parameters have a measurement or geometry.
            if (multiFluxOpticalData != null && calculationParams.CalculationParameters[0].HasMeasurementOrGeometry())
            {
                var opticalDataOidN = SequentialGuidCreator.NewGuid();
                colorantSetBo.OpticalData.AddOpticalDataRow(opticalDataOidN, colorantSetSpectrumConditionsRow, ingredientRow,
                                  SpectrumHelper.SpectrumArrayToString(multiFluxOpticalData.optical_data.omega),
                                  SpectrumHelper.SpectrumArrayToString(multiFluxOpticalData.optical_data.tau),
                                  SpectrumHelper.SpectrumArrayToString(multiFluxOpticalData.config.component_type != ComponentType.COLORANT ? multiFluxOpticalData.optical_data.concentration_correction : multiFluxOpticalData.config.refractive_index),
                                  (int)model,
                                  null,
                                  null,
                                  null,
                                  null,
                                  null);
            }

            // A viscosity row is added only when every row had a viscosity and the colorant set
            // already has viscosity rows, whose first unit is reused.
            if (!double.IsNaN(viscosity) && colorantSetBo.Viscosity.Count > 0)
            {
                colorantSetBo.Viscosity.AddViscosityRow(SequentialGuidCreator.NewGuid(), ingredientRow, 0,
                    viscosity /*value,1*/, 100 /*deflection_value*/, 100,
                    colorantSetBo.Viscosity[0].Unit);
            }

            // A null error code on success tells the caller the returned row is valid.
            errorCode = null;
            return ingredientRow;
        }

        /// <summary>
        /// Adds a leftover-type ingredient with the given memo, colour preview, density and binder
        /// concentration; the solid share is 100 minus binder, and the limits are 0 to 100. It then
        /// clears the optional columns and sets visibility from the status default. Returns the
        /// typed row looked up by its new OID.
        /// </summary>
        private static ColorantSetDS.IngredientRow GetIngredientRow(ColorantSetDS colorantSetBo, string memo, string colorPreview, double binderConc, double density, bool isTransparent)
        {
            var newIngredientOid = SequentialGuidCreator.NewGuid();
            // Local date in the current culture's short format, so the name depends on machine
            // settings.
            var ingredientName = "LeftOver, " + DateTime.Now.ToShortDateString();

            colorantSetBo.Ingredient.AddIngredientRow(newIngredientOid,
                RecipeSummaryDS.RecipeSummaryRow.LEFTOVER,
                0, // Index
                ingredientName, // Name
                "", // Code
                "", // FormulationNote
                memo,
                (decimal)0.0,
                density,
                binderConc,
                100.0 - binderConc,
                0.0, // stepSize
                0.0, // lowLimit
                100.0, // upLimit
                0, // IterationOrder
                false, // SearchBlack
                false, // SearchFixed
                DateTime.UtcNow, // DateAdded
                DateTime.UtcNow, // DateUpdated
                0m, // Cost
                true, // omitGbComp
                true, // InCalculation 
                "", // itemCode
                "", // supplierCode
                "", // supplier
                ingredientName, // Item name
                ingredientName, // Trade_name
                Guid.Empty, // colibriUserGroup_OID
                Guid.Empty, // ingredient_UserGroup_Price_OID
                Guid.Empty, // item_OID
                Guid.Empty, // colorant_set_ingredient_OID
                "",
                "",
                Guid.Empty,
                Guid.Empty,
                Guid.Empty,
                false,
                "",
                colorPreview,
                isTransparent,
                0, // Titer
                100, // inkpasteconc
                1, // ConcentrationFactor
                "", // Solvent
                100, // CompatibilityIndex
                "",
                (int)IngredientUserGroupVisibility.Default().TypeEnum
                );

            // Looked up again by OID to get the typed row the add call created.
            var ingredientRow = colorantSetBo.Ingredient.FindByIngredient_OID(newIngredientOid);
            ingredientRow.SetColorIndexNull();
            ingredientRow.SetSupplierCodeNull();
            ingredientRow.SetSupplierNull();
            ingredientRow.SetItemNumberNull();
            ingredientRow.SetColibriUserGroup_OIDNull();
            ingredientRow.SetIngredient_UserGroup_Price_OIDNull();
            ingredientRow.SetSupplier_OIDNull();
            ingredientRow.SetItem_OIDNull();
            ingredientRow.SetColorantSet_Ingredient_OIDNull();
            ingredientRow.SetItem_Ingredient_OIDNull();
            ingredientRow.SetSupplier_Item_OIDNull();
            ingredientRow.SetTiterNull();
            ingredientRow.SetExpertRatingNull();
            ingredientRow.SetInkPasteConcNull();
            ingredientRow.SetConcentrationFactorNull();
            ingredientRow.SetPartnerStatusNull();
            ingredientRow.SetPriceNull();
            ingredientRow.SetItemNameNull();
            ingredientRow.SetTradeNameNull();
            ingredientRow.SetTranslationCodeNull();
            // Visibility is cleared and then overwritten, so the final value is the status
            // default, not the one passed to AddIngredientRow.
            ingredientRow.SetVisibilityNull();
            ingredientRow.Visibility = (int)ObjectFactory.Create<IColibriStatusPoco>().DefaultIngredientUserGroupVisibility.TypeEnum;
            return ingredientRow;
        }

        /// <summary>
        /// Adapter that lets the shared filter helper reach summary rows by index and remove a
        /// recipe from both tables at once; it relies on Sample row i and RecipeSummary row i
        /// describing the same recipe.
        /// </summary>
        private class CommonIntermediateResultList : ICommonIntermediateResultList
        {
            private readonly SampleBO recipeList;
            private readonly RecipeSummaryDS recipeSummary;
            public CommonIntermediateResultList(SampleBO recipeList, RecipeSummaryDS recipeSummary)
            {
                this.recipeList = recipeList;
                this.recipeSummary = recipeSummary;
            }

            /// <summary>
            /// Summary rows serve as the intermediate results the helper inspects.
            /// </summary>
            public ICommonIntermediateResult this[int index] => recipeSummary.RecipeSummary[index];

            /// <summary>
            /// The count comes from the summary table only.
            /// </summary>
            public int Count => recipeSummary.RecipeSummary.Count;

            /// <summary>
            /// Deletes the summary row and removes the sample at the same position, so both tables
            /// shrink together.
            /// </summary>
            public void RemoveAt(int index)
            {
                recipeSummary.RecipeSummary[index].Delete();
                recipeList.RemoveSample_BySample_OID(recipeList.Sample[index].Sample_OID);
            }

            /// <summary>
            /// Returns the sample row at the same position as the summary row.
            /// </summary>
            public Selratia.Domain.Interfaces.Domain.ISamplePoco GetPredictedSample(int index)
            {
                return recipeList.Sample[index];
            }
        }
    }
}

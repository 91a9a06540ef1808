/*
 * Static helpers prepare inputs for recipe calculation and correction. They reconcile a manually
 * changed recipe's total amount with the formulation parameters, adjust formulation parameters for
 * manual correction, and load thickness and absorbency definitions for ink colorant sets when the
 * user holds the matching permission. CreatePhysicalSampleForCorrection walks the result rows and
 * calls LoadSampleAsPhysicalSample for each row in use. That method takes the sample from
 * GetCachedSample, copies ink paste concentrations, recalculates the batch for inks and adds
 * volumetric content. Each loaded sample is then copied into correction form and merged into one
 * sample. The caller owns the sample cache dictionary, and GetCachedSample fills and repairs it.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;
using Selratia.Database;
using Selratia.Domain;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;

namespace Selratia.RecipeCalculation
{
    public class RecipeCalculationControllerService
    {
        /// <summary>
        /// Created once when the type initializes and shared by every call, so all methods log
        /// through the same logger.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory.CreateLogger(typeof(RecipeCalculationControllerService));

        /// <summary>
        /// The repositories and the service come from ObjectFactory once, at type initialization,
        /// and not per call.
        /// </summary>
        private static readonly IThicknessDefinitionRepository ThicknessDefinitionRepository = ObjectFactory.Create<IThicknessDefinitionRepository>();
        private static readonly IAbsorbencyDefinitionRepository AbsorbencyDefinitionRepository = ObjectFactory.Create<IAbsorbencyDefinitionRepository>();
        private static readonly IThicknessDefinitionService ThicknessDefinitionService = ObjectFactory.Create<IThicknessDefinitionService>();

        /// <summary>
        /// Check the formulations amount in the solid recipe with the formulation amount from the local settings.
        /// The amount is given in different units (Weight mode, light or heavy for example). That is why it is converted.
        /// </summary>
        public static void CheckFormulationAmount(ColorantSetBO colorantSet, SampleBO predictedRecipe, FormulationParametersDS.FormulationParameterRow formParamRow)
        {
            // Any exception is logged and swallowed, so callers never see a failure, and
            // formParamRow may be left unchanged.
            try
            {
                // Only manually changed recipes on a non-ink colorant set with at least one
                // colorant are checked; any null argument skips the whole check silently.
                if (predictedRecipe != null && predictedRecipe.ManuallyChangedRecipe && colorantSet != null && colorantSet.ColorantSet.Count > 0 && !colorantSet.IsInks && formParamRow != null)
                {
                    WeightMode mode = formParamRow.GetWeightMode();
                    // The first colorant's amount type serves as the unit for the whole recipe
                    // total.
                    AmountType recipeAmount = colorantSet.ColorantSet[0].GetAmountType();

                    double recipeTotalAmount = predictedRecipe.GetAmount(mode, recipeAmount.Enum, null);
                    double formulationTotalAmount = formParamRow.GetAmount();

                    // Both totals must be above 1e-7 and differ by more than 0.001. For example,
                    // 100.0 against 100.0005 asks nothing, while 100 against 101 asks the user.
                    if (recipeTotalAmount > 0.0000001 && formulationTotalAmount > 0.0000001 && Math.Abs(recipeTotalAmount - formulationTotalAmount) > 0.001)
                    {
                        Log.InfoFormat("The formulation amount from the solid recipe ({0}) does not correspond to the formulation amount from the formulation parameters ({1}). Shall we adjust it?", recipeTotalAmount, formulationTotalAmount);
                        if (MessageBoxHelper.Instance.YesNoQuestion(LiteralsResx.RecipeAmountIs0ButFormulationIs1OverwriteQuestion, recipeTotalAmount, formulationTotalAmount) == DialogResult.Yes)
                        {
                            // The recipe total is written to all four amounts, so batch, light and
                            // heavy sample amounts and the total all become equal.
                            formParamRow.SetAmountBasedOnSolidRecipe(recipeTotalAmount, recipeTotalAmount, recipeTotalAmount, recipeTotalAmount); //Batch, LightSample, HeavySample, Total
                            Log.InfoFormat("The formulation amount was overwritten with the recipe amount.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public static FormulationParametersBO GetFormulationParamsForCorrection(bool inputIsSolids, MANUAL_RECIPE_CALC_MODE mode, FormulationParametersBO fP)
        {
            // From here on only forCorrection's first row is changed; fP is only read.
            FormulationParametersBO forCorrection = new FormulationParametersBO(fP);

            // Reads row 0, so fP must hold at least one formulation parameter row or the indexer
            // throws.
            var batchCorrectionMode = fP.FormulationParameter[0].GetBatchCorrectionModeOrDefault();
            //no fromula parameter hacking for batch correction mode "scientific formula"
            if (batchCorrectionMode.IsScientificEngineCorrection()) return forCorrection;

            // The mode is switched only when the target changed and batch correction is not turned
            // off. Solids input selects PigmentAndBinderAllowed; absolute input selects
            // BatchAbsoluteWithBinder.
            if (mode == MANUAL_RECIPE_CALC_MODE.TARGET_CHANGED && (fP.FormulationParameter[0].BatchCalculationMode != (int)BatchCorrectionMode.NoBatchCorrection))
            {
                if (inputIsSolids)
                {
                    forCorrection.FormulationParameter[0].BatchCalculationMode = (int)BatchCorrectionMode.PigmentAndBinderAllowed; // This is the current working mode but can be changed, if needed
                    Log.Debug(@"Switched the BatchCalculationMode for the manual correction to 'PigmentAndBinderAllowed' because the input is given in solids.");
                }
                else
                {
                    forCorrection.FormulationParameter[0].BatchCalculationMode = (int)BatchCorrectionMode.BatchAbsoluteWithBinder; // This is the current working mode but can be changed, if needed
                    Log.Debug(@"Switched the BatchCalculationMode for the manual correction to 'BatchAbsoluteWithBinder'. because the input is given in absolute values.");
                }
            }
            return forCorrection;
        }

        public static IList<ThicknessDefinition> LoadThicknessDefinitions(ICommonColorantSetPreview colorantSet)
        {
            // Every early exit returns a new empty list, so callers can always add to the result
            // without a null check.
            if (colorantSet == null) return new List<ThicknessDefinition>();
            if (colorantSet.GetIndustryOrDefault() != IndustryTypeSafe.Inks) return new List<ThicknessDefinition>();

            // Load film thickness definition only if the user has the permission to edit thickness definitions.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ThicknessDefinitionEdit)) return new List<ThicknessDefinition>();
            
            // The OID is logged before it is validated, so an empty OID still shows up in the
            // debug log.
            Log.DebugFormat("Try to load ThicknessDefinitions for ColorantSet ({0}).", colorantSet.Oid);

            // The empty-OID check runs only after the industry and permission checks have passed.
            if (colorantSet.Oid == Guid.Empty)
            {
                Log.Debug("Cannot load ThicknessDefinitions for empty ColorantSetOID.");
                return new List<ThicknessDefinition>();
            }

            ThicknessDefinitionFilterSet filterSet = new ThicknessDefinitionFilterSet();
            filterSet.AddColorantSetKeys(colorantSet.Oid);

            // The call passes CancellationToken.None and runs synchronously, so this load cannot
            // be cancelled.
            var thicknessDefinitions = ThicknessDefinitionRepository.GetByFilter(filterSet, CancellationToken.None);
            
            // May add a 100 percent definition to the same list that the repository returned, so
            // the caller can get one more entry than is stored.
            ThicknessDefinitionService.Add100PercentDefinitionIfRequired(colorantSet, thicknessDefinitions);
            
            return thicknessDefinitions;
        }

        public static IList<AbsorbencyDefinition> LoadAbsorbencyDefinitions(ICommonColorantSetPreview colorantSet, Guid substrateOid)
        {
            // The checks run in this order: null colorant set, then empty substrate, then
            // industry, then permission, then empty colorant set OID. Each failure returns an
            // empty list.
            if (colorantSet == null)
            {
                Log.Debug("No ColorantSet given - cannot load absorbency definition.");
                return new List<AbsorbencyDefinition>();
            }
            if (substrateOid == Guid.Empty)
            {
                Log.Debug("No Substrate given - cannot load absorbency definition.");
                return new List<AbsorbencyDefinition>();
            }

            if (colorantSet.GetIndustryOrDefault() != IndustryTypeSafe.Inks) return new List<AbsorbencyDefinition>();

            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditSubstrateAbsorbencyCalibration))
            {
                return new List<AbsorbencyDefinition>();
            }

            Log.DebugFormat("Try to load AbsorbencyDefinitions for ColorantSet ({0}).", colorantSet.Oid);
            if (colorantSet.Oid == Guid.Empty)
            {
                Log.Debug("Cannot load AbsorbencyDefinitions for empty ColorantSetOID.");
                return new List<AbsorbencyDefinition>();
            }

            // The filter holds both keys, so only definitions for this colorant set and this
            // substrate are returned.
            AbsorbencyDefinitionFilterSet filterSet = new AbsorbencyDefinitionFilterSet();
            filterSet.AddColorantSetKey(colorantSet.Oid);
            filterSet.AddSubstrateKey(substrateOid);

            var absorbencyDefinitions = AbsorbencyDefinitionRepository.GetByFilter(filterSet, CancellationToken.None);

            return absorbencyDefinitions;
        }

        public static SampleBO CreatePhysicalSampleForCorrection(ResultBO result, ColorantSetBO colorantSet,
            FormulationParametersBO formulationParameters, CalculationParametersBO calculationParameters,
            IDictionary<Guid, SampleBO> sampleCache)
        {
            // Collects the correction form of every used physical sample; if no row is used it
            // comes back empty apart from the volumetric conversion.
            SampleBO allPhyssicalSampleBo = new SampleBO();
            bool isFirstRow = true;

            // Rows are walked from last to first, so the last live row that has a physical sample
            // OID counts as the first row. For example, with rows 0 to 3, row 3 deleted and row 2
            // holding a sample, row 2 is forced into use.
            for (int i = result.Result.Count - 1; i >= 0; i--)
            {
                bool rowIsUsed = false;
                ResultDS.ResultRow resultRow = result.Result[i];
                if (resultRow.RowState == DataRowState.Deleted ||
                    resultRow.IsPhysical_Sample_OIDNull())
                {
                    continue;
                }

                if (isFirstRow)
                {
                    // The flag is written back onto the result row, so the caller's ResultBO shows
                    // the forced choice.
                    isFirstRow = false;
                    // The first physical sample is always used for correction
                    resultRow.UsePhysSampleInCorrection = true;
                    rowIsUsed = true;
                }
                else if (resultRow.IsUsePhysSampleInCorrectionNull() ||
                         resultRow.UsePhysSampleInCorrection == true)
                    rowIsUsed = true;
                if (!rowIsUsed) continue;

                /* Load a sample with name Sample_OID */
                var sampleBoitem = LoadSampleAsPhysicalSample(resultRow.Physical_Sample_OID, colorantSet,
                    formulationParameters, calculationParameters, sampleCache);
                // A sample without solid recipe rows adds nothing, yet it has still used up the
                // forced first-row slot.
                if (sampleBoitem.SolidRecipe.Count > 0)
                {
                    /* Create a new monochromatic correction sample */
                    SampleBO monoCorSampleBo = new SampleBO();
                    /* Fill the correction sample with the colorant information from the physical sample */
                    CopySampleToCorrected(sampleBoitem, monoCorSampleBo, calculationParameters);

                    /* If present, use DeltaE from result table for correction */
                    if (!resultRow.IsDeltaENull())
                        monoCorSampleBo.Sample[0].SubstrateFactor = resultRow.DeltaE;
                    allPhyssicalSampleBo.Merge(monoCorSampleBo);
                }
            }

            /* Also fill volum fields which are used in algorithm "ABFarbe" */
            Formulation.FromSolidsToVolumetricContent(allPhyssicalSampleBo);
            return allPhyssicalSampleBo;
        }

        public static SampleBO LoadSampleAsPhysicalSample(Guid sampleOid, ColorantSetBO colorantSet, FormulationParametersBO formulationParameters, CalculationParametersBO calculationParameters, IDictionary<Guid, SampleBO> sampleCache)
        {
            // Hier in diesem Funktion, laden wir das Rezepturen vom Muster
            SampleBO physicalSampleBo = new SampleBO(GetCachedSample(sampleOid, sampleCache, colorantSet));
            // Indexes the colorant set ingredients by OID. Hashtable.Add throws if two ingredient
            // rows share an OID.
            IDictionary hashtable = new Hashtable();
            foreach (var ingredientRow in colorantSet.Ingredient)
            {
                hashtable.Add(ingredientRow.Ingredient_OID, ingredientRow);
            }
            foreach (var solidRecipeRow in physicalSampleBo.SolidRecipe)
            {
                // Deleted rows are skipped because reading their fields would throw.
                if (solidRecipeRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                var ingredientOid = solidRecipeRow.Ingredient_OID;
                // The Hashtable indexer returns null for a missing key, so recipe ingredients not
                // in the colorant set keep their InkPasteConc.
                var ingredientRow = (ColorantSetDS.IngredientRow)hashtable[ingredientOid];
                
                if (ingredientRow != null && !ingredientRow.IsInkPasteConcNull())
                {
                    solidRecipeRow.InkPasteConc = ingredientRow.InkPasteConc;
                }
            }

            // For inks the batch is calculated on a clone, with PHR and combined binder and white
            // turned off. The weight is taken from BatchAmount when it is set, and the clone then
            // replaces the loaded sample.
            if (colorantSet.IsInks)
            {
                /* Rezeptur berechnen ohne Korrektur */

                SampleBO clonedSample = new SampleBO(physicalSampleBo);
                Formulation formulationforPhysic = new Formulation(colorantSet);
                FormulationParametersBO formulationParametersForPhysic =
                    new FormulationParametersBO(formulationParameters);
                var currentFormul = formulationParametersForPhysic.FormulationParameter[0];
                currentFormul.IsPHR = false;
                currentFormul.IsBinderAndWhiteCombined = false;

                if (!physicalSampleBo.Sample[0].IsBatchAmountNull())
                {
                    currentFormul.Weight = physicalSampleBo.Sample[0].BatchAmount;
                }

                formulationforPhysic.CalculateBatch(clonedSample, formulationParametersForPhysic, calculationParameters.CalculationParameters[0].Volumetric);
                physicalSampleBo = clonedSample;
            }

            /* When working with ABFarbe, then the VF must also be calculated */
            if (calculationParameters.CalculationParameters[0].Volumetric)
                Formulation.FromSolidsToVolumetricContent(physicalSampleBo);
            return physicalSampleBo;
        }

        internal static void CopySampleToCorrected(SampleBO sourceSampleBo, SampleBO destinationSample, CalculationParametersBO calculationParameters)
        {
            // Uses the measurement render type when no calculation parameters are given.
            RENDER_CORRECTION_TYPE renderCorrectionType = GetRenderCorrectionType(calculationParameters);
            sourceSampleBo.CopySampleToCorrected(destinationSample, renderCorrectionType);
        }

        internal static RENDER_CORRECTION_TYPE GetRenderCorrectionType(CalculationParametersBO calculationParameters)
        {
            // The default is overridden only when parameters are present.
            RENDER_CORRECTION_TYPE renderCorrectionType = Selratia.Domain.Constants.RENDER_CORRECTION_TYPE.MEASUREMENT;
            if (calculationParameters != null) renderCorrectionType = calculationParameters.GetRenderCorrectionType();
            return renderCorrectionType;
        }

        internal static SampleBO GetCachedSample(Guid sampleOid, IDictionary<Guid, SampleBO> sampleCache,
            ColorantSetBO colorantSet)
        {
            SampleBO sampleBO;
            // On a miss the sample is loaded from the database and stored before its OID is
            // checked; a mismatch on this path is only logged.
            if (!sampleCache.TryGetValue(sampleOid, out sampleBO))
            {
                sampleBO = GetSampleFromDb(sampleOid);

                sampleCache[sampleOid] = sampleBO;
                if (sampleBO.Sample.Count > 0)
                {
                    if (sampleBO.Sample[0].Sample_OID != sampleOid)
                        Log.Error("Error when loading sample from cache resulted in difference of oid's (Loaded from DB)");
                }
            }
            else
            {
                // On a hit with a mismatched OID, the sample is reloaded. If the database has
                // none, this throws; otherwise the cache entry is replaced and the mismatch
                // logged.
                if (sampleBO.Sample.Count > 0)
                {
                    if (sampleBO.Sample[0].Sample_OID != sampleOid)
                    {
                        sampleBO = GetSampleFromDb(sampleOid);

                        if (sampleBO == null || sampleBO.Sample.Count == 0)
                        {
                            throw new Exception("No Sample found with sampleOid = " + sampleOid.ToString() + "  in DB");
                        }

                        sampleCache[sampleOid] = sampleBO;
                        Log.Error("Error when loading sample from cache resulted in difference of oid's (Loaded from cache)");
                    }
                }
            }

            // These copies run on every call and act on the instance held in the cache, so
            // repeated calls reapply the colorant set data to the same object.
            sampleBO.CopySomeFieldsToSolidRecipe(colorantSet);
            sampleBO.CopyIngredientPriceToSolidRecipe(colorantSet);

            return sampleBO;
        }

        private static SampleBO GetSampleFromDb(Guid sampleOid)
        {
            // All database reads for samples pass through here.
            return SelratiaPersistenceManager.Instance.GetSampleDS(sampleOid);
        }
    }
}

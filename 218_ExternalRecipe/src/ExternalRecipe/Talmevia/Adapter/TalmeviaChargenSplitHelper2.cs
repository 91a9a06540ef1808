/*
 * Converts between an external recipe model (TalmeviaRecipe, whose steps may list one product in
 * several rows that differ only by BatchDesc) and the local RecipeImpl. It also keeps the full
 * external recipe as JSON in the formulation parameters of a recipe sequence.
 * CreateInitialRecipeImpl merges duplicate product rows in a clone, builds an ExportRecipeDS and
 * has ExternalRecipeImplHelper create the recipe; SyncRecipeVariants then stores the unmerged
 * original, and ExtractTalmeviaOriginalData and SetTalmeviaOriginalData read and write that JSON
 * later. UpdateTalmeviaRecipeFromColibriRecipe rebuilds the external steps from the recipe
 * sequences, spreading each sample amount over the batch rows of the step before it. The
 * batch-split helpers work on BatchSplitIngredientData lists, and
 * UpdateTalmeviaRecipeAndRecipeImplAfterChargenSplit applies such an edit to the last step and
 * saves the recipe. All methods are static and share only the logger and the
 * ApplyNiceDecimalRounding flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Newtonsoft.Json;
using Selratia.Localization.Abstractions;
using FormulationParametersDS = Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS;
using RecipeImpl = Selratia.BusinessObject.RecipeImpl;
using Selratia.Biz.ImportExport;
using Selratia.Services.Enumerations;
using Results = Selratia.BusinessLayer.Results;

namespace ExternalRecipe.Talmevia.Adapter
{
    /// <summary>
    /// Holds no instance state: every member is static, so callers use the class only as a set of
    /// functions over TalmeviaRecipe, RecipeImpl and BatchSplitIngredientData objects passed in.
    /// </summary>
    public class TalmeviaChargenSplitHelper2
    {
        /// <summary>
        /// One logger for the whole class; most public methods log an entry and exit line, and
        /// PrintRecipe and its siblings write whole recipes through it.
        /// </summary>
        private static readonly IColibriLogger Log = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger(typeof(TalmeviaChargenSplitHelper2));

        /// <summary>
        /// Passed as the second argument to every TalmeviaRecipe.NiceDecimalRounding call in this
        /// class. Because it is a public static field, setting it changes the rounding of all later
        /// calls in the process, not only those of one caller.
        /// </summary>
        public static bool ApplyNiceDecimalRounding = true;

        #region RecipeImpl basic support
        /// <summary>
        /// Creates the local recipe for an external recipe that has none yet. It works on a clone
        /// whose last step has duplicate product rows merged, because the local formulation keeps
        /// one row per product. A template ID is taken from the standard sample, with a default
        /// template as fallback. It returns null when StandardOid is missing or the export does not
        /// yield exactly one recipe, and throws when no template exists at all. The created recipe
        /// is not saved here; UpdateTalmeviaRecipeAndRecipeImplAfterChargenSplit saves it.
        /// </summary>
        public static RecipeImpl CreateInitialRecipeImpl(TalmeviaRecipe recipeToMerge, string folderPath)
        {
            Log.Info("> CreateInitialRecipeImpl start");

            // pre-merge within single steps
            TalmeviaRecipe mergedRows = CloneAndMergeRows(recipeToMerge);
            string templateId;

            if (mergedRows != null && mergedRows.StandardOid != null)
            {
                Log.Info($"CreateInitialRecipeImpl StandardOid: {mergedRows.StandardOid.Value}");
                var sampleImpl = new SampleImpl(mergedRows.StandardOid.Value);
                // The template ID comes from the standard sample's "StandardCMTemplateID" custom
                // property; a missing property or value leaves templateId null.
                templateId = sampleImpl.GetCustomProperty("StandardCMTemplateID")?.TypedValue?.ToString();
                // The ID is kept only if it names exactly one result; zero or several matches both
                // lead to the default template.
                if (Results.GetResultsByResultCode(templateId).Result.Count != 1)
                {
                    // Fallback: Colibri DB Template
                    var resultDs = Results.GetResult(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);
                    if (resultDs.Result.Count != 1)
                    {
                        // no template found... .. not supported!

                        Log.Error($"NO_DEFAULT_TEMPLATE_FOUND {recipeToMerge.FaNumber} {recipeToMerge.StandardOid} {recipeToMerge.StandardProductCode}");

                        throw new ApplicationException("NO_DEFAULT_TEMPLATE_FOUND"); // COLIRECADAPT ERR!
                    }
                    else
                    {
                        // The default template's own ResultCode replaces the ID read from the
                        // property, so TemplateID and TemplateName in the dataset always name a
                        // template that was found.
                        templateId = resultDs.Result[0].ResultCode;
                    }
                }

                Log.Info("CreateInitialRecipeImpl templateId: " + templateId);

                // The dataset is built from the merged clone, so each product appears once with
                // its summed quantity.
                var xrDs = CreateExportRecipeDs(mergedRows, folderPath, templateId);

                var recipeImpls = ExternalRecipeImplHelper.GetRecipesFromExportRecipeDs(xrDs, folderPath, true, false);

                // Any count other than one, including zero, is treated as a failure and yields
                // null below.
                if (recipeImpls.Count == 1)
                {
                    var recipeImpl = recipeImpls[0];
                    // The new OID is written back to the caller's object, so a later call with the
                    // same TalmeviaRecipe finds the saved recipe through RecipeOid.
                    recipeToMerge.RecipeOid = (Guid)recipeImpl.OID;
                    // Stores the unmerged external recipe, now carrying RecipeOid, as JSON on the
                    // new recipe's last sequence.
                    SyncRecipeVariants(recipeImpl, recipeToMerge);

                    Log.Info("< CreateInitialRecipeImpl done");
                    return recipeImpl;
                }

                Log.Error($"CreateInitialRecipeImpl recipeImpls.Count not 1: {recipeImpls.Count}");
                return null; // COLIRECADAPT ERR!
            }

            // Reached when the clone is null or has no StandardOid; nothing is created.
            Log.Error($"CreateInitialRecipeImpl StandardOid: {recipeToMerge?.StandardOid.HasValue}");
            return null; // COLIRECADAPT ERR!
        }

        /// <summary>
        /// Links talmeviaRecipe to recipeImpl and stores it as JSON in ExternalOriginalData of the
        /// last sequence's FormulationParameters. It does not save recipeImpl; the caller must call
        /// Save afterwards. It throws when recipeImpl is null or the last sequence has no
        /// formulation parameters.
        /// </summary>
        public static void SyncRecipeVariants(RecipeImpl recipeImpl, TalmeviaRecipe talmeviaRecipe)
        {
            Log.Info(">SyncRecipeVariants start");
            if (recipeImpl == null)
            {
                throw new ApplicationException("SyncRecipeVariants: recipeImpl == null");
            }

            // OID and ModificationDate are written before serializing so the stored JSON carries
            // the link back to this recipe and the state it was synced with.
            talmeviaRecipe.RecipeOid = (Guid)recipeImpl.OID;
            talmeviaRecipe.LastSyncedModificationDate = recipeImpl.ModificationDate;

            var serializedExternalsData = JsonConvert.SerializeObject(talmeviaRecipe);

            // The original data is always written to the last sequence.
            // ExtractTalmeviaOriginalData searches backwards from there.
            var formulationParameters = recipeImpl.LastRecipeSequence?.FormulationParameters;

            if (formulationParameters != null)
            {
                formulationParameters.ExternalOriginalData = serializedExternalsData;
            }
            else
            {
                // Reached when there is no last sequence or it has no FormulationParameters; the
                // exception below stops the caller before anything is saved.
                Log.Error("ExternalOriginalData: Missing: FormulationParameters!!! - Can't set ExternalOriginalData (units & chargenSplit) that arrived from SAP!");
                Log.Warn($"ExternalOriginalData: Missing: FormulationParameters: {recipeImpl.OID} {recipeImpl.Name}");
                throw new ApplicationException( $"SetTalmeviaOriginalData ExternalOriginalData: Missing: FormulationParameters: {recipeImpl.OID} {recipeImpl.Name}" );
            }

            Log.Info("<SyncRecipeVariants done");
        }
        #endregion
        
        
        
        #region  Create and Update ExportRecipeDs from TalmeviaExport2
        /// <summary>
        /// Builds the dataset that ExternalRecipeImplHelper turns into a recipe. It writes one
        /// Recipe row, one Ingredient row and one Lot row for each ingredient of the first step,
        /// and five Properties rows. Steps after the first are not read. A null recipe yields null.
        /// </summary>
        private static ExportRecipeDS CreateExportRecipeDs(TalmeviaRecipe recipeToMerge, string folderPath, string templateId)
        {
            Log.Info(">CreateExportRecipeDs start");
            if (recipeToMerge == null)
            {
                Log.Info("<CreateExportRecipeDs done null");
                return null;
            }

            var ds = new ExportRecipeDS();

            var firstStep = recipeToMerge.RecipeSteps[0];

            // Amount and Unit on root level - as in typical GuidedExports...
            var quant = firstStep?.TotalQuantityGram();
            // Invariant culture keeps '.' as decimal separator, so a total of 1250.5 g is written
            // as "1250.5" on any machine.
            var amountUnit = quant?.ToString(CultureInfo.InvariantCulture) ?? "0.0";
            var recipeId = recipeToMerge.GetRecipeId();

            // This version's Recipe table has other columns than the other version's positional
            // AddRecipeRow: the same-meaning columns are set, the rest stay empty.
            var recipeRow = ds.Recipe.NewRecipeRow();
            recipeRow.RecipeID = recipeId;
            recipeRow.RecipeName = recipeToMerge.RecipeName;
            recipeRow.TemplateName = templateId;
            recipeRow.TemplateID = templateId;
            recipeRow.StandardID = recipeToMerge.StandardProductCode; // Talmevia: is Master
            recipeRow.StandardName = recipeToMerge.StandardName; // Talmevia: is Master
            // A null or empty folderPath puts the recipe under "ExternalRecipes".
            recipeRow.Path = string.IsNullOrEmpty(folderPath) ? "ExternalRecipes" : folderPath; // FolderName
            recipeRow.ModificationDate = DateTime.UtcNow;
            recipeRow.Amount = amountUnit; // TargetAmount
            ds.Recipe.AddRecipeRow(recipeRow);

            // The row is already in the table, and setting CreationDate on the same row object
            // still changes that stored row.
            recipeRow.CreationDate = recipeToMerge.RecipeCreationDate;

            if (firstStep != null)
            {
                // Each ingredient row keeps its own BatchDesc, so if the first step still had
                // duplicate product rows they would appear as separate ingredient rows here.
                foreach (var ingr in firstStep.Ingredients)
                {
                    // ds.Recipe[0] is the row added above, the only one in the table, and it
                    // becomes the parent of every ingredient. The amount is converted from the
                    // row's SapUnit into grams by MeasurementUnit.Convert and written in invariant
                    // culture, like the root amount.
                    var ingrData = ds.Ingredient.AddIngredientRow(
                        ds.Recipe[0], // ParentRow
                        ingr.IngredientProductCode, // IngredientNumber
                        ingr.IngredientName, // IngredientName
                        ingr.IngredientName, // MasterName
                        null, //SecondaryNumber
                        MeasurementUnit.Convert(ingr.Quantity, ingr.SapUnit, MeasurementUnit.G, true).ToString( CultureInfo.InvariantCulture ), //Amount
                        null, //IngrBatchVariant 
                        null, //IngrLotNumber
                        null, //IngrQCLot
                        null, //IngrPreviousLotNumber
                        null, //IngredientNumber2
                        null, //IngredientNumber3
                        null, //IngredientNumber4
                        null, //IngredientNumber5
                        null, //IngredientNumber6
                        null,
                        null, // IngrChargenBatch
                        ingr.BatchDesc, // BizCenterId
                        null, // SetProductionOrderBatch
                        false, // ForceProductByMass
                        false // IsRefPoint
                    );

                    // One lot per ingredient row, named by its BatchDesc in both text columns,
                    // with 0.0 as the last value.
                    ds.Lot.AddLotRow(ingrData, ingr.BatchDesc, ingr.BatchDesc, 0.0);
                }
            }

            // Properties - Map known external Properties => Will be loaded into ProductionImpl properties 
            // handled in ExternalRecipeImplHelper.SetProductionPropertiesFromExportRecipeDs
            
            ds.Properties.AddPropertiesRow(recipeRow, "ResultBatchNumber", recipeToMerge.RecipeBatch);
            // These properties carry the external work-order data into the production properties
            // of the recipe.
            ds.Properties.AddPropertiesRow(recipeRow, "ResultMaterialNumber", recipeToMerge.StandardProductCode);
            ds.Properties.AddPropertiesRow(recipeRow, "ResultMaterialName", recipeToMerge.StandardName);
            ds.Properties.AddPropertiesRow(recipeRow, "ResultWorkOrderNr", recipeToMerge.FaNumber);
            ds.Properties.AddPropertiesRow(recipeRow, "TalmeviaBizCenterId", recipeToMerge.Plant); // Important as ReadOnly-Property to allow strict API Query => Don't use: BizCenterId - is writeable = can change in Colibri
            Log.Info("<CreateExportRecipeDs done");

            return ds;
        }
        #endregion

        #region Data manipulation
        /// <summary>
        /// Deep copy by a JSON round trip; only members that Newtonsoft serializes and reads back
        /// survive, and a null input gives null.
        /// </summary>
        private static TalmeviaRecipe CloneRecipe( TalmeviaRecipe originalRecipe)
        {
            Log.Info(">CloneRecipe start");
            var cloneRecipeTalmevia = JsonConvert.DeserializeObject<TalmeviaRecipe>(JsonConvert.SerializeObject(originalRecipe));
            Log.Info("<CloneRecipe done");
            return cloneRecipeTalmevia;
        }

        /// <summary>
        /// Only the last step of the clone is merged; earlier steps keep their duplicate rows. The
        /// input object stays unchanged.
        /// </summary>
        private static TalmeviaRecipe CloneAndMergeRows( TalmeviaRecipe originalRecipe)
        {
            var cloneRecipeTalmevia = CloneRecipe( originalRecipe);
            MergeChargenSplitsOfLastStep(cloneRecipeTalmevia);
            return cloneRecipeTalmevia;
        }

        /// <summary>
        /// Same JSON round-trip deep copy as CloneRecipe, for one step; used so templates and
        /// merges never change the caller's step.
        /// </summary>
        private static TalmeviaRecipeStep CloneSingleStep( TalmeviaRecipeStep originalRecipeStep)
        {
            return JsonConvert.DeserializeObject<TalmeviaRecipeStep>(JsonConvert.SerializeObject(originalRecipeStep));
        }
        
        /// <summary>
        /// Returns a merged copy and leaves originalRecipeStep untouched;
        /// CompareTalmeviaRecipeWithRecipeImpl relies on this to compare without changing the
        /// stored recipe.
        /// </summary>
        public static TalmeviaRecipeStep CloneAndMergeRowsOfSingleStep( TalmeviaRecipeStep originalRecipeStep ) {
            var cloneRecipeTalmeviaStep = CloneSingleStep(originalRecipeStep);
            MergeChargenSplitsOfTalmeviaRecipeStep(cloneRecipeTalmeviaStep);
            return cloneRecipeTalmeviaStep;
        }

        /// <summary>
        /// Merges in place on the given recipe; GetLastStep must return a step, as its
        /// MatchingSequence is read at once.
        /// </summary>
        public static int MergeChargenSplitsOfLastStep(TalmeviaRecipe recipeToMerge)
        {
            Log.Info(">MergeChargenSplitsOfLastStep start");
            int numberOfRemovedChargenSplits = MergeChargenSplitsOfTalmeviaRecipeStep(recipeToMerge.GetLastStep());
            Log.Info("<MergeChargenSplitsOfLastStep done");
            return numberOfRemovedChargenSplits;
        }
        
        /// <summary>
        /// Merges rows with equal IngredientProductCode within one step in place, summing Quantity
        /// into the first row and removing the other. The return value is the number of duplicate
        /// pairs found by the first detection, not of rows removed: three rows of one product give
        /// pairs (0,1), (0,2), (1,2), so 3 is returned while two rows are removed.
        /// </summary>
        public static int MergeChargenSplitsOfTalmeviaRecipeStep(TalmeviaRecipeStep recipeStepToMerge)
        {
            Log.Info($"MergeChargenSplitsOfTalmeviaRecipeStep {recipeStepToMerge.MatchingSequence} {recipeStepToMerge.IsPredicted}"); 
            var chargenSplits = DetectChargenSplits(recipeStepToMerge);
            int numberOfRemovedChargenSplits = chargenSplits.Count;
            Log.Info($"MergeChargenSplitsOfTalmeviaRecipeStep DetectChargenSplits -> {numberOfRemovedChargenSplits}");  
            // Detection runs again after each merge because Remove shifts the indexes of the pairs
            // found before. Each round removes one row, so the loop ends once no product repeats.
            while (chargenSplits.Count > 0)
            {
                // Trace: rows A 2, B 1, A 3 give the pair (0,2); row 0 becomes A 5, row 2 is
                // removed, leaving A 5, B 1, and the next detection finds nothing.
                MergeSingleChargenSplit(recipeStepToMerge, chargenSplits[0].Item1, chargenSplits[0].Item2);
                chargenSplits = DetectChargenSplits(recipeStepToMerge);
            }

            return numberOfRemovedChargenSplits;
        }

        /// <summary>
        /// Returns every index pair (i, j) with i &lt; j whose product codes are equal, ordered by
        /// i then j. With Ingredients null, Count - 1 is a null int? and i &lt; null is false, so
        /// the result is an empty list.
        /// </summary>
        private static IList<Tuple<int, int>> DetectChargenSplits(TalmeviaRecipeStep recipeStep)
        {
            IList<Tuple<int, int>> chargenSplitsDetected = new List<Tuple<int, int>>();
            for (int i = 0; i < recipeStep.Ingredients?.Count - 1; i++)
            {
                var talmeviaIngr = recipeStep.Ingredients[i];
                for (int j = i + 1; j < recipeStep.Ingredients?.Count; j++)
                {
                    var talmeviaIngrNext = recipeStep.Ingredients[j];
                    if (talmeviaIngr.IngredientProductCode == talmeviaIngrNext.IngredientProductCode)
                    {
                        chargenSplitsDetected.Add(new Tuple<int, int>(i, j));
                    }
                }
            }

            return chargenSplitsDetected;
        }

        /// <summary>
        /// Adds Quantity, the value in the row's own unit, not QuantityGram. The kept row keeps its
        /// BatchDesc and SapUnit, so merging rows of different units would add numbers in different
        /// units.
        /// </summary>
        private static void MergeSingleChargenSplit(TalmeviaRecipeStep recipeStep, int indexIngredientToKeep, int indexIngredientToRemove )
        {
            var keepIngredient = recipeStep.Ingredients[indexIngredientToKeep];
            var toRemoveIngredient = recipeStep.Ingredients[indexIngredientToRemove];

            keepIngredient.Quantity += toRemoveIngredient.Quantity;
            recipeStep.Ingredients.Remove(toRemoveIngredient);
        }
        #endregion Data manipulation

        #region adjust chargenSplit
        /// <summary>
        /// Gathers all rows of the same product as rowWithIngredient into new
        /// BatchSplitIngredientData objects for a batch-split edit. It returns an empty list when
        /// the row, its product code or the list is null. Each entry records InitialBatchDesc, the
        /// key that BatchSplitChanged and AdjustRecipeAccordingToBatchSplitEdit later use, with the
        /// product code, to find the original row.
        /// </summary>
        public static IList<BatchSplitIngredientData> GetListOfSameIngredientRows(TalmeviaRecipeIngredient rowWithIngredient, IList<TalmeviaRecipeIngredient> allBatchSplitData)
        {
            IList<BatchSplitIngredientData> sameIngrs = new List<BatchSplitIngredientData>();

            if (rowWithIngredient?.IngredientProductCode == null || allBatchSplitData == null)
            {
                return sameIngrs;
            }

            foreach (var batchSplitRow in allBatchSplitData)
            {
                if (rowWithIngredient.IngredientProductCode == batchSplitRow.IngredientProductCode)
                {
                    var newIngr = new BatchSplitIngredientData(batchSplitRow.IngredientProductCode);
                    newIngr.Name = batchSplitRow.IngredientName;
                    newIngr.BatchDesc = batchSplitRow.BatchDesc;
                    newIngr.Amount = batchSplitRow.QuantityGram;
                    newIngr.AmountPercent = batchSplitRow.QuantityPercent;
                    newIngr.PreviousAmount = batchSplitRow.PreviousQuantityGram;
                    // Set after BatchDesc so it holds the value as loaded; an edit may change
                    // BatchDesc but leaves this untouched.
                    newIngr.InitialBatchDesc = newIngr.BatchDesc;
                    sameIngrs.Add(newIngr);
                }
            }

            // The sum uses nullable arithmetic: if any row's DeltaAmount is null, the whole sum
            // becomes null.
            decimal? sumOfDeltaAmounts = decimal.Zero;
            foreach (var batchSplitRow in sameIngrs)
            {
                sumOfDeltaAmounts = sumOfDeltaAmounts + batchSplitRow.DeltaAmount;
            }

            // With a null sum DeltaAmountTotal is left unset on every row; otherwise each row gets
            // the same total.
            if (sumOfDeltaAmounts != null)
            {
                foreach (var batchSplitRow in sameIngrs)
                {
                    batchSplitRow.DeltaAmountTotal = sumOfDeltaAmounts;
                }
            }

            return sameIngrs;
        }

        /// <summary>
        /// Reports whether an edited split differs from the last step of the recipe. It returns
        /// true at the first row that has no original with the same product code and
        /// InitialBatchDesc, whose BatchDesc was renamed, or whose amount moved. Only rows in
        /// adjustedSplit are checked, so an empty list gives false, and a recipe without a last
        /// step makes any row count as changed.
        /// </summary>
        public static bool BatchSplitChanged(TalmeviaRecipe recipe, IList<BatchSplitIngredientData> adjustedSplit)
        {
            IList<TalmeviaRecipeIngredient> ingredients = recipe.GetLastStep()?.Ingredients;

            foreach (var batchSplitRow in adjustedSplit)
            {
                var orgIngredient = ingredients?.FirstOrDefault( i => i.IngredientProductCode == batchSplitRow.ProductCode && (i.BatchDesc == batchSplitRow.InitialBatchDesc));

                if (orgIngredient != null)
                {
                    if (orgIngredient.BatchDesc != batchSplitRow.BatchDesc)
                    {
                        return true;
                    }    
                    var deltaGram = orgIngredient.QuantityGram - batchSplitRow.Amount;
                    // new decimal(1, 0, 0, false, 7) is 1 with scale 7, i.e. 0.0000001, so only a
                    // gap above about 0.000316 g counts: 100.0000 against 100.0002 gives 0.0002,
                    // squared 0.00000004, which is not a change.
                    if ( deltaGram * deltaGram > new decimal( 1, 0, 0, false, 7) ) // smaller are only rounding differences...
                    {
                        return true;
                    }    
                }
                else
                {
                    return true;
                }
            }
            
            return false;
        }
        #endregion

        #region Update RecipeImpl based on Talmevia data (Physical / Predicted)

        /// <summary>
        /// Loads the local recipe and passes it on to the overload. A non-empty recipeOid argument
        /// wins over the RecipeOid stored in existingTalmeviaRecipe; the stored one is used only
        /// when the argument is Guid.Empty.
        /// </summary>
        public static TalmeviaRecipe UpdateTalmeviaRecipeFromColibriRecipe( Guid recipeOid, TalmeviaRecipe existingTalmeviaRecipe)
        {
            Log.Info($"UpdateTalmeviaRecipeFromColibriRecipe");

            RecipeImpl recipeImpl = null;
            // Some use only existingTalmeviaRecipe (e.g. SyncTest), some only recipeOid, some both! With both we prefer the recipeOid

            if (Guid.Empty != recipeOid)
            {
                recipeImpl = RecipeImpl.Load(recipeOid);
            }
            else if (existingTalmeviaRecipe != null && existingTalmeviaRecipe.RecipeOid != null && existingTalmeviaRecipe.RecipeOid != Guid.Empty)
            {
                Log.Info($"UpdateTalmeviaRecipeFromColibriRecipe no recipeOid provided: {recipeOid}; Try with existingTalmeviaRecipe.RecipeOid: {existingTalmeviaRecipe.RecipeOid}");
                                
                 // recipeOid is reassigned so the log lines below name the ID that was actually
                 // loaded.
                 recipeOid = existingTalmeviaRecipe.RecipeOid.Value;
                 recipeImpl = RecipeImpl.Load(recipeOid);
                 
            }

            if (recipeImpl == null)
            {
                Log.Warn($"UpdateTalmeviaRecipeFromColibriRecipe but nothing found in DB for recipeOid: {recipeOid}");
            }
            else
            {
                Log.Info($"UpdateTalmeviaRecipeFromColibriRecipe: found in DB {recipeOid}");
            } 

            // A null recipeImpl makes the overload return existingTalmeviaRecipe unchanged.
            return UpdateTalmeviaRecipeFromColibriRecipe(recipeImpl, existingTalmeviaRecipe);
        }

        /// <summary>
        /// Copies name, state, modification date, standard sample and all steps from the local
        /// recipe into existingTalmeviaRecipe in place and returns that same object, or a new one
        /// when it is null. A null colibriRecipe returns the input unchanged. The local recipe must
        /// have a LastRecipeSequence, as its RecipeType is read without a null check.
        /// </summary>
        public static TalmeviaRecipe UpdateTalmeviaRecipeFromColibriRecipe( RecipeImpl colibriRecipe, TalmeviaRecipe existingTalmeviaRecipe)
        {
            Log.Info(">UpdateTalmeviaRecipeFromColibriRecipe start");
            PrintRecipe(existingTalmeviaRecipe);
            
            if (colibriRecipe == null)
            {
                Log.Warn($"UpdateTalmeviaRecipeFromColibriRecipe BUT colibriRecipe is null! (existingTalmeviaRecipe: {existingTalmeviaRecipe}) -> returning existingTalmeviaRecipe");
                return existingTalmeviaRecipe;
            }

            var talmeviaRecipe = existingTalmeviaRecipe;

            if (talmeviaRecipe == null)
            {
                talmeviaRecipe = new TalmeviaRecipe();
            }

            // The name is always overwritten, unlike FaNumber below.
            talmeviaRecipe.RecipeName = colibriRecipe.Name;
            // FaNumber is only set from the recipe ID when a new Talmevia recipe is created, so an
            // existing external work-order number is never overwritten.
            if (existingTalmeviaRecipe == null)
            {
                talmeviaRecipe.FaNumber = colibriRecipe.ID;
            }

            talmeviaRecipe.RecipeOid = colibriRecipe.OID;
            // The local sequence type is cast to RECIPE_TYPE by value.
            talmeviaRecipe.RecipeState = (RECIPE_TYPE)colibriRecipe.LastRecipeSequence.RecipeType;
            talmeviaRecipe.LastSyncedModificationDate = colibriRecipe.ModificationDate;

            // Standard fields are changed only when a standard sample exists; otherwise the
            // previous values stay.
            var standardSample = colibriRecipe.LastRecipeSequence?.StandardSample;

            if (standardSample != null)
            {
                talmeviaRecipe.StandardOid = standardSample.OID;
                talmeviaRecipe.StandardName = standardSample.Name;
                talmeviaRecipe.StandardProductCode = standardSample.ID;
            }

            // Steps are updated after the header so they work on the same object that is returned.
            UpdateTalmeviaRecipeStepsFromColibriRecipe(colibriRecipe, talmeviaRecipe);

            PrintRecipe(talmeviaRecipe);
            
            Log.Info("<UpdateTalmeviaRecipeFromColibriRecipe Done");
            return talmeviaRecipe;
        }

        /// <summary>
        /// Lays the local sequences out as external steps. Step 0 comes from the first sequence's
        /// predicted sample; each later sequence adds its physical sample and, when it holds a
        /// valid correction with a nonzero delta, its predicted sample. Example: three sequences
        /// where only the second has such a correction give predicted 1, physical 2, predicted 2,
        /// physical 3. Each step is built with the step before it as template, so batch splits
        /// carry forward. Existing steps are reused by index and not shortened.
        /// </summary>
        private static void UpdateTalmeviaRecipeStepsFromColibriRecipe(RecipeImpl colibriRecipe,
            TalmeviaRecipe talmeviaRecipe)
        {
            Log.Info("   >UpdateTalmeviaRecipeStepsFromColibriRecipe start");

            var firstRs = colibriRecipe.FirstRecipeSequence;

            // Without a first sequence no step is touched.
            if (firstRs != null)
            {
                var talmeviaSteps = talmeviaRecipe.RecipeSteps;
                var stepToUpdate = AssureAndGetStepAtIndex(talmeviaSteps, 0);
                // Step 0 has no template, so its rows come from the existing step 0 or straight
                // from the sample, and it gets sequence number 1.
                UpdateTalmeviaRecipeStepFromSample(stepToUpdate, firstRs.PredictedSample, null, 1);
                talmeviaRecipe.RefreshAllPercentsAndDeltaQuantitiesOfStep(stepToUpdate, null );
                

                var stepIndex = 0;

                for (var rsIndex = 1; rsIndex < colibriRecipe.RecipeSequences.Count; rsIndex++)
                {
                    var recipeSequence = colibriRecipe.RecipeSequences[rsIndex];

                    // Steps are laid out in order: each sequence n (n ≥ 1) puts its physical
                    // sample at the next step index, followed by its predicted correction when
                    // that step is kept.
                    var physicalStepIndex = ++stepIndex;

                    // The step written last, physical or predicted, becomes the template, so its
                    // batch split ratios are applied to the next sample.
                    var templateStep = stepToUpdate;
                    stepToUpdate = AssureAndGetStepAtIndex(talmeviaSteps, physicalStepIndex);
                    // The sequence number is rsIndex + 1, so the physical and predicted steps of
                    // one sequence share the same MatchingSequence.
                    UpdateTalmeviaRecipeStepFromSample(stepToUpdate, recipeSequence.PhysicalSample, templateStep, rsIndex + 1);
                    talmeviaRecipe.RefreshAllPercentsAndDeltaQuantitiesOfStep(stepToUpdate ,  templateStep );

                    if (recipeSequence.PredictedSample != null && HasValidCorrectionInPredictedSample(recipeSequence.PredictedSample)) // ADR0002
                    {
                        var predictedStepIndex = ++stepIndex;
                        templateStep = stepToUpdate;
                        stepToUpdate = AssureAndGetStepAtIndex(talmeviaSteps, predictedStepIndex);

                        // The predicted step uses the physical step of its own sequence as
                        // template.
                        UpdateTalmeviaRecipeStepFromSample(stepToUpdate, recipeSequence.PredictedSample, templateStep, rsIndex + 1);
                        talmeviaRecipe.RefreshAllPercentsAndDeltaQuantitiesOfStep(stepToUpdate ,  templateStep );

                        // Dropping an empty predicted step shortens the list, so the running
                        // index steps back and the next physical step takes the slot just freed.
                        if (decimal.Zero == stepToUpdate.TotalSquareDeltaGram())
                        {
                            // a predicted step without any delta is dropped
                            talmeviaSteps.Remove(stepToUpdate);
                            // After a drop, stepToUpdate still refers to the removed step, so the
                            // next physical step takes that removed step as its template.
                            stepIndex--;
                        }
                    }
                    else
                    {
                        Log.Info($"       UpdateTalmeviaRecipeStepsFromColibriRecipe: No PredictedSample available - seqNr: {rsIndex + 1}");
                    }
                }
            }

            Log.Info("   <UpdateTalmeviaRecipeStepsFromColibriRecipe done");
        }

        /// <summary>
        /// Treats a predicted sample as a correction only if at least one of its non-pseudo
        /// ingredients has a nonzero amount. It sums the squared amounts so positive and negative
        /// amounts cannot cancel: amounts 0 and 0 give false, amounts 0 and 0.5 give 0.25 and true.
        /// Null sample, null SolidRecipe or no ingredients give false.
        /// </summary>
        private static bool HasValidCorrectionInPredictedSample( SampleImpl potentialCorrectionSample)
        {
            if (potentialCorrectionSample == null)
            {
                return false;
            }

            if (potentialCorrectionSample.SolidRecipe == null)
            {
                return false;
            }

            var ingredients = potentialCorrectionSample.SolidRecipe.GetIngredients(withPseudos: false);

            if (ingredients == null || ingredients.Count == 0)
            {
                return false;
            }
                
            var sumOfSqrDifferences = 0.0d;

            foreach (var ingredient in ingredients)
            {
                sumOfSqrDifferences += ingredient.Amount * ingredient.Amount;
            }

            // The sum is compared with zero through the Equal extension rather than with ==.
            return ! sumOfSqrDifferences.Equal(0d);
        }

        /// <summary>
        /// Brings one external step in line with a sample and sets its sequence number, predicted
        /// flag and sample OID. An empty step is filled from the sample (case 1). A filled step is
        /// checked product by product: if all totals still match, only rows for products gone from
        /// the sample are dropped (case 0); otherwise the step is cloned as template, cleared and
        /// rebuilt through case 1 (case 2). Throws ArgumentNullException for a null sample or step.
        /// </summary>
        private static void UpdateTalmeviaRecipeStepFromSample(TalmeviaRecipeStep step,
            SampleImpl sample, TalmeviaRecipeStep templateStep, int sequenceNr)
        {
            if ( ! (sample is { } sampleNotNull ))
            {
                Log.Error("UpdateTalmeviaRecipeStepFromSample sample==null");
                throw new ArgumentNullException( nameof(sample));
            }

            if ( ! (step is { } stepNotNull ))
            {
                Log.Error("UpdateTalmeviaRecipeStepFromSample step==null");
                throw new ArgumentNullException( nameof(step));
            }

            step.MatchingSequence = sequenceNr;
            // Only the sample type decides the flag; a step built from a physical sample is never
            // marked predicted.
            step.IsPredicted = sample.SampleType == SAMPLE_TYPE.Predicted;
            step.SampleOid = sample.OID;

            // Pseudo ingredients are left out, so they never become external rows and are not
            // compared.
            var ingredients = sample.SolidRecipe.GetIngredients(withPseudos: false);

            // Case 1 needs the step to be empty and the sample to have ingredients; an empty
            // sample on an empty step falls into the else branch, which finds nothing to compare.
            if (step.Ingredients.Count == 0 && ingredients.Count > 0)
            {
                // CASE 1 full rows: create all rows of the step from the sample, split according to the template step where available
                Log.Info( "CASE 1: 'talmevia step is empty' (might also be due to case 2 handling) -> create all rows" );
                foreach (var ingredient in ingredients)
                {
                    // The sample amount is a double and is converted to decimal for all the split
                    // arithmetic.
                    decimal ingrAmount = (decimal)ingredient.Amount;
                    string ingrProductCode = ingredient.ProductCode;
                    
                    // With no templateStep the list is null, and every ingredient goes to the
                    // no-template branch below.
                    List<TalmeviaRecipeIngredient> templateIngredients = templateStep?.Ingredients.FindAll( i => i.IngredientProductCode == ingrProductCode );
                    
                        // Maybe multiple chargenbatches in template - in colibri formulation it is represented only by the ingredient
                        if ( templateIngredients?.Count > 0 )
                        {
                            if ( templateIngredients.Count > 1 )
                            {
                                Log.Info( $"  UpdateTalmeviaRecipeStepFromSample  CASE 1  detail: Split detected {ingrProductCode} -> {templateIngredients.Count}" );
                            }
                            
                            // Each template row of the product keeps its share of the new amount:
                            // template rows 30 g and 10 g with a sample amount of 60 g give a
                            // factor of 60 / 40 = 1.5, so the new rows get 45 g and 15 g.
                            decimal totalAmountTemplate = templateIngredients.Sum( i => i.QuantityGram );
                            decimal splitFactor = decimal.Zero;
                            
                            if ( totalAmountTemplate != decimal.Zero )
                            {
                                splitFactor = ingrAmount / totalAmountTemplate;
                            }
                            else
                            {
                                splitFactor = decimal.Zero;
                            }
                            
                            foreach ( var templateIngredient in templateIngredients )
                            {
                                Log.Info( $"  UpdateTalmeviaRecipeStepFromSample  CASE 1  detail: create ingredient from template: {ingrProductCode} {ingrAmount} -> {splitFactor}*{templateIngredient.QuantityGram} {templateIngredient.SapUnit}" );
                                var ingredientData = new TalmeviaRecipeIngredient();
                                // TechIdentifier, SapUnit and BatchDesc come from the template
                                // row, so the external identity of each batch row survives the
                                // rebuild; only the name comes from the sample.
                                ingredientData.TechIdentifier = templateIngredient.TechIdentifier;
                                ingredientData.SapUnit = templateIngredient.SapUnit;
                                ingredientData.IngredientProductCode = templateIngredient.IngredientProductCode;
                                ingredientData.IngredientName = ingredient.Name;
                                ingredientData.BatchDesc = templateIngredient.BatchDesc;
                            
                                // With a zero template total, the sample amount is shared equally
                                // among the split rows, so the step total stays the sample amount.
                                if ( splitFactor == decimal.Zero )
                                {
                                    Log.Warn( $"     UpdateTalmeviaRecipeStepFromSample  CASE 1  -> splitFactor ZERO! -> split equally: {ingrAmount} / {templateIngredients.Count}" );
                                    // Example: a sample amount of 60 g over two template rows of 0
                                    // g gives 30 g each before rounding.
                                    ingredientData.QuantityGram = TalmeviaRecipe.NiceDecimalRounding( ingrAmount / templateIngredients.Count, ApplyNiceDecimalRounding, 10000m, 0.0000000001m );
                                }
                                else
                                {
                                    ingredientData.QuantityGram = TalmeviaRecipe.NiceDecimalRounding( splitFactor * templateIngredient.QuantityGram, ApplyNiceDecimalRounding, 10000m, 0.0000000001m );
                                }

                                // The OID comes from the sample ingredient, so all split rows of a
                                // product share it.
                                ingredientData.IngredientOid = (Guid)ingredient.IngredientOID;
                                step.Ingredients.Add(ingredientData);
                            }
                        }
                        else
                        { 
                            // Not found in template -> the ingredient has been added in Colibri
                            Log.Info( $"  UpdateTalmeviaRecipeStepFromSample  CASE 1  detail: create ingredient   no template: {ingrProductCode} {ingrAmount}" );
                            // Without a template row there is no unit, batch or TechIdentifier to
                            // copy, so these stay at their defaults and the row holds the whole
                            // sample amount.
                            var ingredientDataSingle = new TalmeviaRecipeIngredient();
                            ingredientDataSingle.IngredientProductCode = ingredient.ProductCode;
                            ingredientDataSingle.IngredientName = ingredient.Name;
                            ingredientDataSingle.QuantityGram = TalmeviaRecipe.NiceDecimalRounding( ingrAmount, ApplyNiceDecimalRounding, 10000m, 0.0000000001m );
                            ingredientDataSingle.IngredientOid = (Guid)ingredient.IngredientOID;
                            step.Ingredients.Add(ingredientDataSingle);
                        }
                }
            }
            else
            {
                /* CASE 2 : scale recipe or/and adjust ChargenSplit needed: Some existing ingredients have been modified !!!
                 */
                Log.Info( "  UpdateTalmeviaRecipeStepFromSample  check all ingredients of the sample.SolidRecipe -> check if the amount fits the TalmeviaRecipeStep -> detect case 0 / 1 / 2" );

                // Total of all rows currently in the step, used to scale the tolerance.
                decimal? totalAmount = step.TotalQuantityGram();
                if ( totalAmount != null )
                {
                    // The threshold applies to the squared gap: a step total of 1000 g gives
                    // 0.00001, so a product counts as changed when its gap exceeds about 0.00316
                    // g.
                    decimal totalSqrDiffSensibility = (decimal)totalAmount * (decimal)0.00000001; // would be computed only once per step...

                    // Rows whose product is no longer in the sample were deleted locally and are removed.
                    int removedRows = step.Ingredients.RemoveAll( si => !ingredients.Any( i => i.ProductCode == si.IngredientProductCode ) );
                    if ( removedRows > 0 )
                    {
                        Log.Info( $"  UpdateTalmeviaRecipeStepFromSample  removed rows no longer in sample: {removedRows}" );
                    }

                    // A product that is in the sample but not in the step gives amountOfStep 0, so
                    // a newly added ingredient triggers case 2 unless its amount is negligible.
                    foreach ( var ingredient in ingredients )
                    {
                        decimal ingrAmount = (decimal)ingredient.Amount;

                        string ingrProductCode = ingredient.ProductCode;
                        // All batch rows of the product are summed, because the sample holds one
                        // amount per product while the step may split it over several rows.
                        var templateStepIngredients = step.Ingredients.FindAll( i => i.IngredientProductCode == ingrProductCode );
                        decimal amountOfStep = decimal.Zero;

                        foreach ( var si in templateStepIngredients )
                        {
                            amountOfStep += si.QuantityGram;
                        }

                        // Holds the plain difference; it is squared in the comparison below.
                        decimal diffSquare = ( amountOfStep - ingrAmount );

                        // CASE 2
                        if ( diffSquare * diffSquare > totalSqrDiffSensibility )
                        {
                            Log.Info( $"CASE 2: recipe is adjusted => case 2 (needs detail adjustement) due to ingredient: {ingrProductCode} {ingrAmount} ? {amountOfStep}" );

                            // The clone keeps the current split ratios as the template; after
                            // Clear the recursive call sees an empty step and, when the sample has
                            // ingredients, takes case 1.
                            var templateStepClone = CloneSingleStep( step );
                            step.Ingredients.Clear();
                            UpdateTalmeviaRecipeStepFromSample(step, sample, templateStepClone, sequenceNr);

                            // One changed product is enough to rebuild the whole step, so the loop
                            // stops here.
                            return;
                        }
                    }

                    // CASE 0 - no changes
                    Log.Info( removedRows > 0
                        ? "  UpdateTalmeviaRecipeStepFromSample  CASE 0: only rows no longer in the sample were removed"
                        : "  UpdateTalmeviaRecipeStepFromSample  CASE 0: recipe unchanged of step -> nothing to adjust" );
                    return; // amounts unchanged; rows no longer in the sample have been removed above
                }

                // case 2 (needs detail adjustement)
                Log.Warn( "recipe TotalQuantityGram null!!!!!!!!!!!!!!!!!! = case 2 (needs detail adjustement) ... !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" );

                // Same rebuild as case 2, used when the step total is missing and amounts cannot
                // be compared.
                var templateStepClone2 = CloneSingleStep( step );
                step.Ingredients.Clear();
                UpdateTalmeviaRecipeStepFromSample(step, sample, templateStepClone2, sequenceNr);
            }
        }

        /// <summary>
        /// Pads the list with empty steps until index is valid and returns the step there; existing
        /// steps are reused and never removed. Example: a list of 1 step and index 3 adds three new
        /// steps. A null list throws.
        /// </summary>
        private static TalmeviaRecipeStep AssureAndGetStepAtIndex(List<TalmeviaRecipeStep> talmeviaSteps, int index)
        {
            if (talmeviaSteps == null)
            {
                Log.Error("AssureStepAtIndex talmeviaSteps==null");
                throw new ArgumentNullException(nameof(talmeviaSteps));
            }

            while (talmeviaSteps.Count <= index)
            {
                Log.Info($"AssureAndGetStepAtIndex create TalmeviaRecipeStep {index}");
                talmeviaSteps.Add(new TalmeviaRecipeStep());
            }

            return talmeviaSteps[index];
        }
        #endregion Update TalmeviaRecipe from RecipeImpl

        #region Update RecipeImpl based on new Talmevia data (Physical / Predicted)
        /// <summary>
        /// Reads the stored external recipe, refreshes it from recipeImpl and writes the result
        /// back to the last sequence's FormulationParametersBO. When no JSON is stored, a new
        /// external recipe is built and FaNumber comes from the recipe ID. recipeImpl is not saved
        /// here. The write throws when the last sequence has no FormulationParameter[0].
        /// </summary>
        public static TalmeviaRecipe UpdateTalmeviaRecipeFromColibriRecipe( RecipeImpl recipeImpl)
        {
            TalmeviaRecipe talmeviaRecipe = ExtractTalmeviaOriginalData( recipeImpl);
            TalmeviaRecipe updatedTalmeviaRecipe = UpdateTalmeviaRecipeFromColibriRecipe( recipeImpl, talmeviaRecipe);
            SetTalmeviaOriginalData( recipeImpl.LastRecipeSequence.FormulationParametersBO, updatedTalmeviaRecipe);

            return updatedTalmeviaRecipe;
        }
        #endregion Update RecipeImpl based on new Talmevia data (Physical / Predicted)

        #region Update RecipeImpl based on Talmevia data (Physical / Predicted)
        /// <summary>
        /// Finds stored external data starting at the last sequence. It throws for a null recipe or
        /// missing last sequence, and returns null when no sequence has formulation parameters or
        /// none hold JSON.
        /// </summary>
        public static TalmeviaRecipe ExtractTalmeviaOriginalData( RecipeImpl recipeImpl)
        {
            if ( recipeImpl == null )
            {
                Log.Error("ExtractTalmeviaOriginalData recipeImpl==null");
                throw new ArgumentNullException(nameof(recipeImpl));
            }

            if ( recipeImpl.LastRecipeSequence == null)
            {
                Log.Error("ExtractTalmeviaOriginalData recipeImpl.LastRecipeSequence==null");
                throw new ArgumentNullException("recipeImpl.LastRecipeSequence");
            }
            
            var formulationParameters = recipeImpl.LastRecipeSequence?.FormulationParametersBO;

            if (formulationParameters == null)
            {
                // iterate from the latest RecipeSequence
                for ( int rsIndex = recipeImpl.RecipeSequences.Count - 1; formulationParameters == null && rsIndex >= 0; rsIndex-- )
                {
                    formulationParameters = recipeImpl.RecipeSequences[rsIndex].FormulationParametersBO;
                }
            }

            return ExtractTalmeviaOriginalData( formulationParameters );
        }

        /// <summary>
        /// Reads ExternalOriginalData from the first formulation parameter row and deserializes it.
        /// A null dataset, a null first row, or empty or whitespace text yields null, each with an
        /// error logged.
        /// </summary>
        public static TalmeviaRecipe ExtractTalmeviaOriginalData( FormulationParametersDS formulationParameters)
        {
            TalmeviaRecipe talmeviaRecipe = null;

            string serializedExternalsData = null;
            
            if (formulationParameters?.FormulationParameter[0] != null )
            {
                serializedExternalsData = formulationParameters.FormulationParameter[0].GetExternalOriginalData();

                Log.DebugFormat( "ExternalOriginalData/SAP Units: serializedExternalsData: {0}", serializedExternalsData );
            }
            else
            {
                Log.Error("FormulationParametersDS/ExternalOriginalData/SAP Units: Missing: ExternalOriginalData in FormulationParameters!!! - Can't fetch Units (g / kg) that arrived from SAP!");
            }

            if (!string.IsNullOrWhiteSpace(serializedExternalsData))
            {
                // The text is taken as a TalmeviaRecipe in the shape that SetTalmeviaOriginalData
                // and SyncRecipeVariants serialize.
                talmeviaRecipe = JsonConvert.DeserializeObject<TalmeviaRecipe>(serializedExternalsData);
                
                Log.Info($"ExternalOriginalData/SAP Units: {talmeviaRecipe}");
            }
            else
            {
                Log.Error("FormulationParametersDS/ExternalOriginalData/SAP Units: Missing: ExternalOriginalData in FormulationParameters!!! - Can't fetch Units (g / kg) that arrived from SAP!");
            }

            // Returns null when no original data is stored. Callers such as
            // UpdateTalmeviaRecipeFromColibriRecipe then start a new Talmevia recipe.
            return talmeviaRecipe;
        }

        /// <summary>
        /// Serializes talmeviaRecipe into ExternalOriginalData of the first formulation parameter
        /// row and returns the JSON. With throwExceptionIfFailed false a missing row is only
        /// logged, and the JSON is still returned though stored nowhere. talmeviaRecipe must not be
        /// null.
        /// </summary>
        public static string SetTalmeviaOriginalData( FormulationParametersDS formulationParameters, TalmeviaRecipe talmeviaRecipe, bool throwExceptionIfFailed = true)
        {
            // Percentages and deltas are derived values; refreshing them first keeps the stored
            // JSON consistent with the quantities.
            talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities(); // Refresh before saving it.

            var serializedExternalsData = JsonConvert.SerializeObject(talmeviaRecipe);

            // The full JSON, which can be long, is written only when debug logging is on, though
            // through Info.
            if ( Log.IsDebugEnabled )
            {            
                Log.Info( "SetTalmeviaOriginalData: FormulationParameter: ExternalOriginalData: '" + serializedExternalsData + "'" );
            }
            else
            {   
                Log.Info( $"SetTalmeviaOriginalData: FormulationParameter: ExternalOriginalData: ... -> data only as debug" );
            }

            if (formulationParameters?.FormulationParameter[0] != null)
            {
                formulationParameters.FormulationParameter[0].ExternalOriginalData = serializedExternalsData;
            }
            else
            {
                Log.Error("ExternalOriginalData: Missing: FormulationParameters!!! - Can't set ExternalOriginalData (units & chargenSplit) that arrived from SAP!");
                Log.Warn( $"ExternalOriginalData: Missing: FormulationParameters: {formulationParameters?.FormulationParameter?.Count}" );

                if (throwExceptionIfFailed)
                {
                    throw new ApplicationException($"SetTalmeviaOriginalData ExternalOriginalData: Missing: FormulationParameter[0]");
                }
            }
            return serializedExternalsData;
        }

        #endregion Update RecipeImpl based on Talmevia data (Physical / Predicted)

        #region ChargenSplitUpdate
        /// <summary>
        /// Applies a batch-split edit to the last step of talmeviaRecipe and persists it. A recipe
        /// with a RecipeOid is loaded, gets the edited JSON and is saved; otherwise a new recipe is
        /// created from the edited data and saved. Returns false only when creation yields null;
        /// exceptions from loading, syncing or saving reach the caller.
        /// </summary>
        public static bool UpdateTalmeviaRecipeAndRecipeImplAfterChargenSplit(TalmeviaRecipe talmeviaRecipe, IList<BatchSplitIngredientData> adjustedSplit, IList<BatchSplitIngredientData> deletedSplits, string folderPath)
        {
            // firstly update the in memory object
            AdjustRecipeAccordingToBatchSplitEdit(adjustedSplit, deletedSplits, talmeviaRecipe);

            // and then the database entry in colibri
            if ( talmeviaRecipe.RecipeOid != null && talmeviaRecipe.RecipeOid.Value != Guid.Empty )
            {
                // If no recipe is loaded for this OID, SyncRecipeVariants throws for the null
                // recipeImpl.
                RecipeImpl recipeImpl = RecipeImpl.Load(talmeviaRecipe.RecipeOid.Value);

                // Only the stored JSON changes on an existing recipe; its formulation rows are not
                // rebuilt from the new split.
                SyncRecipeVariants(recipeImpl, talmeviaRecipe);

                recipeImpl.Save();
            }
            else
            {
                // create initial Recipe and merge talmeviaRecipe information needed after split
                var recipeImpl = CreateInitialRecipeImpl( talmeviaRecipe, folderPath);
                // CreateInitialRecipeImpl can return null, which is reported as a failure.
                if (recipeImpl == null)
                {
                    return false;
                }

                // CreateInitialRecipeImpl has already stored the JSON and set
                // talmeviaRecipe.RecipeOid, so saving makes the link persistent.
                recipeImpl.Save();
            }

            return true;
        }
        #endregion ChargenSplitUpdate

        #region executed in the desired sequence
        /// <summary>
        /// Changes the last step's rows in a fixed order: deletes first, then updates and inserts.
        /// Rows are matched by product code and InitialBatchDesc. Updates replace BatchDesc and
        /// QuantityGram; rows with no match are inserted right after the last row of the same
        /// product, or at the end. Throws when the recipe has no last step or no ingredient list.
        /// </summary>
        private static void AdjustRecipeAccordingToBatchSplitEdit(IList<BatchSplitIngredientData> adjustedSplit, IList<BatchSplitIngredientData> deletedSplits, TalmeviaRecipe talmeviaRecipeToAdjust)
        {
            Log.Info(">AdjustRecipeAccordingToBatchSplitEdit");
            PrintRecipeLastStep(talmeviaRecipeToAdjust);
            IList<TalmeviaRecipeIngredient> ingredients = talmeviaRecipeToAdjust?.GetLastStep()?.Ingredients;
            if ( ingredients == null )
            {
                Log.Error($"AdjustRecipeAccordingToBatchSplitEdit no last step or no ingredients list: {talmeviaRecipeToAdjust?.RecipeName} {talmeviaRecipeToAdjust?.GetLastStep()} {talmeviaRecipeToAdjust?.GetLastStep()?.Ingredients}");
                PrintRecipeLastStep( talmeviaRecipeToAdjust );
                throw new ApplicationException($"AdjustRecipeAccordingToBatchSplitEdit no last step or no ingredients list");
            }
            
            // First: Apply deletes: They cannot influence potential inserts/updates: Updates will never address these deleted rows
            foreach (var deleteBatchSplitRow in deletedSplits)
            {
                // A delete without a match finds null, and removing null from the list removes
                // nothing.
                var orgIngredient = ingredients.FirstOrDefault(i => i.IngredientProductCode == deleteBatchSplitRow.ProductCode && i.BatchDesc == deleteBatchSplitRow.InitialBatchDesc);

                Log.Info($" AdjustRecipeAccordingToBatchSplitEdit Remove(ingredient): {orgIngredient?.IngredientProductCode} {orgIngredient?.BatchDesc}");
                ingredients.Remove(orgIngredient);
            }

            // second update / insert
            foreach (var batchSplitRow in adjustedSplit)
            {
                // Matching uses the batch name from when the split was loaded, so a row renamed in
                // this edit is still found.
                var orgIngredient = ingredients.FirstOrDefault(i => i.IngredientProductCode == batchSplitRow.ProductCode && i.BatchDesc == batchSplitRow.InitialBatchDesc);

                if (orgIngredient != null)
                {
                    Log.Info($" AdjustRecipeAccordingToBatchSplitEdit Update: {orgIngredient.IngredientProductCode} {orgIngredient.BatchDesc} -> {batchSplitRow.BatchDesc} {batchSplitRow.Amount}");
                    // potentially changed
                    orgIngredient.BatchDesc = batchSplitRow.BatchDesc;
                    // The amount is stored as grams; SapUnit is left as it was.
                    orgIngredient.QuantityGram = TalmeviaRecipe.NiceDecimalRounding(batchSplitRow.Amount, ApplyNiceDecimalRounding, 10000m, 0.0000000001m);
                }
                else
                {
                    // new rows

                    var orgIngredientOfSameIngredient = ingredients.LastOrDefault(i => i.IngredientProductCode == batchSplitRow.ProductCode);
                    var sameIngredientRowIndex =  ingredients.IndexOf( orgIngredientOfSameIngredient );
                    int insertIndex = sameIngredientRowIndex + 1;
                    
                    if ( sameIngredientRowIndex == -1)
                    {
                        // none of the same ingredient => append at the end
                        insertIndex = ingredients.Count;
                    }

                    Log.Info($" AdjustRecipeAccordingToBatchSplitEdit insert: {insertIndex} {batchSplitRow.ProductCode} {batchSplitRow.BatchDesc} {batchSplitRow.Amount}");

                    // generate a completely new row
                    var ingredientData = new TalmeviaRecipeIngredient();
                    ingredientData.IngredientProductCode = batchSplitRow.ProductCode;
                    ingredientData.BatchDesc = batchSplitRow.BatchDesc;
                    ingredientData.IngredientName = batchSplitRow.Name;
                    // Unit, OID and color preview are copied from that same-product row; with no
                    // such row they stay null.
                    ingredientData.SapUnit = orgIngredientOfSameIngredient?.SapUnit;
                    ingredientData.QuantityGram = TalmeviaRecipe.NiceDecimalRounding(batchSplitRow.Amount, ApplyNiceDecimalRounding, 10000m, 0.0000000001m);
                    ingredientData.IngredientOid = orgIngredientOfSameIngredient?.IngredientOid;
                    ingredientData.ColorPreview = orgIngredientOfSameIngredient?.ColorPreview;
                            
                    ingredients.Insert(insertIndex, ingredientData);
                }
            }

            // Runs once after all edits so percentages and deltas reflect the final quantities.
            talmeviaRecipeToAdjust.RefreshAllPercentsAndDeltaQuantities();
            PrintRecipeLastStep(talmeviaRecipeToAdjust);
            Log.Info("<AdjustRecipeAccordingToBatchSplitEdit");
        }
        #endregion executed in the desired sequence


        #region SAP External vs Talmevia Top5
        /// <summary>
        /// Builds a new unsaved external recipe: the header of externalRecipe with the last step of
        /// top5Recipe, scaled to the external last step's total. Both recipes must have a last
        /// step. RecipeOid is cleared so the result counts as not yet created, and the only
        /// remaining step gets MatchingSequence 1.
        /// </summary>
        public static TalmeviaRecipe MergeTop5AndSapRecipeIntoNewRecipe(TalmeviaRecipe externalRecipe, TalmeviaRecipe top5Recipe )
        {
            var mergedRecipe = CloneRecipe(externalRecipe);
            
            mergedRecipe.FaNumber = externalRecipe.FaNumber;
            mergedRecipe.BrinozoShopFloorControlNumber = externalRecipe.BrinozoShopFloorControlNumber;
            mergedRecipe.Plant = externalRecipe.Plant;
            mergedRecipe.RecipeOid = null;
            
            // A copy, so scaling does not change top5Recipe.
            var top5RecipeLastStep = CloneSingleStep(top5Recipe.GetLastStep());

            // Scale Top5 Recipe according to Sap
            decimal? totalQuantityGramSap = externalRecipe.GetLastStep().TotalQuantityGram();
            decimal? totalQuantityGramTop5 = top5RecipeLastStep.TotalQuantityGram();
            
            if (totalQuantityGramSap != null && totalQuantityGramTop5 != null)
            {
                // The tolerance grows with the total: 1000 g gives 0.0000001 on the squared gap,
                // so totals differing by more than about 0.000316 g are scaled.
                decimal maximumGramTolerance = ((decimal)totalQuantityGramSap) * 0.0000000001M;   

                // don't scale if there are only negligible differences in total
                decimal delta = ( (decimal) totalQuantityGramSap - (decimal) totalQuantityGramTop5 );
                bool needsToBeScaled = ( delta * delta ) > maximumGramTolerance;
                
                if ( needsToBeScaled && totalQuantityGramTop5 != decimal.Zero )
                {
                    // Example: external 1000 g and Top5 800 g give a factor of 1.25, so a 200 g
                    // row becomes 250 g before rounding.
                    decimal factor = ((decimal)totalQuantityGramSap) / ((decimal)totalQuantityGramTop5);
                    Log.Info($"MergeTop5AndSapRecipeIntoNewRecipe SCALE top5 recipe: factor: {factor}");

                    foreach (var s in top5RecipeLastStep.Ingredients)
                    {
                        s.QuantityGram = TalmeviaRecipe.NiceDecimalRounding( factor * s.QuantityGram, ApplyNiceDecimalRounding, 10000m, 0.0000000001m ); 
                    }
                }
            }
            else
            {
                Log.Warn( $"MergeTop5AndSapRecipeIntoNewRecipe total amounts missing: totalQuantityGramSap: {totalQuantityGramSap}; totalQuantityGramTop5: {totalQuantityGramTop5}" );
            }
            
            // replace all Steps with just the top5Recipe
            mergedRecipe.RecipeSteps.Clear();
            top5RecipeLastStep.MatchingSequence = 1;
            mergedRecipe.RecipeSteps.Add(top5RecipeLastStep);
            mergedRecipe.RefreshAllPercentsAndDeltaQuantities();
            return mergedRecipe;
        }
        #endregion SAP External vs Talmevia Top5

        #region SapVsColibri

        /// <summary>
        /// Loads the local recipe by the stored RecipeOid when it is set and not empty, then
        /// compares. Without a usable OID the overload runs with a null recipe.
        /// </summary>
        public static Tuple<bool, decimal, string> CompareTalmeviaRecipeWithRecipeImpl(TalmeviaRecipe talmeviaRecipe)
        {
            RecipeImpl recipeImpl = null;
            
            if ( talmeviaRecipe != null && talmeviaRecipe.RecipeOid != null && Guid.Empty != talmeviaRecipe.RecipeOid )
            {
                recipeImpl = RecipeImpl.Load((Guid)talmeviaRecipe.RecipeOid);
            }

            return CompareTalmeviaRecipeWithRecipeImpl( talmeviaRecipe , recipeImpl );
        }
        
        /// <summary>
        /// Compares the external last step with the predicted sample of the local last sequence. It
        /// returns a match flag, the gram gap of the first differing product (zero otherwise) and a
        /// message, null when all match. Checks run in order: empty cases, missing local recipe,
        /// row count, then each product's amount.
        /// </summary>
        public static Tuple<bool, decimal, string> CompareTalmeviaRecipeWithRecipeImpl(TalmeviaRecipe talmeviaRecipe, RecipeImpl recipeImpl)
        {
            Log.Info(">CompareTalmeviaRecipeWithRecipeImpl start");

            if (talmeviaRecipe?.GetLastStep() == null)
            {
                Log.Info("CompareTalmeviaRecipeWithRecipeImpl: talmeviaRecipe==null");
                // Both sides empty counts as a match; an empty external step against an existing
                // local sequence does not.
                if (recipeImpl?.LastRecipeSequence == null) // Fine both have no steps... = OK
                {
                    Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: Also NULL! recipeImpl==null => Fine both have no steps... = OK: {CustomerLiteralsResx.ComparisonBothPartsEmptyOk}" );
                    return new Tuple<bool, decimal, string>( true, decimal.Zero, CustomerLiteralsResx.ComparisonBothPartsEmptyOk );
                }
                else
                {
                    Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: {CustomerLiteralsResx.NoRecipeForComparison}" );
                    return new Tuple<bool, decimal, string>( false, decimal.Zero, CustomerLiteralsResx.NoRecipeForComparison );
                }
            }

            // An unsaved Talmevia recipe counts as matching, so the result is true with an
            // informational text.
            if ( recipeImpl == null && (talmeviaRecipe.RecipeOid == null) )
            {
                Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: recipeImpl==null && no RecipeOid -> {CustomerLiteralsResx.NoRecipeForComparison}" );
                return new Tuple<bool, decimal, string>( true, decimal.Zero, CustomerLiteralsResx.NoRecipeForComparison );
            }
            
            // Here the external recipe has a RecipeOid but no local recipe or sequence was found,
            // which counts as a mismatch.
            if (recipeImpl?.LastRecipeSequence == null)
            {
                Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: recipeImpl==null: {CustomerLiteralsResx.TalmeviaNoColibriRecipeForComparison}");
                return new Tuple<bool, decimal, string>( false, decimal.Zero, CustomerLiteralsResx.TalmeviaNoColibriRecipeForComparison );
            }

            // The Talmevia rows are merged by product before comparing, because the local recipe
            // holds one row per product.
            var talmeviaRecipeStep = CloneAndMergeRowsOfSingleStep(talmeviaRecipe.GetLastStep());
            // The last sequence's predicted sample is the reference, without pseudo ingredients,
            // matching how the steps are built.
            var colibriIngredients = recipeImpl.LastRecipeSequence.PredictedSample?.SolidRecipe?.GetIngredients(withPseudos: false);

            // Counts are compared after merging, so external A/b1 30 g plus A/b2 10 g counts as
            // one row; both counts null also pass here.
            if (talmeviaRecipeStep.Ingredients?.Count != colibriIngredients?.Count)
            {
                Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: Not same number of ingredients! TalmeviaRecipeStep: {talmeviaRecipeStep.Ingredients?.Count};  SolidRecipe?.Ingredients: {colibriIngredients?.Count}: {CustomerLiteralsResx.TalmeviaNoColibriRecipeForComparison}");
                return new Tuple<bool, decimal, string>( false, decimal.Zero, $"{CustomerLiteralsResx.TalmeviaNoColibriRecipeForComparison}{talmeviaRecipeStep.Ingredients?.Count};  Colibri DB: {colibriIngredients?.Count}" );
            }

            // Equal counts of zero, or a null list, count as a match.
            if (talmeviaRecipeStep.Ingredients == null || talmeviaRecipeStep.Ingredients?.Count == 0)
            {
                // Fine both have no steps... = OK
                Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: Both recipes have no ingredients! TalmeviaRecipeStep: {talmeviaRecipeStep.Ingredients?.Count};  SolidRecipe?.Ingredients: {colibriIngredients?.Count} -> OK: {CustomerLiteralsResx.ComparisonRecipesBothNoneIngredients}" );
                return new Tuple<bool, decimal, string>( true, decimal.Zero, CustomerLiteralsResx.ComparisonRecipesBothNoneIngredients );
            }

            foreach (var talmeviaIngr in talmeviaRecipeStep.Ingredients)
            {
                // Each external product must be found in the local recipe; together with the equal
                // counts this pairs the two row sets.
                var colibriIngredient = colibriIngredients?.FirstOrDefault(i => i.ProductCode == talmeviaIngr.IngredientProductCode);

                if (colibriIngredient == null)
                {
                    Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: Ingredient missing in Colibri DB recipe! External: {talmeviaIngr.IngredientProductCode} not found in Colibri DB recipe! :{CustomerLiteralsResx.ComparisonRecipesIngredientMissing}");
                    return new Tuple<bool, decimal, string>(false, decimal.Zero, $"{CustomerLiteralsResx.ComparisonRecipesIngredientMissing}{talmeviaIngr.IngredientProductCode}");
                }

                // The merged external amount is compared with the local amount: 30 g + 10 g
                // against 40 g gives 0.
                var deltaAmount = talmeviaIngr.QuantityGram - (decimal)colibriIngredient.Amount;

                // The squared gap must not exceed 0.00001, so amounts may differ by up to about
                // 0.00316 g.
                if ((deltaAmount * deltaAmount) > 0.00001M )
                {
                    Log.Info($"CompareTalmeviaRecipeWithRecipeImpl: Ingredients not same amount! {talmeviaIngr.IngredientProductCode}: External: {talmeviaIngr.QuantityGram} != Colibri: {(decimal)colibriIngredient.Amount}: {CustomerLiteralsResx.ComparisonRecipesIngredientNotSameAmount}");
                    return new Tuple<bool, decimal, string>(false, deltaAmount, $"{CustomerLiteralsResx.ComparisonRecipesIngredientNotSameAmount}{talmeviaIngr.IngredientProductCode}: External: {talmeviaIngr.QuantityGram} != Colibri: {(decimal)colibriIngredient.Amount}");
                }
            }

            Log.Info("<CompareTalmeviaRecipeWithRecipeImpl done: All OK");
            return new Tuple<bool, decimal, string>(true, decimal.Zero, null);
        }

        #endregion SapVsColibri

        #region GUI Formatting / Computing functions Sum, Adjust, Balance...

        /// <summary>
        /// Plain sum of Amount; an empty list gives 0 and a null list throws.
        /// </summary>
        public static decimal GetSumOfAmounts(IList<BatchSplitIngredientData> batchSplitData)
        {
            decimal sumAmount = decimal.Zero;

            foreach( var batchSplitRow in batchSplitData)
            {
                sumAmount = sumAmount + batchSplitRow.Amount;
            }

            return sumAmount;
        }

        /// <summary>
        /// Plain sum of AmountPercent; with rows from AdjustPercentages it is about 100.
        /// </summary>
        public static decimal GetSumOfPercentages(IList<BatchSplitIngredientData> batchSplitData)
        {
            decimal sumPercent = decimal.Zero;

            foreach (var batchSplitRow in batchSplitData)
            {
                sumPercent = sumPercent + batchSplitRow.AmountPercent;
            }

            return sumPercent;
        }

        /// <summary>
        /// Sets each row's percentage to its share of totalSumAmount and returns the sum of the new
        /// percentages. Example: amounts 30 and 10 with total 40 give 75 and 25, returning 100.
        /// With a zero total no row changes and 0 is returned.
        /// </summary>
        public static decimal AdjustPercentages( IList<BatchSplitIngredientData> batchSplitData, decimal totalSumAmount)
        {
            decimal sumPercent = decimal.Zero;

            if ( totalSumAmount != decimal.Zero)
            { 
                foreach (var batchSplitRow in batchSplitData)
                {
                    batchSplitRow.AmountPercent = ( 100 * batchSplitRow.Amount / totalSumAmount );

                    sumPercent = sumPercent + batchSplitRow.AmountPercent;
                }
            }
            return sumPercent;
        }


        // Amount
        public static decimal BalanceAmounts(IList<BatchSplitIngredientData> batchSplitData, BatchSplitIngredientData rowToFixAmount, decimal desiredSum)
        {
            Log.Info(">BalanceAmounts start");

            if (rowToFixAmount == null)
            {
                throw new ApplicationException("BalanceAmounts rowToFixAmount null!");
            }

            if ((desiredSum < rowToFixAmount.Amount) || (batchSplitData.Count == 1))
            {
                // in this case don't balance - accept the desiredSum...
                foreach (var batchSplitRow in batchSplitData)
                {
                    batchSplitRow.Amount = decimal.Zero;
                }
                rowToFixAmount.Amount = desiredSum;
            }

            int rowIndex = batchSplitData.IndexOf(rowToFixAmount);
            if (rowIndex < 0)
            {
                throw new ApplicationException("BalanceAmounts row not found!");
            }

            // Summing the others and then subtracting the row equals desiredSum minus the current
            // total; a negative value means amount must be taken away.
            decimal balanceAmount = desiredSum - GetSumOfAmounts(batchSplitData.Where(i => i != rowToFixAmount).ToList() ) - rowToFixAmount.Amount;

            // Target of the wrap-around once the walk passes index 0.
            int prevIndex = batchSplitData.Count - 1; // consider the negative value for the balance amount...
            int nextIndex = rowIndex - 1;
            // Count - 1 steps walk backwards from the row before the chosen one, wrap to the end
            // and stop just after it, so each other row is seen once and the chosen row never.
            for (int doMax = 0; doMax < batchSplitData.Count - 1; doMax++) // never iterate over the pair row we just wanted to keep... (otherwise back and forth...)
            {
                if (nextIndex < 0)
                {
                    // next neighbouring rows are the last ones (since it rolls over / cycles)
                    nextIndex = prevIndex;
                }

                var rowToBeFixed = batchSplitData[nextIndex];

                // A row that can absorb the whole gap takes it; once the gap is 0 later rows get +
                // 0 and stay as they were.
                if ((balanceAmount >= decimal.Zero) || (rowToBeFixed.Amount > -balanceAmount))
                {
                    // in most cases: Sets amount in direction of satisfy the balance...
                    rowToBeFixed.Amount = rowToBeFixed.Amount + balanceAmount;
                    balanceAmount = decimal.Zero;
                }
                else
                {
                    // subtract / remove complete if negative target amount has been met (in this change transferred to the other not changed neighbours)
                    balanceAmount = balanceAmount + (decimal)rowToBeFixed.Amount;
                    rowToBeFixed.Amount = decimal.Zero;
                }

                nextIndex--;
            }

            Log.Info("<BalanceAmounts done");

            return rowToFixAmount.Amount;
        }


        // Percentages

        public static decimal AdjustAmounts(IList<BatchSplitIngredientData> batchSplitData, decimal totalSumAmount)
        {
            decimal sumAmount = decimal.Zero;

            foreach (var batchSplitRow in batchSplitData)
            {
                batchSplitRow.Amount = (totalSumAmount * batchSplitRow.AmountPercent / 100);
                sumAmount = sumAmount + batchSplitRow.Amount;
            }

            return sumAmount;
        }


        /// <summary>
        /// Same walk as BalanceAmounts on AmountPercent. Example: percentages 50, 30, 20 with the
        /// last row set to 40 and desiredSum 100 give a gap of -20; row 1 drops to 10, leaving 50,
        /// 10, 40.
        /// </summary>
        public static decimal BalancePercents(IList<BatchSplitIngredientData> batchSplitData, BatchSplitIngredientData rowToFixPercent, decimal desiredSum)
        {
            Log.Info(">BalancePercents start");

            if (rowToFixPercent == null)
            {
                throw new ApplicationException("BalancePercents rowToFixAmount null!");
            }

            if ((desiredSum < rowToFixPercent.AmountPercent) || (batchSplitData.Count == 1))
            {
                // in this case don't balance - accept the desiredSum...
                foreach (var batchSplitRow in batchSplitData)
                {
                    batchSplitRow.AmountPercent = decimal.Zero;
                }

                rowToFixPercent.AmountPercent = desiredSum;
            }

            int rowIndex = batchSplitData.IndexOf(rowToFixPercent);
            if (rowIndex < 0)
            {
                throw new ApplicationException("BalanceAmounts row not found!");
            }

            // Equals desiredSum minus the current percentage total.
            decimal balanceAmount = desiredSum - GetSumOfPercentages(batchSplitData.Where(i => i != rowToFixPercent).ToList()) - rowToFixPercent.AmountPercent;

            int prevIndex = batchSplitData.Count - 1; // consider the negative value for the balance amount...
            int nextIndex = rowIndex - 1;
            for (int doMax = 0; doMax < batchSplitData.Count - 1; doMax++) // never iterate over the pair row we just wanted to keep... (otherwise back and forth...)
            {
                if (nextIndex < 0)
                {
                    // next neighbouring rows are the last ones (since it rolls over / cycles)
                    nextIndex = prevIndex;
                }

                var rowToBeFixed = batchSplitData[nextIndex];

                if ((balanceAmount >= decimal.Zero) || (rowToBeFixed.AmountPercent > -balanceAmount))
                {
                    // in most cases: Sets amount in direction of satisfy the balance...
                    rowToBeFixed.AmountPercent = rowToBeFixed.AmountPercent + balanceAmount;
                    balanceAmount = decimal.Zero;
                }
                else
                {
                    // subtract / remove complete if negative target amount has been met (in this change transferred to the other not changed neighbours)
                    balanceAmount = balanceAmount + (decimal)rowToBeFixed.AmountPercent;
                    rowToBeFixed.AmountPercent = decimal.Zero;
                }

                nextIndex--;
            }

            Log.Info("<BalancePercents done");

            return rowToFixPercent.AmountPercent;
        }
        #endregion GUI Formatting / Computing functions Sum, Adjust, Balance...

        #region Print It - Debug It 
        /// <summary>
        /// Logs the header and every step with its rows; a null recipe logs nothing, but
        /// RecipeSteps must not be null.
        /// </summary>
        public static void PrintRecipe(TalmeviaRecipe recipe)
        {
            if (recipe != null)
            {
                Log.Info($"recipe: {recipe.RecipeName}; {recipe.RecipeOid}; Std: {recipe.StandardProductCode}: {recipe.StandardName}: {recipe.StandardOid}");
                foreach (var step in recipe.RecipeSteps)
                {
                    Log.Info($" step: {step?.MatchingSequence}: predicted: {step?.IsPredicted}: {step?.TotalQuantityGram()}");
                    PrintRecipeStep(step);
                }

                Log.Info("end recipe^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
            }
        }

        /// <summary>
        /// Logs the header and only the last step, used before and after a batch-split edit.
        /// </summary>
        public static void PrintRecipeLastStep(TalmeviaRecipe recipe)
        {
            if (recipe != null)
            {
                Log.Info($"recipe: {recipe.RecipeName}; {recipe.RecipeOid}; Std: {recipe.StandardProductCode}: {recipe.StandardName}: {recipe.StandardOid}");
                var step = recipe.GetLastStep();
                Log.Info($" last step: {step?.MatchingSequence}: predicted: {step?.IsPredicted}: {step?.TotalQuantityGram()}");
                PrintRecipeStep(step);
                Log.Info("end recipe^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
            }
        }

        /// <summary>
        /// Logs one line per row; a null step logs nothing, but Ingredients must not be null.
        /// </summary>
        public static void PrintRecipeStep(TalmeviaRecipeStep recipeStep)
        {
            if (recipeStep != null)
            {
                foreach (var ingredient in recipeStep.Ingredients)
                {
                    Log.Info($"   ingredient: {ingredient?.IngredientProductCode}: {ingredient?.IngredientName}: {ingredient?.IngredientOid}: {ingredient?.QuantityGram}: {ingredient?.Quantity}: {ingredient?.SapUnit}");
                }
            }
        }
        #endregion
        
        #region Error handling - utility
        /// <summary>
        /// Maps an error text to a localized message by the first code it contains. The longer
        /// codes are checked before "-1", because "-1" also occurs inside "-100" to "-110"; a text
        /// with "-105" therefore gets the 105 message. Any other text containing "-1", such as
        /// "-12", gets the last message. errorMsg must not be null. Unknown texts give null, or
        /// "unknown! " plus the text when nullIfUnknown is false.
        /// </summary>
        public static string DecodeBrinozoErrorMsg(string errorMsg, bool nullIfUnknown = true  )
        {
            if (errorMsg.Contains("-110")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_SFCNUMBER_NOT_CORRESPONDING_BATCH_110;
            if (errorMsg.Contains("-109")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_ROUTING_WRONG_PRIO_STATUS_109;
            if (errorMsg.Contains("-108")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_SFCNUMBER_NOT_FOUND_108;
            if (errorMsg.Contains("-107")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_NO_CORRECTION_ALREADY_EXIST_107;
            if (errorMsg.Contains("-106")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_NO_CORRECTION_ALLOWED_106;
            if (errorMsg.Contains("-105")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_NO_ACTIVE_ACCOUNTING_EXTENSION_105;
            if (errorMsg.Contains("-103")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_ERR_NO_SHOPFLOORCONTROL_103;
            if (errorMsg.Contains("-102")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_NO_INGREDIENT_102;
            if (errorMsg.Contains("-101")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_NO_BATCH_FOUND_101;
            if (errorMsg.Contains("-100")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_NO_RECIPE_TAG_100;
            if (errorMsg.Contains("-2")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_AUTHENTICATION_2;
            if (errorMsg.Contains("-1")) return CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERR_NOT_SPEZIFIED_1;

            if ( nullIfUnknown )
            {
                return null; // don't possibly lead to the bug - that an exception is thrown, because an exception occured while composing an already existing exception...
            }

            return "unknown! " + errorMsg;
        }
        #endregion
    }
}

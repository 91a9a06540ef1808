/*
 * Reads and writes solid recipes on the brinoZo SOAP service for the Talmevia plug-in and turns
 * them into Colibri physical samples. GetPhysicalSample checks that the last measured sequence of
 * a result is locked. It then uses FetchBrinozoRecipe to ask brinoZo for that sequence's actual
 * values, and CreateTalmeviaRecipeStepFromBrinozoResponse turns the reply into a recipe step. The
 * step is appended to the Talmevia recipe stored in the formulation parameters, and
 * GetCreatePhysicalSampleFromTalmeviaRecipe builds and recalculates the sample from it.
 * GetRecipeFromWebservice18 builds a whole TalmeviaRecipe from a production order, and
 * SendRecipe18 sends the last step back either as full quantities or as delta corrections. Every
 * call goes through the one client created in the constructor and sends the user name and password
 * that the constructor stored on that client.
 */
#nullable enable

using System;
using System.ServiceModel;
using System.Linq;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Description;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.ExternalRecipe.Talmevia.Adapter;
using Selratia.ExternalRecipe.Talmevia.Adapter.BrinozoClient;
using ExternalRecipe.Talmevia.Biz;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Localization.Abstractions;
using Selratia.Services.Enumerations;
using Selratia.Ui.Message.Windows;
using Newtonsoft.Json;

namespace ExternalRecipe.Talmevia.Adapter.NewSimplified
{
    /// <summary>
    /// Talmevia: Adapter for Brinozo Webservice
    /// </summary>
    public class TalmeviaBrinozoAdapter : ITalmeviaPhysicalSolidRcpAdapter, IPhysicalSampleEditorSolidRecipeAdapter
    {
        /// <summary>
        /// A single static logger serves every instance of the adapter.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory.CreateLogger(typeof(TalmeviaBrinozoAdapter));

        /// <summary>
        /// just to not really send to WS in unit tests
        /// </summary>
        public static bool SilentModeForUnitTest = false;

        /// <summary>
        /// The one SOAP client for this adapter. Its ClientCredentials are read again for each
        /// request to fill the Connection block, so the values set in the constructor are the ones
        /// that reach the server.
        /// </summary>
        private readonly ColibriWServiceClient brinozoClient;

        /// <summary>
        /// Creates the client from the configuration before any request can be sent. The user name
        /// and the decrypted password are applied only when the client exposes ClientCredentials.
        /// Otherwise later requests send null User and Password.
        /// </summary>
        public TalmeviaBrinozoAdapter(ExternalRecipeTalmeviaConfiguration configuration)
        {
            Log.Debug("TalmeviaBrinozoAdapter c'tor");
            var c = configuration;

            // The factory decides the endpoint and binding. This class only adds the credentials.
            this.brinozoClient = TalmeviaFactory.CreateBrinozoWebserviceClient(c);
            // Without this check a client with no credential object would throw a
            // NullReferenceException here.
            if (this.brinozoClient.ClientCredentials != null)
            {
                this.brinozoClient.ClientCredentials.UserName.UserName = c.BrinozoUsername;
                this.brinozoClient.ClientCredentials.UserName.Password = c.BrinozoPasswordDecrypted;
            }

            Log.Info($"TalmeviaBrinozoAdapter c'tor done: {this.brinozoClient?.Endpoint?.Address?.Uri}");
        }

        /// <summary>
        /// fetch the actual recipe of the last (locked) sequence from brinoZo and create the physical sample from it
        /// </summary>
        /// <param name="workingPhysicalSample"></param>
        /// <param name="result"></param>
        /// <param name="formulationParameters"></param>
        /// <param name="colorantSet"></param>
        /// <returns>null if we didn't find the right recipe / did'nt even want </returns>
        /// <exception cref="ApplicationException"></exception>
        public SampleDS GetPhysicalSample(
            SampleDS workingPhysicalSample,
            ResultDS result,
            FormulationParametersDS formulationParameters,
            ColorantSetDS colorantSet)
        {
            Log.DebugFormat("TalmeviaBrinozoAdapter GetPhysicalSample: Results: {0}", result?.Result?.Count);

            // The value is kept outside the try block. It starts at 0 and is set to 1 once the
            // result has rows.
            var sequence = 0;
            try
            {
                // A missing result or result table cannot name a sequence. The
                // ApplicationException passes through the first catch below unchanged.
                if (result?.Result == null)
                {
                    Log.Warn("GetPhysicalSample -> no valid result / recipe to fetch the data");
                    throw new ApplicationException("GetPhysicalSample -> no valid result / recipe to fetch the data from brinoZo!");
                }

                // The sequence found here is also used by
                // GetCreatePhysicalSampleFromTalmeviaRecipe to pick the calculation parameters.
                int resultCount = result.Result.Count;
                sequence = 1;
                // The loop keeps the Sequence of the last row that is not deleted. For example,
                // rows with Sequence 1, 2, 3 where the third is deleted give sequence 2. The lock
                // check that follows reads Result[sequence - 1], so it expects row i to hold
                // Sequence i + 1. If that last sequence is not locked, the working sample goes
                // back unchanged and brinoZo is not contacted.
                for (int i = 0; i < resultCount; i++)
                {
                    if (result.Result[i].RowState != DataRowState.Deleted)
                    {
                        sequence = result.Result[i].Sequence;
                    }

                    Log.DebugFormat("TalmeviaBrinozoAdapter GetPhysicalSample: {0} -> sequence: {1}", i, sequence);
                }

                //just return SAP default recipe if not locked
                if (result.Result[sequence - 1].IsLocked == false)
                {
                    Log.DebugFormat("TalmeviaBrinozoAdapter GetPhysicalSample: last sequence: {0} NOT LOCKED -> return workingPhysicalSample", sequence);
                    return workingPhysicalSample;
                }

                // The service reports failure through ErrorValue rather than by throwing, so the
                // caller checks the reply itself.
                RecipeResponse brinozoResponse = this.FetchBrinozoRecipe(result, sequence);

                // Any non-zero ErrorValue stops the flow. The numeric code is passed to
                // DecodeBrinozoErrorMsg. A non-null translation is put in front of the server
                // text, and otherwise the raw "Server Error" text is used.
                if (brinozoResponse.ErrorValue != 0)
                {
                    Log.Warn($"GetPhysicalSample (after FetchBrinozoRecipe) -> error from SOAP/brinoZo: {brinozoResponse.ErrorValue}: {brinozoResponse.ErrorMessage} for {brinozoResponse} {result.Result?[sequence - 1].Result_OID}");
                    var txtmessage = $"Server Error: {brinozoResponse.ErrorValue}: {brinozoResponse.ErrorMessage}";

                    // Error Exception werfen
                    var decodedTranslatedException = TalmeviaChargenSplitHelper2.DecodeBrinozoErrorMsg(brinozoResponse.ErrorValue.ToString() ?? "", true);
                    // A null from the decoder means no translated text exists, and the raw server
                    // message is kept.
                    if (decodedTranslatedException != null)
                    {
                        txtmessage = decodedTranslatedException + Environment.NewLine + "Technical details from brinoZo server: " + brinozoResponse.ErrorMessage;
                        Log.Info("decodedTranslatedException: " + decodedTranslatedException);
                    }
                    Log.Error("Exception in GetPhysicalSample throw: " + txtmessage);
                    throw new ApplicationException(txtmessage);
                }
                else
                {
                    // check if TalmeviaIggs mapping incomplete! (see 1535, CHANGES.md)
                    // if any missing/not found -> show msg -> and refuse to send!
                    var notFoundIngredientString = "";
                    // Every brinoZo ingredient must match exactly one colorant-set ingredient by
                    // ProductCode. SingleOrDefault throws if two rows share a code, and that
                    // exception reaches the generic catch below.
                    foreach (var eppIngredient in brinozoResponse.Recipe.RecipeIngredient)
                    {
                        var sampleIngredient = colorantSet.Ingredient.SingleOrDefault(i =>
                                                   !i.IsProductCodeNull() && i.ProductCode.Trim() == eppIngredient.MaterialNumber);
                        if (sampleIngredient == null)
                        {
                            notFoundIngredientString += $"-   MatNr: {eppIngredient.MaterialNumber}" + Environment.NewLine;
                        }
                    }

                    // Missing ingredients are collected first and reported in one message box, so
                    // the user sees every unknown material number at once. Nothing is stored and
                    // null is returned, so the caller gets no sample.
                    if (!string.IsNullOrEmpty(notFoundIngredientString))
                    {
                        Log.Info($"TalmeviaBrinozoAdapter GetPhysicalSample: INGREDIENT_NOT_FOUND_EXCEPTION -> {notFoundIngredientString}");
                        MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("INGREDIENT_NOT_FOUND_EXCEPTION") + Environment.NewLine + notFoundIngredientString);
                        return null;
                    }

                    // Reads the Talmevia recipe held in the formulation parameters. It may be null
                    // for results that never had Talmevia data, which is handled further down.
                    var talmeviaRecipe = TalmeviaChargenSplitHelper2.ExtractTalmeviaOriginalData(formulationParameters);

                    // just refreshing things from DB, if they got adapted in the colibri UI
                    talmeviaRecipe = TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeFromColibriRecipe(result.Result[0].Result_OID, talmeviaRecipe);

                    Log.Info("GetPhysicalSample existing from talmeviaRecipe:");
                    TalmeviaChargenSplitHelper2.PrintRecipe(talmeviaRecipe);

                    // The last stored step is passed in only so that ingredient names edited in
                    // Colibri can be carried into the new step.
                    var newStep = this.CreateTalmeviaRecipeStepFromBrinozoResponse(brinozoResponse, talmeviaRecipe?.GetLastStep());
                    Log.Info($"TalmeviaRecipeStep From BrinozoResponse: {newStep?.MatchingSequence}");
                    TalmeviaChargenSplitHelper2.PrintRecipeStep(newStep);
                    // Fallback for results that have no stored Talmevia data. The header is filled
                    // from the brinoZo response instead.
                    if (talmeviaRecipe == null)
                    {
                        Log.Warn($"GetPhysicalSample no talmeviaRecipe found in recipe! {result.Result[0].Name} {result.Result[0].Result_OID} -> creating one!");

                        // The header is built from the brinoZo reply, with IsBrinozoRecipe set.
                        // RecipeName finally takes the first result row's Name.
                        talmeviaRecipe = new TalmeviaRecipe();
                        talmeviaRecipe.IsBrinozoRecipe = true;
                        talmeviaRecipe.FaNumber = brinozoResponse.Recipe?.ProdOrderNumber;
                        talmeviaRecipe.RecipeBatch = brinozoResponse.Recipe?.BatchNumber;
                        talmeviaRecipe.BrinozoShopFloorControlNumber = brinozoResponse.Recipe?.ShopFloorControlNumber;
                        talmeviaRecipe.StandardProductCode = brinozoResponse.Recipe?.MaterialNumber;
                        talmeviaRecipe.StandardName = brinozoResponse.Recipe?.MaterialDescription;
                        talmeviaRecipe.RecipeName = TalmeviaRecipe.TalmeviaRecipeNameBrinozo(talmeviaRecipe.FaNumber, brinozoResponse.Recipe?.ShopFloorControlNumber, talmeviaRecipe.Plant, brinozoResponse.Recipe?.MaterialDescription, brinozoResponse.Recipe?.MaterialNumber);
                        talmeviaRecipe.RecipeName = result.Result[0].Name;
                    }

                    // just add the new step
                    talmeviaRecipe.RecipeSteps.Add(newStep);

                    // Percentages and deltas are recomputed across all steps now that the new step
                    // is in place, because deltas depend on the step before.
                    talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities();
                    Log.Info("GetPhysicalSample enhanced talmeviaRecipe:");
                    TalmeviaChargenSplitHelper2.PrintRecipe(talmeviaRecipe);
                    // The enhanced recipe is written back into formulationParameters before the
                    // sample is built. The appended step therefore stays in the parameters even if
                    // the sample build later returns null.
                    TalmeviaChargenSplitHelper2.SetTalmeviaOriginalData(formulationParameters, talmeviaRecipe, true);

                    // transform in normal structure
                    var mergedNewStep = TalmeviaChargenSplitHelper2.CloneAndMergeRowsOfSingleStep(newStep);

                    // The merged step and the same sequence go on to build and recalculate the
                    // sample.
                    return this.GetCreatePhysicalSampleFromTalmeviaRecipe(mergedNewStep, sequence, workingPhysicalSample, result, formulationParameters, colorantSet);
                }
            }
            catch (ApplicationException ae)
            {
                // ApplicationExceptions, both those thrown above and those from the helpers, are
                // logged at info level and rethrown with their original stack trace.
                Log.Info("ApplicationException in GetPhysicalSample", ae);
                throw; //keep full trace
            }
            catch (Exception ee)
            {
                Log.Error("Exception in GetPhysicalSample", ee);

                // Any other exception is treated as a service failure when its stack trace names
                // the SOAP client class. Its message is decoded and wrapped in an
                // ApplicationException that keeps the original as InnerException.
                if (ee.StackTrace.Contains(typeof(ColibriWServiceClient).Name))
                {
                    Log.Error("Exception in GetPhysicalSample from ColibriWServiceClient/TalmeviaBrinozo-SOAP-API", ee);
                    var txtmessage2 = ee.Message;

                    // Error Exception werfen
                    var decodedTranslatedException = TalmeviaChargenSplitHelper2.DecodeBrinozoErrorMsg(ee.Message, true);
                    if (decodedTranslatedException != null)
                    {
                        txtmessage2 = decodedTranslatedException + Environment.NewLine + ee.Message;
                        Log.Info("decodedTranslatedException: " + decodedTranslatedException);
                    }
                    Log.Error("Exception in GetPhysicalSample throw: " + txtmessage2);
                    throw new ApplicationException(txtmessage2, ee);
                }

                // Exceptions that do not come from the client are rethrown untouched.
                throw;
            }
        }

        /// <summary>
        /// fetch (partial)recipe for sequence from brinoZo Webservice and hand it back
        /// </summary>
        /// <param name="result"></param>
        /// <param name="sequence"></param>
        /// <returns>RecipeResponse or null</returns>
        private RecipeResponse FetchBrinozoRecipe(ResultDS result, int sequence)
        {
            // Asks brinoZo for the actual values of one partial batch, given by sequence. The
            // reply is returned even when ErrorValue is non-zero, and GetPhysicalSample checks the
            // error itself.
            Log.Info($"FetchBrinozoRecipe: Fetching: SequenceNr: {sequence}");
            // Returns null when the result has no rows, because no recipe OID can be found to
            // identify the order.
            if (result == null || !result.Result.Any())
            {
                Log.Warn("FetchBrinozoRecipe result null!");
                return null;
            }

            // The first result row identifies the whole recipe, whichever sequence is being
            // requested.
            var oid = result.Result[0].Result_OID;
            // Loads the Colibri recipe and reads its Talmevia data to get the production order
            // number, the shop floor control number and the plant, which identify the batch on the
            // server.
            var talmeviaRecipe = TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeFromColibriRecipe(RecipeImpl.Load(oid));

            // The request names the batch by production order, shop floor control number and
            // sequence. The plant goes in as UserConfigurationName.
            var request = new Request();
            request.Recipe = new Recipe
            {
                ProdOrderNumber = talmeviaRecipe?.FaNumber, ShopFloorControlNumber = talmeviaRecipe?.BrinozoShopFloorControlNumber, SequenceNr = sequence
            };
            request.Connection = new Connection
            {
                Password = this.brinozoClient.ClientCredentials?.UserName.Password,
                User = this.brinozoClient.ClientCredentials?.UserName.UserName,
                UserConfigurationName = talmeviaRecipe?.Plant
            };
            Log.Info($"FetchBrinozoRecipe: GetActualValueRecipeOfPartialBatch: {talmeviaRecipe?.Plant} {request.Recipe.ProdOrderNumber} {request.Recipe.ShopFloorControlNumber} {sequence}");
            // This is the partial-batch call, the same one GetRecipeFromWebservice18 uses when a
            // batch id is given.
            var brinozoResponse = this.brinozoClient.GetActualValueRecipeOfPartialBatch(request);
            if (brinozoResponse.ErrorValue != 0)
            {
                Log.Warn($"FetchBrinozoRecipe (from GetPhysicalSample) -> error from SOAP/brinoZo: {brinozoResponse.ErrorValue}: {brinozoResponse.ErrorMessage} for {oid} {request.Recipe.ShopFloorControlNumber}");
            }
            else
            {
                Log.DebugFormat("FetchBrinozoRecipe: SequenceNr: {0}", brinozoResponse.Recipe?.SequenceNr);
                Log.DebugFormat("FetchBrinozoRecipe: GetActualValueRecipeOfPartialBatch brinozoResponse: {0} {1} Mat:{2} ProdOrderNumber:{3} SFCNr: {4} #ingredients: {5}",
                    brinozoResponse.ErrorValue, brinozoResponse.ErrorMessage, brinozoResponse.Recipe?.MaterialNumber, brinozoResponse.Recipe?.ProdOrderNumber, brinozoResponse.Recipe?.ShopFloorControlNumber, brinozoResponse.Recipe?.RecipeIngredient?.Length);
            }
            // Error replies are returned as well as good ones. Only the logging differs between
            // the two branches.
            return brinozoResponse;
        }

        /// <summary>
        /// transform brinoZo recipe response to Colibri internal recipe step
        /// </summary>
        /// <param name="brinozoResponse"></param>
        /// <param name="previousTalmeviaRecipeStep"></param>
        /// <returns>talmeviaRecipeStep</returns>
        [SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
        private TalmeviaRecipeStep CreateTalmeviaRecipeStepFromBrinozoResponse(RecipeResponse brinozoResponse, TalmeviaRecipeStep previousTalmeviaRecipeStep)
        {
            // A missing reply or recipe gives null instead of a step. The warning logs whatever
            // error value is there.
            if (brinozoResponse?.Recipe == null)
            {
                Log.Warn($"CreateTalmeviaRecipeStepFromBrinozoResponse brinozoResponse:{brinozoResponse?.ErrorValue}; no brinozoResponse {brinozoResponse} or no recipe  {brinozoResponse?.Recipe?.ProdOrderNumber} {brinozoResponse?.Recipe?.BatchNumber}");
                return null;
            }

            var recipe = brinozoResponse.Recipe;

            // Steps built from brinoZo are measured values, so IsPredicted is false.
            var talmeviaRecipeStep = new TalmeviaRecipeStep();
            talmeviaRecipeStep.IsPredicted = false;

            Log.DebugFormat("CreateTalmeviaRecipeStepFromBrinozoResponse recipeStep: SequenceNr: {0}", recipe.SequenceNr);
            var sequenceOfRecipe = recipe.SequenceNr;
            // MatchingSequence comes from the reply rather than from the requested sequence. It
            // ties the step to the result row it was measured for.
            talmeviaRecipeStep.MatchingSequence = sequenceOfRecipe;

            // One TalmeviaRecipeIngredient is created per brinoZo ingredient, in the order of the
            // reply, holding its material number, batch, SAP unit and quantity.
            foreach (var resultRecipeIngredient in recipe.RecipeIngredient)
            {
                var unit = resultRecipeIngredient.Unit;
                var ingredient = new TalmeviaRecipeIngredient();
                ingredient.IngredientProductCode = resultRecipeIngredient.MaterialNumber;
                ingredient.IngredientName = resultRecipeIngredient.MaterialDescription;

                // The brinoZo description is used only when the previous step has no name for the
                // same product code, so names edited in Colibri are kept.
                var ingInRecipe = previousTalmeviaRecipeStep
                    ?.Ingredients?.FirstOrDefault(i => i.IngredientProductCode == ingredient.IngredientProductCode);
                if (ingInRecipe != null && ingInRecipe.IngredientName != null)
                {
                    ingredient.IngredientName = ingInRecipe.IngredientName;
                }
                else
                {
                    Log.Warn($"CreateTalmeviaRecipeStepFromBrinozoResponse can't set IngredientName of ingredient: {ingredient.IngredientProductCode}");
                }

                ingredient.BatchDesc = resultRecipeIngredient.BatchNumber;
                ingredient.SapUnit = unit;
                // The explicit double-to-decimal cast throws OverflowException for NaN, infinity
                // or values outside the decimal range.
                ingredient.Quantity = (decimal)resultRecipeIngredient.Quantity;

                talmeviaRecipeStep.Ingredients.Add(ingredient);
            }

            Log.Debug("CreateTalmeviaRecipeStepFromBrinozoResponse recipeStep:");
            TalmeviaChargenSplitHelper2.PrintRecipeStep(talmeviaRecipeStep);

            return talmeviaRecipeStep;
        }

        /// <summary>
        /// transform the Create&amp;Load: fetch brinoZo recipe and use it to create a sampleBO
        /// this is our old way: TalmeviaAdapter#GetCreatePhysicalSampleFromRecipe 
        /// </summary>
        /// <param name="mergedNewStep"></param>
        /// <param name="sequence"></param>
        /// <param name="workingPhysicalSample"></param>
        /// <param name="result"></param>
        /// <param name="formulationParameters"></param>
        /// <param name="colorantSet"></param>
        /// <returns>sampleBO</returns>
        /// <exception cref="ApplicationException"></exception>
        public SampleBO GetCreatePhysicalSampleFromTalmeviaRecipe(
            TalmeviaRecipeStep mergedNewStep,
            int sequence,
            SampleDS workingPhysicalSample,
            ResultDS result,
            FormulationParametersDS formulationParameters,
            ColorantSetDS colorantSet)
        {
            // Copies the working sample into a SampleBO and marks its first sample row as a real,
            // measured sample, as opposed to a predicted one.
            var sampleBO = new SampleBO(workingPhysicalSample)
                {
                    Sample =
                    {
                        [0] =
                        {
                          SampleType = (int)SAMPLE_TYPE.Real
                        }
                    }
                };

            // Each merged ingredient either updates the solid-recipe row with the same product
            // code or is added as a new row from the colorant set.
            foreach (var resIngredient in mergedNewStep.Ingredients)
            {
                // QuantityGram is written both as FormulationConcentration and as
                // FormulationConcentration_1, so the new amounts come from the gram values.
                var quantityGram = (double)resIngredient.QuantityGram;
                var found = false;
                foreach (var rowSolidRecipe in sampleBO.SolidRecipe)
                {
                    // This comparison is exact and does not trim. The colorant-set lookup below
                    // does trim.
                    if (rowSolidRecipe.ProductCode == resIngredient.IngredientProductCode)
                    {
                        rowSolidRecipe.FormulationConcentration = quantityGram;
                        rowSolidRecipe.FormulationConcentration_1 = quantityGram;
                        rowSolidRecipe.Comment = resIngredient.BatchDesc;
                        found = true;
                        break;
                    }
                }

                // An ingredient that is not yet in the working sample must exist in the colorant
                // set. Otherwise the user is told and null is returned.
                if (!found)
                {
                    Log.Info($"we got an additional ingredient from SAP/brinoZo to add to the recipe! {resIngredient.IngredientProductCode}; {resIngredient.BatchDesc}: {resIngredient.Quantity}  {resIngredient.SapUnit}");

                    // The first trimmed product-code match wins. The check in GetPhysicalSample
                    // uses SingleOrDefault instead.
                    ColorantSetDS.IngredientRow? foundIngredientInColorantSet = null;
                    foreach (var ingredientCs in colorantSet.Ingredient)
                    {
                        // Matching here trims the colorant-set code, as the check in GetPhysicalSample
                        // does.
                        if (ingredientCs.IsProductCodeNull() == false &&
                            ingredientCs.ProductCode.Trim() == resIngredient.IngredientProductCode)
                        {
                            foundIngredientInColorantSet = ingredientCs;
                            break;
                        }
                    }

                    if (foundIngredientInColorantSet == null)
                    {
                        MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("INGREDIENT_NOT_FOUND_EXCEPTION")
                                                        + Environment.NewLine + "MatNr:"
                                                        + resIngredient.IngredientProductCode + Environment.NewLine
                                                        + "BatchDesc: " + resIngredient.BatchDesc);
                        return null;
                    }

                    // The new row gets position Count + 1, the ingredient's OID, type and
                    // densities, its Name or the product code when Name is null, the gram quantity
                    // in both concentration fields, and the brinoZo batch as the last argument.
                    sampleBO.SolidRecipe.AddSolidRecipeRow(sampleBO.Sample[0],
                        sampleBO
                            .SolidRecipe
                            .Count
                        + 1,
                        foundIngredientInColorantSet.Ingredient_OID,
                        foundIngredientInColorantSet.IngredientType,
                        foundIngredientInColorantSet.IsNameNull()
                            ? foundIngredientInColorantSet.ProductCode
                            : foundIngredientInColorantSet.Name,
                        0,
                        quantityGram,
                        quantityGram,
                        "", -1, foundIngredientInColorantSet.BindConc,
                        foundIngredientInColorantSet.Conc,
                        foundIngredientInColorantSet.Density, "", 0, 0, 0, 0, 0, 0, 0, 0, false, 0, "",
                        foundIngredientInColorantSet.DisplayColorOverWhiteBlack, 0, 1, foundIngredientInColorantSet.ProductCode, 0, 100,
                        0, foundIngredientInColorantSet.GetLotNo(), resIngredient.BatchDesc);
                }
            }

            // The formulation is built on the same colorant set, so solids and the batch are
            // recalculated against the ingredients that were just matched.
            var formulation = new Formulation(colorantSet);

            // CaluationParametersBlob is lazy/outplace loaded: in normal camt/sample flow it is done on-demand when RecipeBO is created,
            // Load it here, for Talmevia - Plugin (external library) because RecipeBO is not used...
            var resultRow = result.Result[sequence - 1];
            InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
            // Only the Volumetric flag of the first calculation-parameter row is used, in both
            // calculations below.
            var cp = new CalculationParametersBO(resultRow.CalculationParameters);

            // recalculate recipe...
            formulation.CalculateSolids(sampleBO, new FormulationParametersBO(formulationParameters),
                cp.CalculationParameters[0].Volumetric);
            // CalculateSolids runs first so that SumOfFormulationConcentration is current. The
            // formulation weight is set to that sum before CalculateBatch, which then works on the
            // measured total.
            formulationParameters.FormulationParameter[0].Weight =
                sampleBO.SumOfFormulationConcentration;
            // The sample is returned unsaved. Saving and sending are left to the caller.
            formulation.CalculateBatch(sampleBO, formulationParameters,
                cp.CalculationParameters[0].Volumetric);

            // normal Cam things should come afterwards (save, sent to server, ....)
            return sampleBO;
        }

        /// <summary>
        /// Returns the working formulation parameters unchanged. This adapter does not alter them
        /// for a result row.
        /// </summary>
        public FormulationParametersDS GetFormulationParameters(
            FormulationParametersDS workingFormulationParameters,
            ResultDS.ResultRow resultRow)
        {
            return workingFormulationParameters;
        }

        /// <summary>
        /// create a recipe from retrieved XML string
        /// </summary>
        /// <param name="key">brinoZo Server Input field like ProdOrderNumber, BatchNumber or ShopFloorControlNumber</param>
        /// <param name="prodBatchId"></param>
        /// <param name="userConfigurationName">Plant</param>
        public TalmeviaRecipe GetRecipeFromWebservice18(
            string key,
            string prodBatchId = null,
            string userConfigurationName = null)
        {
            // Builds a fresh TalmeviaRecipe with one step from a brinoZo production order. It
            // returns null after showing a message when the material or template cannot be
            // resolved, unless silent mode is on.
            Log.DebugFormat("GetRecipeFromWebservice18 key:'{0}'; prodBatchId:'{1}'; userConfigurationName:'{2}'", key, prodBatchId, userConfigurationName);

            var request = new Request();
            // SequenceNr is always 1 in this request. The reply's own SequenceNr is used for the
            // step later.
            request.Recipe = new Recipe { ProdOrderNumber = key, ShopFloorControlNumber = prodBatchId, SequenceNr = 1 };

            request.Connection = new Connection
            {
                Password = this.brinozoClient.ClientCredentials?.UserName.Password,
                User = this.brinozoClient.ClientCredentials?.UserName.UserName,
                UserConfigurationName = userConfigurationName
            };

            RecipeResponse brinozoResponse;
            // A blank prodBatchId asks for the production batch recipe. Any other value asks for
            // the actual values of that partial batch.
            if (string.IsNullOrWhiteSpace(prodBatchId))
            {
                Log.Info($"GetRecipeFromWebservice18: key:'{key}'; prodBatchId:'{prodBatchId}'; userConfigurationName:'{userConfigurationName}'  -> GetProductionBatchRecipe");
                brinozoResponse = this.brinozoClient.GetProductionBatchRecipe(request);
            }
            else
            {
                Log.Info($"GetRecipeFromWebservice18: key:'{key}'; prodBatchId:'{prodBatchId}'; userConfigurationName:'{userConfigurationName}'  -> GetActualValueRecipeOfPartialBatch");
                brinozoResponse = this.brinozoClient.GetActualValueRecipeOfPartialBatch(request);
            }
            Log.Info($"GetRecipeFromWebservice brinozoResponse: {brinozoResponse?.ErrorValue} {brinozoResponse?.ErrorMessage} Mat:{brinozoResponse?.Recipe?.MaterialNumber} ProdOrderNumber:{brinozoResponse?.Recipe?.ProdOrderNumber} SFCNr: {brinozoResponse?.Recipe?.ShopFloorControlNumber} #ingredients: {brinozoResponse?.Recipe?.RecipeIngredient?.Length}");

            // A null reply and a non-zero ErrorValue both become an ApplicationException. The
            // server message comes first, then the call name, the key and the error value.
            if (brinozoResponse == null || brinozoResponse.ErrorValue != 0)
            {
                Log.Warn($"Error Message from brinozoClient.GetProductionBatchRecipe/GetActualValueRecipeOfPartialBatch({request.Recipe.ProdOrderNumber}) {key} -> {brinozoResponse?.ErrorValue}  {brinozoResponse?.ErrorMessage}");
                throw new ApplicationException(
                    $"{brinozoResponse?.ErrorMessage}!{Environment.NewLine}brinozoClient.GetProductionBatchRecipe/GetActualValueRecipeOfPartialBatch({key}) -> {brinozoResponse?.ErrorValue}  {brinozoResponse?.ErrorMessage}");
            }

            Log.DebugFormat("FetchBrinozoRecipe: SequenceNr: {0}", brinozoResponse.Recipe?.SequenceNr);

            // The header comes from the reply, except the plant, which is the
            // userConfigurationName argument.
            var talmeviaRecipe = new TalmeviaRecipe();
            talmeviaRecipe.IsBrinozoRecipe = true;
            talmeviaRecipe.Plant = userConfigurationName;
            talmeviaRecipe.FaNumber = brinozoResponse.Recipe?.ProdOrderNumber;
            talmeviaRecipe.RecipeBatch = brinozoResponse.Recipe?.BatchNumber;
            talmeviaRecipe.BrinozoShopFloorControlNumber = brinozoResponse.Recipe?.ShopFloorControlNumber;
            talmeviaRecipe.StandardProductCode = brinozoResponse.Recipe?.MaterialNumber;
            talmeviaRecipe.StandardName = brinozoResponse.Recipe?.MaterialDescription;
            // The generated name combines order number, shop floor control number, plant, material
            // description and material number.
            talmeviaRecipe.RecipeName = TalmeviaRecipe.TalmeviaRecipeNameBrinozo(talmeviaRecipe.FaNumber, brinozoResponse.Recipe?.ShopFloorControlNumber, userConfigurationName, brinozoResponse.Recipe?.MaterialDescription,
                brinozoResponse.Recipe?.MaterialNumber);
            talmeviaRecipe.StandardProductCode = brinozoResponse.Recipe?.MaterialNumber;
            // The material number of the reply is looked up as a Colibri standard. When found, its
            // OID and name are used.
            var standard = SampleImpl.GetStandardById(talmeviaRecipe.StandardProductCode);
            if (standard != null)
            {
                talmeviaRecipe.StandardOid = standard.OID;
                // When the names match case-insensitively and ignoring whitespace, the Colibri
                // name is used. Otherwise the brinoZo description is appended in quotes so the user
                // can see the mismatch.
                if (standard.Name.ToUpperInvariant().Trim().Equals(brinozoResponse.Recipe?.MaterialDescription?.ToUpperInvariant().Trim()))
                {
                    talmeviaRecipe.StandardName = standard.Name;
                }
                else
                {
                    talmeviaRecipe.StandardName = standard.Name + " '" + brinozoResponse.Recipe?.MaterialDescription + "'";
                }
            }
            else
            {
                Log.Warn($"GetRecipeFromWebservice18 talmeviaRecipe.StandardProductCode/MaterialNumber {brinozoResponse.Recipe?.MaterialNumber} not found in Colibri DB (for {talmeviaRecipe.FaNumber})" );
                if (!SilentModeForUnitTest)
                {
                    MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("NO_MATERIAL_FOUND") +
                                                    "\nID: " + brinozoResponse.Recipe?.MaterialNumber);
                    return null;
                }
            }

            // The standard's StandardCMTemplateID custom property is tried as the template code.
            // It is null when the standard or the property is missing.
            var templateId = standard?.GetCustomProperty("StandardCMTemplateID")?.TypedValue?.ToString();
            Log.Debug("GetRecipeFromWebservice18 standard.templateId:" + templateId);

            // When the code does not match exactly one result, the default colour-match template
            // is used instead. In silent mode this lookup is skipped and the property value is
            // kept.
            if (!SilentModeForUnitTest && Results.GetResultsByResultCode(templateId).Result.Count != 1)
            {
                var result = Results.GetResult(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);
                if (result.Result.Count != 1)
                {
                    Log.Warn($"GetRecipeFromWebservice18 NO_DEFAULT_TEMPLATE_FOUND {DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID}; standard.templateId:{templateId}");

                    if (!SilentModeForUnitTest)
                    {
                        MessageBoxHelper.Instance.Error("NO_DEFAULT_TEMPLATE_FOUND");
                        return null;
                    }
                }

                // Reads Result[0] of the default template. This line is also reached in silent
                // mode when no single default template exists.
                templateId = result.Result[0].ResultCode;
            }

            Log.Debug("GetRecipeFromWebservice18 templateId: " + templateId);

            // The step is added only when the reply has a recipe. It gets MatchingSequence 1,
            // which the reply's SequenceNr then replaces.
            var talmeviaRecipeStep = new TalmeviaRecipeStep();
            if (brinozoResponse.Recipe != null)
            {
                talmeviaRecipe.RecipeSteps.Add(talmeviaRecipeStep);
                talmeviaRecipeStep.IsPredicted = false;
                talmeviaRecipeStep.MatchingSequence = 1;
                if (brinozoResponse.Recipe != null)
                {
                    talmeviaRecipeStep.MatchingSequence = brinozoResponse.Recipe.SequenceNr;
                }

                if (brinozoResponse.Recipe?.RecipeIngredient != null)
                {
                    foreach (var resultRecipeIngredient in brinozoResponse.Recipe.RecipeIngredient)
                    {
                        Log.InfoNullable(() =>
                            $"GetRecipeFromWebservice brinozoResponse: RecipeIngredient: \t{resultRecipeIngredient.MaterialNumber}\t{resultRecipeIngredient.MaterialDescription}\t{resultRecipeIngredient.Quantity}");
                        var ingredient = new TalmeviaRecipeIngredient();
                        ingredient.IngredientProductCode = resultRecipeIngredient.MaterialNumber;
                        // The brinoZo description is used here as it comes. Unlike
                        // CreateTalmeviaRecipeStepFromBrinozoResponse, there is no earlier step to
                        // take Colibri names from.
                        ingredient.IngredientName = resultRecipeIngredient.MaterialDescription;
                        ingredient.BatchDesc = resultRecipeIngredient.BatchNumber;
                        ingredient.SapUnit = resultRecipeIngredient.Unit;
                        ingredient.Quantity = (decimal)resultRecipeIngredient.Quantity;

                        talmeviaRecipeStep.Ingredients.Add(ingredient);
                    }
                }

                // Computes percentages and deltas for the single new step before the recipe is
                // returned.
                talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities();
            }
            else
            {
                Log.Warn($"GetRecipeFromWebservice brinozoResponse: {brinozoResponse.ErrorValue} {brinozoResponse.ErrorMessage} {brinozoResponse.Recipe?.ProdOrderNumber}");
                return null;
            }
            Log.Info($"GetRecipeFromWebservice brinozoResponse: {brinozoResponse.ErrorValue} {brinozoResponse.ErrorMessage} {brinozoResponse.Recipe?.MaterialNumber} {brinozoResponse.Recipe?.RecipeIngredient}");

            return talmeviaRecipe;
        }

        /// <summary>
        /// use brinozoClient to send data/colibri-results to server
        /// </summary>
        /// <param name="talmeviaRecipe">the recipe from colibri basically</param>
        /// <param name="showUi">show ok message box, or stay silent</param>
        /// <returns>false if key is wrong</returns>
        public bool SendRecipe18(TalmeviaRecipe talmeviaRecipe, bool showUi = true)
        {
            Log.DebugFormat("SendRecipe18 {0}", talmeviaRecipe?.FaNumber);

            // The last step is what gets sent, so a null recipe or a recipe without steps shows
            // NO_RECIPE_FOR_WEBSERVICE and returns false before any request is built.
            if (talmeviaRecipe?.GetLastStep() == null)
            {
                Log.Error($"SendRecipe18 talmeviaRecipe not OK: {talmeviaRecipe} {talmeviaRecipe?.GetLastStep()}");
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("NO_RECIPE_FOR_WEBSERVICE"));
                return false;
            }

            // Deltas are refreshed first, because delta mode below reads DeltaQuantityGram from
            // the last step.
            talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities();
            var ingredients = talmeviaRecipe.GetLastStep().Ingredients;
            // The last step's MatchingSequence goes to the server as SequenceNr.
            var sequenceOfLastStep = talmeviaRecipe.GetLastStep().MatchingSequence;

            var request = new Request();

            request.Recipe = new Recipe
            {
                ProdOrderNumber = talmeviaRecipe.FaNumber,
                BatchNumber = talmeviaRecipe.RecipeBatch,
                ShopFloorControlNumber = talmeviaRecipe.BrinozoShopFloorControlNumber,
                MaterialNumber = talmeviaRecipe.StandardProductCode,
                MaterialDescription = talmeviaRecipe.StandardName,
                // sequenceOfLastStep is very important for delta correction to work on server!!
                SequenceNr = sequenceOfLastStep
            };

            request.Connection = new Connection
            {
                Password = this.brinozoClient.ClientCredentials?.UserName.Password,
                User = this.brinozoClient.ClientCredentials?.UserName.UserName,
                UserConfigurationName = talmeviaRecipe.Plant,
            };

            // A non-blank shop floor control number selects correction mode. It sends deltas
            // through PutColibriCorrectionRecipe instead of full quantities through
            // PutColibriRecipe.
            var deltaCorrectionMode = !string.IsNullOrWhiteSpace(talmeviaRecipe.BrinozoShopFloorControlNumber);
            if (deltaCorrectionMode)
            {
                Log.Info($"deltaCorrectionMode sequenceOfLastStep: {sequenceOfLastStep} talmeviaRecipe.RecipeSteps: {talmeviaRecipe.RecipeSteps.Count}");
            }

            // calc the length by hand...
            var ingr = new RecipeIngredient[ingredients.Count];
            // Each slot of the array is filled in the loop below, one RecipeIngredient per
            // ingredient of the last step.
            request.Recipe.RecipeIngredient = ingr;

            for (var i = 0; i < ingredients.Count; i++)
            {
                var ri = new RecipeIngredient();
                var ingredient = ingredients[i];
                ri.MaterialNumber = ingredient.IngredientProductCode;
                ri.MaterialDescription = ingredient.IngredientName;
                if (deltaCorrectionMode)
                {
                    // In correction mode an ingredient without a delta is sent as 0 and a warning
                    // is logged.
                    ri.Quantity = (double)(ingredient.DeltaQuantityGram.HasValue
                        ? ingredient.DeltaQuantityGram.Value
                        : 0);
                    if (ingredient.DeltaQuantityGram.HasValue == false)
                    {
                        Log.Warn($"deltaCorrectionMode but no delta value! {ingredient.IngredientProductCode} {ingredient.IngredientName} QuantityGram: {ingredient.QuantityGram} delta: {ingredient.DeltaQuantityGram}");
                    }
                }
                else
                {
                    ri.Quantity = (double)ingredient.QuantityGram;
                }

                var sapUnit = ingredient.SapUnit;
                // A unit of "kg" in any casing makes the gram amount go out in kilograms, with the
                // original unit string kept. For example, 1500 g with unit "KG" is sent as 1.5
                // "KG". Every other unit, including null, is sent in grams with unit "G".
                if (sapUnit?.ToLowerInvariant() == "kg")
                {
                    Log.Info("transform to kilogramm: " + sapUnit);
                    ri.Quantity = (double)MeasurementUnit.Convert((decimal)ri.Quantity, MeasurementUnit.G, MeasurementUnit.KG);
                    Log.Info($"transform to kilogramm: {ri.Quantity} {sapUnit}");
                    ri.Unit = sapUnit;
                }
                else
                {
                    ri.Unit = "G";
                }
                // The batch text from Colibri goes back as the brinoZo batch number.
                ri.BatchNumber = ingredient.BatchDesc;
                ingr[i] = ri;
            }

            RecipeResponse brinozoResponse;

            try
            {
                Log.Info($"SendRecipe18 -> {this.brinozoClient?.Endpoint?.Address?.Uri}");

                // the password must not end up in the log
                var password = request.Connection.Password;
                // The password is cleared only while the request is serialised to JSON and XML for
                // the debug log.
                request.Connection.Password = null;
                string json;
                string result;
                try
                {
                    json = JsonConvert.SerializeObject(request);
                    Log.Debug(json);
                    Log.Debug("as XML:");
                    var serializer = new System.Xml.Serialization.XmlSerializer(request.GetType());

                    using (var sw = new System.IO.StringWriter())
                    {
                        serializer.Serialize(sw, request);
                        result = sw.ToString();
                    }
                }
                finally
                {
                    // Restored in finally, so the request sent below still carries the password
                    // even if serialisation throws.
                    request.Connection.Password = password;
                }

                Log.Debug(result);

                // A missing client is reported as an uninitialised adapter instead of failing
                // inside the call.
                if (this.brinozoClient == null)
                {
                    Log.Error("SendRecipe18 brinozoClient is NULL!");
                    MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + Literals.Instance.GetLiteral("BRINOZO_ADAPTER_NOT_INITIALIZED"));
                    return false;;
                }

                // The choice between correction and full recipe matches the one used for the
                // quantities above.
                if (deltaCorrectionMode)
                {
                    Log.Info($"brinozoClient.PutColibriCorrectionRecipe: {request.Recipe?.ProdOrderNumber} {request.Recipe?.BatchNumber} {request.Recipe?.ShopFloorControlNumber}");
                    brinozoResponse = this.brinozoClient.PutColibriCorrectionRecipe(request);
                }
                else
                {
                    Log.Info($"brinozoClient.PutColibriRecipe: {request.Recipe?.ProdOrderNumber} {request.Recipe?.BatchNumber} {request.Recipe?.ShopFloorControlNumber}");
                    brinozoResponse = this.brinozoClient.PutColibriRecipe(request);
                }
                Log.Debug("ProduceRecipe client response received:");
                Log.Debug(JsonConvert.SerializeObject(brinozoResponse));
            }
            catch (EndpointNotFoundException e)
            {
                // EndpointNotFoundException derives from CommunicationException, so this handler
                // must come before the more general one. An unreachable endpoint gets its own
                // message.
                Log.Error(e.Message);
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("WEBSERVICE_UNREACHABLE"));
                return false;
            }
            catch (CommunicationException e)
            {
                // Any other WCF communication failure is shown to the user as an authentication
                // failure with a wrong user name or password.
                Log.Error(e.Message);
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("WEBSERVICE_AUTHENTICATION_FAILED") + "." + Environment.NewLine + Literals.Instance.GetLiteral("WRONG_USERNAME_OR_PASSWORD") + ".");
                return false;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + e.Message);
                return false;
            }

            // A reply that arrives but has a non-zero ErrorValue is also a failure. The server
            // message is shown whatever showUi says.
            if (brinozoResponse.ErrorValue != 0)
            {
                Log.Error($"brinozoResponse.ErrorValue: {brinozoResponse.ErrorValue} {brinozoResponse.ErrorMessage}");
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + brinozoResponse.ErrorMessage);
                return false;
            }

            // showUi controls only the success message. Errors are always shown.
            if (showUi)
            {
                MessageBoxHelper.Instance.Information(Literals.Instance.GetLiteral("SEND_RECIPE_TO_BRINOZO_SUCCESSFUL"));
            }

            // True means the server accepted the request with ErrorValue 0.
            return true;
        }
    }
}

/*
 * Connects a production-order web service with the local sample, result and formulation datasets.
 * GetRecipeFromWebservice18 loads an order and turns it into a TalmeviaRecipe with one predicted
 * step. SendRecipe18 posts the quantities of that recipe's last step back to the service.
 * GetPhysicalSample fetches the measured quantities for the latest locked result sequence and
 * appends them as a new step to the recipe stored in the formulation parameters. It then passes a
 * merged copy of that step to GetCreatePhysicalSampleFromTalmeviaRecipe, which rebuilds the
 * physical sample. The three service calls share the configuration, the client, GetBinding and the
 * log data from CreateAndFillLogData, and the exceptions they catch are shown in a message box and
 * turned into a null or false result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;

using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Temporary;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Tuples;
using Selratia.ExternalRecipe.Talmevia.Adapter;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Enumerations;
using Selratia.Ui.Message.Windows;
using ExternalRecipe.Talmevia.Biz;

using Factory = Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace ExternalRecipe.Talmevia.Adapter.NewSimplified
{
    /// <summary>
    /// Adapter behind two interfaces; its only state is the readonly configuration, client and
    /// logger set in the constructor, so one instance can serve repeated calls.
    /// </summary>
    public class TalmeviaSchaanRcpAdapter : ITalmeviaPhysicalSolidRcpAdapter, IPhysicalSampleEditorSolidRecipeAdapter
    {
        private const string _HTTPS_LOWERCASE = "https";
        /// <summary>
        /// Static and shared by every instance; it only supplies the VERSION field written by
        /// CreateAndFillLogData.
        /// </summary>
        private static readonly Selratia.Domain.Interfaces.Services.IVersionHelper _versionHelper = Factory.ObjectFactory.Create<Selratia.Domain.Interfaces.Services.IVersionHelper>();

        /// <summary>
        /// Supplies the three endpoint URLs and the credential flag that GetBinding checks.
        /// </summary>
        private readonly ExternalRecipeTalmeviaConfiguration configuration;
        private readonly IColibriLogger log;
        /// <summary>
        /// Performs the GetOrder, GetQuantity and ProduceRecipe calls, each with a binding and
        /// endpoint built per call.
        /// </summary>
        private readonly IWebserviceClient client;

        public TalmeviaSchaanRcpAdapter(ExternalRecipeTalmeviaConfiguration configuration)
        {
            this.configuration = configuration;
            // The client is built from the same configuration object that every request later
            // passes to it again.
            this.client = TalmeviaFactory.CreateWebserviceClient(configuration);
            this.log = Factory.ObjectFactory.CreateLogger(typeof(TalmeviaSchaanRcpAdapter));
            log.Info("TalmeviaSchaanRcpAdapter c'tor");
        }

        /// <summary>
        /// Converts a GetQuantity response into an actual step (IsPredicted false). The response
        /// rows give product codes, batches, units and quantities, while names are copied from the
        /// ingredient with the same product code in the previous step. When there is no previous
        /// step or no match, the name stays unset and only a warning is logged.
        /// </summary>
        private TalmeviaRecipeStep CreateTalmeviaRecipeStepFromSapResponse(Y_PP_CL_GET_SEQUENCE_QTYResponse sapResponse, TalmeviaRecipeStep previousTalmeviaRecipeStep)
        {
            var talmeviaRecipeStep = new TalmeviaRecipeStep();
            talmeviaRecipeStep.IsPredicted = false;
            
            int sequence;
            // If E_SEQUENCE_NR is not an integer, MatchingSequence keeps whatever default
            // TalmeviaRecipeStep gives it.
            if(int.TryParse(sapResponse.E_SEQUENCE_NR, out sequence))
            {
                talmeviaRecipeStep.MatchingSequence = sequence;
            }

            foreach (YPP_CL_GSQ_BOM_W_BATCH sapIngredient in sapResponse.T_BOM_W_BATCH)
            {
                var talmeviaRecipeIngredient = new TalmeviaRecipeIngredient();
                talmeviaRecipeIngredient.IngredientProductCode = sapIngredient.MATERIAL_NR;

                // The null-conditional chain makes a missing previous step or ingredient list
                // behave like "no match"; if several previous ingredients share the code, the
                // first one supplies the name.
                var recipeIngredient = previousTalmeviaRecipeStep?.Ingredients?.FirstOrDefault(i => i.IngredientProductCode == talmeviaRecipeIngredient.IngredientProductCode);
                if (recipeIngredient != null && recipeIngredient.IngredientName != null)
                {
                    talmeviaRecipeIngredient.IngredientName = recipeIngredient.IngredientName;
                }
                else
                {
                    log.Warn($"CreateTalmeviaRecipeStepFromSapResponse can't set IngredientName of ingredient: {talmeviaRecipeIngredient.IngredientProductCode}");
                }

                talmeviaRecipeIngredient.BatchDesc = sapIngredient.BATCH_DESC;
                talmeviaRecipeIngredient.SapUnit = sapIngredient.UNIT;
                talmeviaRecipeIngredient.Quantity = sapIngredient.QUANTITY;
                // Ingredients is used without a null check, so a new TalmeviaRecipeStep must
                // already provide the collection.
                talmeviaRecipeStep.Ingredients.Add(talmeviaRecipeIngredient);
            }

            log.Info("CreateTalmeviaRecipeStepFromSapResponse recipeStep:");
            TalmeviaChargenSplitHelper2.PrintRecipeStep(talmeviaRecipeStep);

            return talmeviaRecipeStep;
        }

        /// <summary>
        /// Requests the measured quantities of one sequence of the production order, whose number
        /// is the ResultCode of the first result row. Returns null when there is no usable first
        /// row, when the call throws, or when the service reports an error, and shows a message box
        /// for the last two cases.
        /// </summary>
        private Y_PP_CL_GET_SEQUENCE_QTYResponse FetchSapRecipeForPhysical(ResultDS result, int sequence)
        {
            log.Info($"FetchSapRecipeForPhysical: Fetching: SequenceNr: {sequence}");

            var request = new Y_PP_CL_GET_SEQUENCE_QTYRequest();
            // Guards the read of ResultCode below, because reading fields of a deleted DataRow
            // throws; no request is sent in this case.
            if (result.Result.Count == 0 || result.Result[0].RowState == DataRowState.Deleted)
            {
                return null;
            }

            request.I_PROD_ORDER_NR = result.Result[0].ResultCode;
            // Every language other than German is sent as "E".
            request.I_LANGUAGE = UserSettings.Instance.GetColibriLanguage() == ColibriLanguage.German ? "D" : "E";
            request.I_SEQUENCE_NR = sequence.ToString();

            // The log data is built with the GetOrder proxy type and copied field by field into
            // the GetQuantity proxy type of the same name, because the two generated types are
            // distinct.
            var logData = CreateAndFillLogData();
            request.I_LOG_DATA = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity.YPP_CL_LOG_DATA()
            {
                LOG_DATE = logData.LOG_DATE,
                LOG_TIME = logData.LOG_TIME,
                USERNAME = logData.USERNAME,
                VERSION = logData.VERSION,
                WORKSTATION = logData.WORKSTATION,
            };

            // GetBinding chooses the security mode from the credential flag and the URL scheme;
            // the endpoint uses the same URL.
            var httpsBinding = GetBinding("TalmeviaSapWebServiceFAIstMengenSoap", configuration.RecipeWebServiceUrlIstMengen);
            var endpointAddress = new EndpointAddress(configuration.RecipeWebServiceUrlIstMengen);

            Y_PP_CL_GET_SEQUENCE_QTYResponse responseQuantity;
            try
            {
                log.Info("call GetQuantity ->" + endpointAddress.Uri?.ToString());
                // Request and response are written to the log as JSON so every exchange with the
                // service can be traced.
                String requestAsJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                log.Info(requestAsJsonString);

                responseQuantity = client.GetQuantity(httpsBinding, endpointAddress, configuration, request);

                log.Info("response from SAP/brinoZo");
                string responseAsJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(responseQuantity);
                log.Info(responseAsJsonString);
            }
            catch (EndpointNotFoundException webEx)
            {
                log.Error(webEx.Message);
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("WEBSERVICE_UNREACHABLE"));
                return null;
            }
            catch (Exception exc)
            {
                log.Error(exc.Message);
                MessageBoxHelper.Instance.Error(Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + exc.Message);
                return null;
            }

            // A MESSAGE_TYPE above zero is the service reporting an error in a successful call;
            // its text is shown unchanged and the response is dropped.
            if (responseQuantity.E_RESULT.MESSAGE_TYPE > 0)
            {
                MessageBoxHelper.Instance.Error(responseQuantity.E_RESULT.MESSAGE_TEXT);
                return null;
            }

            return responseQuantity;
        }

        /// <summary>
        /// Builds a new sample of type 6 from the working physical sample plus one merged recipe
        /// step. FormulationConcentration holds the running total and FormulationConcentration_1
        /// the latest addition. For sequence 1 both start at zero. Otherwise the previous addition
        /// is taken out of the total, and each step ingredient then adds its QuantityGram to both.
        /// Example: total 12 and last addition 4 give 8; a step quantity of 5 then gives total 13
        /// and latest addition 5. Returns null if a step ingredient is in neither the sample nor
        /// the colorant set.
        /// </summary>
        public SampleBO GetCreatePhysicalSampleFromTalmeviaRecipe(TalmeviaRecipeStep mergedNewStep, int sequence, SampleDS workingPhysicalSample, ResultDS result, FormulationParametersDS formulationParameters, ColorantSetDS colorantSet)
        {
            var newPhysicalSample = new SampleBO(workingPhysicalSample);
            newPhysicalSample.Sample[0].SampleType = 6;

            if (sequence == 1)
            {
                foreach (var solidRecipe in newPhysicalSample.SolidRecipe)
                {
                    solidRecipe.FormulationConcentration = 0.0;
                    solidRecipe.FormulationConcentration_1 = 0.0;
                }
            }
            else
            {
                foreach (var solidRecipe in newPhysicalSample.SolidRecipe)
                {
                    solidRecipe.FormulationConcentration = solidRecipe.FormulationConcentration - solidRecipe.FormulationConcentration_1;
                    solidRecipe.FormulationConcentration_1 = 0.0;
                }
            }

            foreach (var recipeIngredient in mergedNewStep.Ingredients)
            {
                // QuantityGram is a decimal while the recipe columns are doubles, hence the cast.
                var deltaValue = (double)recipeIngredient.QuantityGram;
                var found = false;
                foreach (var solidRecipe in newPhysicalSample.SolidRecipe)
                {
                    if(solidRecipe.ProductCode == recipeIngredient.IngredientProductCode)
                    {
                        solidRecipe.FormulationConcentration += deltaValue;
                        solidRecipe.FormulationConcentration_1 += deltaValue;
                        // Only the first row with a matching product code is updated, and its
                        // Comment is replaced by the batch description from the step.
                        solidRecipe.Comment = recipeIngredient.BatchDesc;
                        found = true;
                        break;
                    }
                }

                // An ingredient from SAP/brinoZo that is not yet in the recipe is looked up in the
                // colorant set by its trimmed product code and added as a new row.
                if (!found)
                {
                    log.Info($"we got an additional ingredient from SAP/brinoZo to add to the recipe! {recipeIngredient.IngredientProductCode}; {recipeIngredient.BatchDesc}: {recipeIngredient.Quantity}  {recipeIngredient.SapUnit}");
                    ColorantSetDS.IngredientRow ingredientRowToAdd = null;
                    foreach (var ingredientRow in colorantSet.Ingredient)
                    {
                        // Colorant-set codes are trimmed before the comparison, while the step's
                        // code is compared as given; the first matching row wins.
                        if (!ingredientRow.IsProductCodeNull() && ingredientRow.ProductCode.Trim() == recipeIngredient.IngredientProductCode)
                        {
                            ingredientRowToAdd = ingredientRow;
                            break;
                        }
                    }

                    // The error lists the material number and batch, and null is returned before
                    // any calculation is done.
                    if (ingredientRowToAdd == null)
                    {
                        MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("INGREDIENT_NOT_FOUND_EXCEPTION") + Environment.NewLine + "MatNr:" + recipeIngredient.IngredientProductCode + Environment.NewLine + "BatchDesc: " + recipeIngredient.BatchDesc);
                        return null;
                    }

                    // The new row is numbered Count + 1 and gets the delta in both formula
                    // columns. Its name falls back to the product code when the ingredient has no
                    // name, and the lot number and batch comment are set from the ingredient row
                    // and the step. The remaining arguments are fixed defaults.
                    newPhysicalSample.SolidRecipe.AddSolidRecipeRow(
                        newPhysicalSample.Sample[0],
                        newPhysicalSample.SolidRecipe.Count + 1,
                        ingredientRowToAdd.Ingredient_OID,
                        ingredientRowToAdd.IngredientType,
                        ingredientRowToAdd.IsNameNull() ? ingredientRowToAdd.ProductCode : ingredientRowToAdd.Name,

                        0.0, //dResult
                        deltaValue, //dFormula
                        deltaValue, //dFormula1
                        "", //TextX
                        -1, //ActiveLocation
                        ingredientRowToAdd.BindConc,
                        ingredientRowToAdd.Conc, //dActiveConc
                        ingredientRowToAdd.Density, // dActiveDensity
                        "", // SKU
                        0.0, // StandardConcX
                        0.0, // weightX
                        0.0, //volumeX
                        0, // expansionX
                        0.0, // changePackSizeX
                        0.0, // weightFormulaX
                        0.0, // weightFormula1X
                        0.0, // displayWeightFormulaX
                        false, //changeValueX
                        decimal.Zero, //costBuildupX
                        "", //noteText
                        ingredientRowToAdd.DisplayColorOverWhiteBlack, //dInformation3
                        0, // bitSpecialData
                        1.0, // dInformation1
                        ingredientRowToAdd.ProductCode, // sInformation0
                        0.0, // dInformation2
                        100.0, //dBind
                        0.0, // dInformation4
                        ingredientRowToAdd.GetLotNo(), // lotno
                        recipeIngredient.BatchDesc //localComment
                    );
                }
            }

            var bl = new Selratia.BusinessLayer.Formulation(colorantSet);

            // The result row is picked by sequence - 1, so the Result table must hold its rows in
            // sequence order starting at 1; sequence 3 reads Result[2].
            var resultRow = result.Result[sequence - 1];
            // The calculation-parameters blob is loaded into the row in place, and only then can
            // CalculationParameters be read from it.
            Selratia.DataLayer.SharedBlob.InplaceBlobber.Instance.LoadBlob(resultRow, Selratia.DataLayer.SharedBlob.BlobType.ResultCalculationParameters);
            var talmeviaResultCalculationParametersBO = new CalculationParametersBO(resultRow.CalculationParameters);

            // Solids are calculated first; the summed concentrations then become the batch weight,
            // and CalculateBatch uses that weight, so these three steps must keep this order. Both
            // calculations take the Volumetric flag from the first calculation-parameter row.
            bl.CalculateSolids(newPhysicalSample, new FormulationParametersBO(formulationParameters), talmeviaResultCalculationParametersBO.CalculationParameters[0].Volumetric);
            formulationParameters.FormulationParameter[0].Weight = newPhysicalSample.SumOfFormulationConcentration;
            bl.CalculateBatch(newPhysicalSample, formulationParameters, talmeviaResultCalculationParametersBO.CalculationParameters[0].Volumetric);

            return newPhysicalSample;
        }

        /// <summary>
        /// Turns the latest locked result sequence into a new physical sample. It returns the
        /// working sample unchanged when that sequence is not locked, and null when the fetch fails
        /// or a material is missing. Otherwise it records the fetched step in the stored recipe and
        /// builds the sample from a merged copy of that step.
        /// </summary>
        public SampleDS GetPhysicalSample(
            SampleDS workingPhysicalSample,
            ResultDS result,
            FormulationParametersDS formulationParameters,
            ColorantSetDS colorantSet)
        {
            // The loop keeps the Sequence of the last non-deleted row in table order and stays at
            // 1 if every row is deleted; for rows with sequences 1, 2 and 3 where row 3 is
            // deleted, it picks 2.
            var n = result.Result.Count;
            var sequenceNr = 1;
            for (var i = 0; i < n; i++)
            {
                if (result.Result[i].RowState != DataRowState.Deleted)
                {
                    sequenceNr = result.Result[i].Sequence;
                }
            }

            // Only a locked result triggers a service call; an unlocked one leaves the working
            // sample as it is.
            if (!result.Result[sequenceNr - 1].IsLocked)
            {
                return workingPhysicalSample;
            }

            var responseQuantity = FetchSapRecipeForPhysical(result, sequenceNr);
            if (responseQuantity == null)
            {
                return null;
            }

            // Every returned material is checked against the colorant set before anything is
            // changed, and all missing numbers are collected into one message. SingleOrDefault
            // throws if two ingredient rows share the same trimmed code.
            var notFoundSapMats = "";
            foreach (var sapIngredient in responseQuantity.T_BOM_W_BATCH)
            {
                var ingredient = colorantSet.Ingredient.SingleOrDefault(i => !i.IsProductCodeNull() && i.ProductCode.Trim() == sapIngredient.MATERIAL_NR);
                if (ingredient == null)
                {
                    notFoundSapMats += "-   MatNr: " + sapIngredient.MATERIAL_NR + Environment.NewLine;
                }
            }
            if (!string.IsNullOrEmpty(notFoundSapMats))
            {
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("INGREDIENT_NOT_FOUND_EXCEPTION") + Environment.NewLine + notFoundSapMats);
                return null;
            }

            // The recipe stored in the formulation parameters may be absent; that case is handled
            // after the new step is built.
            var talmeviaRecipe = TalmeviaChargenSplitHelper2.ExtractTalmeviaOriginalData(formulationParameters);

            // in order to get the batch name for the dropdowns, we need the result ids, and always use the original recipe for calculations!
            talmeviaRecipe = TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeFromColibriRecipe(result.Result[0].Result_OID, talmeviaRecipe);

            log.Info("GetPhysicalSample old from start talmeviaRecipe:");
            TalmeviaChargenSplitHelper2.PrintRecipe(talmeviaRecipe);

            // The new step takes its ingredient names from the recipe's current last step; with no
            // recipe it gets no names.
            var fetchedRecipeStep =this.CreateTalmeviaRecipeStepFromSapResponse(responseQuantity, talmeviaRecipe?.GetLastStep());
            log.Info("TalmeviaRecipeStepFromSapResponse:");
            TalmeviaChargenSplitHelper2.PrintRecipeStep(fetchedRecipeStep);

            // When no stored recipe exists, a new one is created from the order number in the
            // response and the name of the first result row, so the fetched step can still be
            // recorded.
            if (talmeviaRecipe == null) //should never happend!
            {
                log.Warn($"GetPhysicalSample no talmeviaRecipe found in recipe! {result.Result[0].Name} {result.Result[0].Result_OID} -> creating one!");
                talmeviaRecipe = new TalmeviaRecipe();
                talmeviaRecipe.FaNumber = responseQuantity.E_PROD_ORDER_NR;
                talmeviaRecipe.RecipeName = result.Result[0].Name;
            }

            // The step is appended before the refresh so that percentages and delta quantities are
            // recomputed against the earlier steps.
            talmeviaRecipe.RecipeSteps.Add(fetchedRecipeStep);
            talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities();

            log.Info("GetPhysicalSample enhanced talmeviaRecipe:");
            TalmeviaChargenSplitHelper2.PrintRecipe(talmeviaRecipe);

            // Writing the recipe back makes the next ExtractTalmeviaOriginalData call see this
            // step as the last one.
            TalmeviaChargenSplitHelper2.SetTalmeviaOriginalData(formulationParameters, talmeviaRecipe, true);

            // The sample is built from a merged clone, while the recipe keeps the step exactly as
            // fetched.
            var mergedNewStep = TalmeviaChargenSplitHelper2.CloneAndMergeRowsOfSingleStep(fetchedRecipeStep);

            return GetCreatePhysicalSampleFromTalmeviaRecipe(mergedNewStep, sequenceNr, workingPhysicalSample, result, formulationParameters, colorantSet);
        }

        /// <summary>
        /// Passes the working formulation parameters through unchanged; this adapter does not alter
        /// them.
        /// </summary>
        public FormulationParametersDS GetFormulationParameters(
            FormulationParametersDS workingFormulationParameters,
            ResultDS.ResultRow resultRow)
        {
            return workingFormulationParameters;
        }

        /// <summary>
        /// Loads a production order by number (key) and builds a recipe with the order, batch,
        /// plant and standard data plus one predicted step at sequence 1 holding the returned
        /// ingredients. Returns null when the call fails, the service reports an error, the
        /// standard material is not in the database, or no template can be resolved.
        /// </summary>
        public TalmeviaRecipe GetRecipeFromWebservice18(string key, String batchId = null, String userConfigurationName = null)
        {
            var request = new Y_PP_CL_GET_PRODORD_DATARequest();
            request.I_PROD_ORDER_NR = key;
            request.I_LANGUAGE = UserSettings.Instance.GetColibriLanguage() == ColibriLanguage.German ? "D" : "E";
            // The GetOrder request accepts this log data type directly, so unlike the other two
            // calls it needs no copy.
            request.I_LOG_DATA = CreateAndFillLogData();

            var httpsBinding = GetBinding("TalmeviaSapWebServiceFAAnlegenSoap", configuration.RecipeWebServiceUrlAnlegen);
            var endpointAddress = new EndpointAddress(configuration.RecipeWebServiceUrlAnlegen);

            Y_PP_CL_GET_PRODORD_DATAResponse response;
            try
            {
                log.Info("GetOrder ->" + endpointAddress.Uri?.ToString());
                String requestAsJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                log.Info(requestAsJsonString);

                response = client.GetOrder(httpsBinding, endpointAddress, configuration, request);
                
                string responseAsJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(response);
                log.Info(responseAsJsonString);
            }
            catch (EndpointNotFoundException webEx)
            {
                log.Error(webEx.Message);
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("WEBSERVICE_UNREACHABLE"));
                return null;
            }
            catch (Exception exc)
            {
                log.Error(exc.Message);
                MessageBoxHelper.Instance.Error(Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + exc.Message);
                return null;
            }

            if (response.E_RESULT.MESSAGE_TYPE > 0)
            {
                MessageBoxHelper.Instance.Error(response.E_RESULT.MESSAGE_TEXT);
                return null;
            }

            var talmeviaRecipe = new TalmeviaRecipe();
            talmeviaRecipe.FaNumber = response.E_PROD_ORDER_NR;
            talmeviaRecipe.RecipeBatch = response.E_BATCH_NR;
            talmeviaRecipe.RecipeName = TalmeviaRecipe.TalmeviaRecipeName(response.E_PROD_ORDER_NR, response.E_MATERIAL_DESC, response.E_MATERIAL_NR, response.E_BATCH_NR);
            // A missing plant becomes an empty string rather than null.
            talmeviaRecipe.Plant = response.E_PLANT ?? "";
            talmeviaRecipe.StandardProductCode = response.E_MATERIAL_NR;

            // The standard is looked up by the order's material number, and the method stops if it
            // is missing.
            var standard = SampleImpl.GetStandardById(talmeviaRecipe.StandardProductCode);
            if (standard != null)
            {
                talmeviaRecipe.StandardOid = standard.OID;
                // Names are compared trimmed and case-insensitively: a standard "Blue A" and
                // description "blue a " keep "Blue A", while a description "Blue B" gives "Blue A
                // 'Blue B'".
                if (standard.Name.ToUpperInvariant().Trim().Equals(response.E_MATERIAL_DESC?.ToUpperInvariant().Trim()))
                {
                    talmeviaRecipe.StandardName = standard.Name;
                }
                else
                {
                    talmeviaRecipe.StandardName = standard.Name + " '" + response.E_MATERIAL_DESC + "'";
                }
            }
            else
            {
                log.Warn($"GetRecipeFromWebservice18 talmeviaRecipe.StandardProductCode/E_MATERIAL_NR {response.E_MATERIAL_NR} not found in Colibri DB (for {talmeviaRecipe.FaNumber})");
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("NO_MATERIAL_FOUND") + "\nID: " + response.E_MATERIAL_NR);
                return null;
            }

            // The template id comes from the standard's custom property. If that code does not
            // match exactly one result, the ResultCode of the default color-match template is used
            // instead, and the method stops if that default is not exactly one result either.
            var templateId = ((ICustomPropertyContainer)standard).GetCustomProperty("StandardCMTemplateID").TypedValue.ToString();
            log.Debug("GetRecipeFromWebservice18 standard.templateId:" + templateId);

            if (Selratia.BusinessLayer.Results.GetResultsByResultCode(templateId).Result.Count != 1)
            {
                var defaultResultBO = Selratia.BusinessLayer.Results.GetResult(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);
                if (defaultResultBO.Result.Count != 1)
                {
                    log.Warn($"GetRecipeFromWebservice18 NO_DEFAULT_TEMPLATE_FOUND {DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID}; standard.templateId:{templateId}");
                    MessageBoxHelper.Instance.Error("NO_DEFAULT_TEMPLATE_FOUND");
                    return null;
                }
                templateId = defaultResultBO.Result[0].ResultCode;
            }

            log.Debug("GetRecipeFromWebservice18 templateId: " + templateId);

            var talmeviaRecipeStep = new TalmeviaRecipeStep();
            // The step is added before it is filled; the recipe holds the same object, so the
            // ingredients added below appear in it.
            talmeviaRecipe.RecipeSteps.Add(talmeviaRecipeStep);

            talmeviaRecipeStep.IsPredicted = true;
            talmeviaRecipeStep.MatchingSequence = 1;
            foreach (YPP_CL_BOM_W_BATCH sapIngredient in response.T_BOM_W_BATCH)
            {
                var talmeviaRecipeIngredient = new TalmeviaRecipeIngredient();
                talmeviaRecipeIngredient.IngredientProductCode = sapIngredient.MATERIAL_NR;
                talmeviaRecipeIngredient.IngredientName = sapIngredient.MATERIAL_DESC;
                talmeviaRecipeIngredient.BatchDesc = sapIngredient.BATCH_DESC;
                talmeviaRecipeIngredient.SapUnit = sapIngredient.UNIT;
                talmeviaRecipeIngredient.Quantity = sapIngredient.QUANTITY;
                talmeviaRecipeStep.Ingredients.Add(talmeviaRecipeIngredient);
            }
            // Recomputes percentages and delta quantities now that the single step is filled.
            talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities();

            return talmeviaRecipe;
        }

        /// <summary>
        /// Builds the audit block sent with every request: local date as yyyyMMdd, local time as
        /// HHmmss (14:05:09 gives "140509"), the current user id, the version caption and the
        /// machine name. It returns the GetOrder proxy type, which the other two requests copy into
        /// their own types.
        /// </summary>
        private static Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder.YPP_CL_LOG_DATA CreateAndFillLogData()
        {
            var fillData = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder.YPP_CL_LOG_DATA();
            var now = DateTime.Now;
            fillData.LOG_DATE = now.ToString("yyyyMMdd");
            fillData.LOG_TIME = now.ToString("HHmmss");
            fillData.USERNAME = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
            fillData.VERSION = _versionHelper.VersionCaption();
            fillData.WORKSTATION = System.Environment.MachineName;
            return fillData;
        }

        /// <summary>
        /// Sends the recipe's last step to the ProduceRecipe service and returns true only on
        /// success. It needs a recipe with a last step, otherwise it shows an error and returns
        /// false. Quantities are sent in grams, or in kilograms when the ingredient's unit is "kg".
        /// </summary>
        public bool SendRecipe18(TalmeviaRecipe talmeviaRecipe, bool showUi = true)
        {
            if (talmeviaRecipe == null || talmeviaRecipe.GetLastStep() == null)
            {
                this.log.Error($"SendRecipe18 talmeviaRecipe not OK: {talmeviaRecipe} {talmeviaRecipe?.GetLastStep()}");
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("NO_RECIPE_FOR_WEBSERVICE"));
                return false;
            }

            // refresh as user might have modified the recipe via GUI
            talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities();

            var request18708 = new Y_PP_CL_CREATE_PRODSEQUENCERequest();
            request18708.I_PROD_ORDER_NR = talmeviaRecipe.FaNumber;
            // The invariant culture keeps the sequence number free of locale-specific formatting.
            request18708.I_SEQUENCE_NR = talmeviaRecipe.GetLastStep().MatchingSequence.ToString(System.Globalization.CultureInfo.InvariantCulture);
            request18708.I_LANGUAGE = UserSettings.Instance.GetColibriLanguage() == ColibriLanguage.German ? "D" : "E";

            var logData = CreateAndFillLogData();
            request18708.I_LOG_DATA = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe.YPP_CL_LOG_DATA()
            {
                LOG_DATE = logData.LOG_DATE,
                LOG_TIME = logData.LOG_TIME,
                USERNAME = logData.USERNAME,
                VERSION = logData.VERSION,
                WORKSTATION = logData.WORKSTATION,
            };

            var fetchedSapIngredients = talmeviaRecipe.GetLastStep().Ingredients;
            var foundSequence = talmeviaRecipe.GetLastStep().MatchingSequence;

            // Delta mode needs both a last sequence above 1 and more than one step. With steps 1
            // and 2 the deltas are sent; a single step whose sequence is 3 still sends full
            // quantities.
            var isDeltaMode = foundSequence > 1 && talmeviaRecipe.RecipeSteps.Count > 1;
            log.Info($"SendRecipe18: sequence: {foundSequence} -> delta mode: {isDeltaMode}");

            IList<YPP_CL_CS_BOM_W_BATCH> ingredients = new List<YPP_CL_CS_BOM_W_BATCH>(fetchedSapIngredients.Count);
            foreach (var fetchedSapIngredient in fetchedSapIngredients)
            {
                var sapIngredient = new YPP_CL_CS_BOM_W_BATCH();
                sapIngredient.MATERIAL_NR = fetchedSapIngredient.IngredientProductCode; //mandatory by webservice
                if (isDeltaMode)
                {
                    // A missing delta is sent as zero with a warning instead of stopping the send.
                    if (fetchedSapIngredient.DeltaQuantityGram.HasValue)
                    {
                        sapIngredient.QUANTITY = fetchedSapIngredient.DeltaQuantityGram.Value;
                    }
                    else
                    {
                        log.Warn($"no delta value!: {fetchedSapIngredient.IngredientName} {fetchedSapIngredient.IngredientProductCode} {fetchedSapIngredient.QuantityGram} g");
                        sapIngredient.QUANTITY = decimal.Zero;
                    }
                }
                else
                {
                    sapIngredient.QUANTITY = fetchedSapIngredient.QuantityGram;
                }

                var sapUnit = fetchedSapIngredient.SapUnit;

                // A "kg" unit in any casing converts the gram value, so 1500 g becomes 1.5, and
                // keeps the unit text exactly as received. Any other or null unit leaves the value
                // in grams and sends "G". Both branches apply the same rounding.
                switch (sapUnit?.ToLowerInvariant())
                {
                    case "kg":
                        log.InfoFormat("transform to kilogram: {0} input: {1}", sapUnit, sapIngredient.QUANTITY);
                        sapIngredient.QUANTITY = MeasurementUnit.Convert(sapIngredient.QUANTITY, MeasurementUnit.G, MeasurementUnit.KG);
                        sapIngredient.QUANTITY = TalmeviaRecipe.NiceDecimalRounding(sapIngredient.QUANTITY, true, 10000, 0.0000000001m);
                        sapIngredient.UNIT = sapUnit;
                        log.InfoFormat("transform to kilogram:         output: {0} kg", sapIngredient.QUANTITY);
                        break;
                    default:
                        sapIngredient.QUANTITY = TalmeviaRecipe.NiceDecimalRounding(sapIngredient.QUANTITY, true, 10000, 0.0000000001m);
                        sapIngredient.UNIT = "G"; //we always use grams!
                        break;
                }

                sapIngredient.BATCH_DESC = fetchedSapIngredient.BatchDesc;

                ingredients.Add(sapIngredient);
            }

            YPP_CL_CS_BOM_W_BATCH[] bom = ingredients.ToArray();
            request18708.T_BOM_W_BATCH = bom;

            var httpsBinding = GetBinding("TalmeviaSapWebServiceFAAnsatzSoap", configuration.RecipeWebServiceUrlAnsatz);
            var endpointAddress = new EndpointAddress(configuration.RecipeWebServiceUrlAnsatz);

            Y_PP_CL_CREATE_PRODSEQUENCEResponse response;
            try
            {
                log.Info("SendRecipe18 / ProduceRecipe  ->" + endpointAddress.Uri?.ToString());

                // The request is logged as JSON and as XML before it is sent.
                string requestAsJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(request18708);
                log.Info(requestAsJsonString);

                log.Info("as XML:");
                var serializer = new System.Xml.Serialization.XmlSerializer(request18708.GetType());
                string requestAsXmlString;
                using (var sw = new System.IO.StringWriter())
                {
                    serializer.Serialize(sw, request18708);
                    requestAsXmlString = sw.ToString();
                }
                log.Info(requestAsXmlString);

                response = client.ProduceRecipe(httpsBinding, endpointAddress, configuration, request18708);

                log.Info("ProduceRecipe client response received:");
                string responseAsJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(response);
                log.Info(responseAsJsonString);
            }
            catch (EndpointNotFoundException webEx)
            {
                log.Error(webEx.Message);
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("WEBSERVICE_UNREACHABLE"));
                return false;
            }
            catch (Exception exc)
            {
                log.Error(exc.Message);
                MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("SERVER_ERROR") + Environment.NewLine + exc.Message);
                return false;
            }

            // The service's MESSAGE_TEXT is used as a literal key, so a known key shows its
            // localized text after the generic server-error line.
            if (response.E_RESULT.MESSAGE_TYPE > 0)
            {
                log.Info($"SendRecipe18 E_RESULT.MESSAGE_TYPE: {response.E_RESULT.MESSAGE_TYPE} -> {response.E_RESULT.MESSAGE_TEXT} -> {Literals.Instance.GetLiteral(response.E_RESULT.MESSAGE_TEXT)}");
                var error = LiteralsResx.SERVER_ERROR + Environment.NewLine;
                error += Literals.Instance.GetLiteral(response.E_RESULT.MESSAGE_TEXT);
                MessageBoxHelper.Instance.Error(error);
                return false;
            }

            MessageBoxHelper.Instance.Information(Literals.Instance.GetLiteral("SEND_RECIPE_TO_SAP_SUCCESSFUL"));
            return true;
        }

        /// <summary>
        /// Security mode starts at None. Defined credentials switch it to TransportCredentialOnly
        /// with Basic authentication, and an https URL then overrides the mode with Transport while
        /// keeping the Basic credential type. So credentials over https give Transport with Basic,
        /// and http without credentials stays None.
        /// </summary>
        private BasicHttpBinding GetBinding(string name, string url)
        {
            var basicHttpBinding = new BasicHttpBinding() { Name = name };
            basicHttpBinding.Security.Mode = BasicHttpSecurityMode.None;

            if (this.configuration.AreCredentialsDefined)
            {
                basicHttpBinding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            }

            if (url.ToLower().StartsWith(_HTTPS_LOWERCASE))
            {
                basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            return basicHttpBinding;
        }
    }
}

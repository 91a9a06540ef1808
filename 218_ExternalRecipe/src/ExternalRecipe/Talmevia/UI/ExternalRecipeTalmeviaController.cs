/*
 * Finds a recipe, shows it in a form and passes it on for correction, sending, printing and QC
 * transfer. StartProcess must run first. It creates the form model, shows the form, and builds the
 * external adapter from the model's configuration, and every other method reads those fields. A
 * lookup first searches the local database by result code. If nothing is found it retries with a
 * zero-filled code, then picks a row that matches the requested plant and batch. Only when no row
 * matches does it ask the adapter's web service. The QC path fetches one job from an external QC
 * service, checks it, copies the recipe's spectrum into it, can save it locally, and sends it
 * back.
 */
using Selratia.Biz.ImportExport;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Framework.Interfaces;
using Selratia.Reporting;
using Selratia.Biz.Datasets;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Ui.Message.Windows;
using ExternalRecipe.Talmevia.Biz;
using Selratia.ExternalRecipe.Talmevia.Adapter;
using Selratia.ExternalQC.Talmevia.Adapter;
using Selratia.ExternalQC.Talmevia.Biz;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ExternalRecipe.Talmevia.Adapter;
using Selratia.Biz.Interfaces;

namespace ExternalRecipe.Talmevia.UI
{
    public class ExternalRecipeTalmeviaController
    {
        /// <summary>
        /// Logger and report viewer are static, so all controller instances share the same two
        /// objects.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory.CreateLogger(typeof(ExternalRecipeTalmeviaController));
        private static readonly IReportViewer reportViewer = ObjectFactory.Create<IReportViewer>();

        /// <summary>
        /// These four fields are null until one of the StartProcess overloads has run; every public
        /// method other than the two check methods at the end dereferences at least one of them.
        /// </summary>
        private ExternalRecipeTalmeviaForm18Model model;
        private ExternalRecipeTalmeviaForm18 externalRecipeFormTalmevia;
        private IMainController mainControllerField;
        private ITalmeviaPhysicalSolidRcpAdapter talmeviaExternalSystemAdapter;

        /// <summary>
        /// The model is built first because both the form and the adapter configuration come from
        /// it; the form is attached as an MDI child of mdiParent before it is shown.
        /// </summary>
        public void StartProcess(Form mdiParent, IMainController mainController)
        {
            model = new ExternalRecipeTalmeviaForm18Model();
            // Static check run once per start, before the form appears.
            ExternalRecipeTalmeviaForm18Model.CheckTalmeviaCustomPropertiesWithMsgBox();

            externalRecipeFormTalmevia = new ExternalRecipeTalmeviaForm18(this, model);
            externalRecipeFormTalmevia.MdiParent = mdiParent;
            externalRecipeFormTalmevia.Show();

            // The main controller and adapter are assigned only after Show has returned.
            mainControllerField = mainController;
            talmeviaExternalSystemAdapter = TalmeviaFactory.CreateAdapter(model.Configuration, true);
        }

        /// <summary>
        /// Same sequence as the overload above, but the form is shown as a top-level window with no
        /// MDI parent.
        /// </summary>
        public void StartProcess(IMainController mainController)
        {
            model = new ExternalRecipeTalmeviaForm18Model();
            ExternalRecipeTalmeviaForm18Model.CheckTalmeviaCustomPropertiesWithMsgBox();

            externalRecipeFormTalmevia = new ExternalRecipeTalmeviaForm18(this, model);
            externalRecipeFormTalmevia.Show();

            mainControllerField = mainController;
            talmeviaExternalSystemAdapter = TalmeviaFactory.CreateAdapter(model.Configuration, true);
        }

        /// <summary>
        /// Goes straight to the web service without consulting the database; returns null when the
        /// adapter is missing or the service yields nothing.
        /// </summary>
        public TalmeviaRecipe FetchRecipeFromExternal(string recipeId, string businessCenterId = null, string prodBatchId = null, string faNumber = null)
        {
            Log.Info(">FetchRecipeFromExternal start");

            if (talmeviaExternalSystemAdapter == null)
            {
                Log.Error("FetchRecipeFromExternal -> talmeviaExternalSystemAdapter == null!");
                return null;
            }

            TalmeviaRecipe resultFromSap;
            var theRecipeId = recipeId;
            // Only a null check: a non-null faNumber replaces recipeId, even an empty string.
            // Example: recipeId "4711" with faNumber "" sends "" to the service.
            if (faNumber != null)
            {
                theRecipeId = faNumber;
            }

            Log.Info($"FetchRecipeFromExternal: Recipe from adapter {theRecipeId}; {businessCenterId}; {prodBatchId} brinoZo/SAP: {talmeviaExternalSystemAdapter?.GetType()}");
            resultFromSap = talmeviaExternalSystemAdapter.GetRecipeFromWebservice18(theRecipeId, prodBatchId, businessCenterId);
            if (resultFromSap == null)
            {
                Log.Error("FetchRecipeFromExternal(" + theRecipeId + "); brinozoSapRecipe == null");
                return null;
            }

            Log.Info("<FetchRecipeFromExternal done");
            return resultFromSap;
        }

        /// <summary>
        /// get from DB + from SAP/brinoZo before UI interaction
        /// </summary>
        private Tuple<bool, TalmeviaRecipe, RecipeImpl> GetRecipeFromDbOrExternal(string recipeId, string businessCenterId = null, string prodBatchId = null, string faNumber = null)
        {
            Log.Info(">GetRecipeFromDbOrExternal start");

            var resultCode = recipeId;
            Log.Info("  GetRecipeFromDbOrExternal GetResultsByResultCode: " + resultCode);
            // The recipe id is used as-is as the result code for the database search.
            var resultDs = Results.GetResultsByResultCode(resultCode);
            Log.Info($"  GetRecipeFromDbOrExternal GetResultsByResultCode: done: {resultDs.Result.Count}");
            // Second search only when the first finds no rows. It uses recipeId filled with '0'
            // characters up to length 12 by FillUpStringWithCharacter. Both codes can therefore
            // cost two database queries.
            if (resultDs.Result.Count == 0)
            {
                var resultCodeWith0 = ExternalRecipeImplHelper.FillUpStringWithCharacter(recipeId, '0', 12);
                Log.Info("  GetRecipeFromDbOrExternal GetResultsByResultCode: " + resultCode + " no match -> " + resultCodeWith0);
                Log.Info("  ?PERFORMANCE?! Need to do this twice?? 1.) " + resultCode + " 2.) " + resultCodeWith0);
                resultDs = Results.GetResultsByResultCode(resultCodeWith0);
                Log.Info($"  GetRecipeFromDbOrExternal GetResultsByResultCode: done: {resultDs.Result.Count}");
            }

            // resultCode still holds the unpadded id here, even when the padded code produced the
            // rows.
            Log.Info($"GetRecipeFromDbOrExternal: {resultCode} in DB: {resultDs.Result?.Count}");
            if (resultDs.Result.Count > 0)
            {
                // With exactly one row, the recipe is built from the dataset already in memory.
                // With several rows, each is reloaded by its Result_OID. If the single row fails
                // the filter below, control falls through to the web service.
                if (resultDs.Result.Count == 1)
                {
                    // FAST Path (1)

                    var resultRow = resultDs.Result[0];
                    Log.Info($"GetRecipeFromDbOrExternal: A single resultDs.Result -> resultRow: {resultRow.Result_OID}");

                    var colibriRecipeFromDs = RecipeImpl.LoadFromDs(resultDs);
                    // The conversion can return null, which is why each branch of the filter
                    // repeats the null check.
                    var talmeviaFromColibri = TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeFromColibriRecipe(colibriRecipeFromDs);
                    // A DB row matches when no plant or batch filter is given, or when the plant
                    // equals Plant and the batch either equals BrinozoShopFloorControlNumber or both
                    // are blank. A blank businessCenterId with a non-blank prodBatchId never
                    // matches, so the web service is asked instead.
                    if ((talmeviaFromColibri != null && string.IsNullOrWhiteSpace(businessCenterId) && string.IsNullOrWhiteSpace(prodBatchId))
                        || (talmeviaFromColibri != null && businessCenterId != null && businessCenterId == talmeviaFromColibri.Plant
                            && (prodBatchId == talmeviaFromColibri.BrinozoShopFloorControlNumber
                                || (string.IsNullOrWhiteSpace(prodBatchId) && string.IsNullOrWhiteSpace(talmeviaFromColibri.BrinozoShopFloorControlNumber))
                                )
                            )
                        )
                    {
                        Log.Info(
                            $"GetRecipeFromDbOrExternal: {resultCode} found in DB: {talmeviaFromColibri.FaNumber} {talmeviaFromColibri.Plant} {talmeviaFromColibri.Plant} {talmeviaFromColibri.BrinozoShopFloorControlNumber}");
                        // Item1 true marks a database hit, and Item3 carries the loaded recipe so
                        // callers need not load it again.
                        return new Tuple<bool, TalmeviaRecipe, RecipeImpl>(true, talmeviaFromColibri, colibriRecipeFromDs);
                    }
                }
                else
                {
                    // SLOW Path (2) (2.) slower path: from DS with more than one Result get correct by loading the recipe from DS
                    Log.Info("GetRecipeFromDbOrExternal: Performance!  more than 1 Result in resultDs -> have to reload the correct one from the DB; resultCode: " + resultCode);
                    // The first row in dataset order that passes the filter wins, and later rows
                    // are not loaded at all.
                    foreach (var resultRow in resultDs.Result)
                    {
                        Log.Info($"GetRecipeFromDbOrExternal: inside foreach resultDs.Result -> RecipeImpl {resultRow.Result_OID}");
                        var colibriRecipeFromDb = RecipeImpl.Load(resultRow.Result_OID);
                        var talmeviaFromColibri = TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeFromColibriRecipe(colibriRecipeFromDb);
                        // Same plant and batch filter as the single-row path above.
                        if ((talmeviaFromColibri != null && string.IsNullOrWhiteSpace(businessCenterId) && string.IsNullOrWhiteSpace(prodBatchId))
                            || (talmeviaFromColibri != null && businessCenterId != null && businessCenterId == talmeviaFromColibri.Plant
                                && (prodBatchId == talmeviaFromColibri.BrinozoShopFloorControlNumber
                                    || (string.IsNullOrWhiteSpace(prodBatchId) && string.IsNullOrWhiteSpace(talmeviaFromColibri.BrinozoShopFloorControlNumber))
                                    )
                                )
                            )
                        {
                            Log.Info(
                                $"GetRecipeFromDbOrExternal: {resultCode} found in DB: {talmeviaFromColibri.FaNumber} {talmeviaFromColibri.Plant} {talmeviaFromColibri.Plant} {talmeviaFromColibri.BrinozoShopFloorControlNumber}");
                            return new Tuple<bool, TalmeviaRecipe, RecipeImpl>(true, talmeviaFromColibri, colibriRecipeFromDb);
                        }
                    }
                }
            }

            // Reached when no row exists for either code or when no row passed the filter.
            Log.Info("GetRecipeFromDbOrExternal: Not found in DB");

            TalmeviaRecipe resultFromSap = null;
            var theRecipeId = recipeId;
            // Same faNumber precedence as in FetchRecipeFromExternal.
            if (faNumber != null)
            {
                theRecipeId = faNumber;
            }

            Log.Info($"get Recipe from adapter {theRecipeId}; {businessCenterId}; {prodBatchId} brinoZo/SAP: {talmeviaExternalSystemAdapter?.GetType()}");
            // A missing adapter is only logged here, and the null result below ends the method.
            if (talmeviaExternalSystemAdapter != null)
            {
                resultFromSap = talmeviaExternalSystemAdapter.GetRecipeFromWebservice18(theRecipeId, prodBatchId, businessCenterId);
            }
            else
            {
                Log.Error("brinoZo GetRecipeFromWebservice18 talmeviaAdapter == null");
            }

            if (resultFromSap == null)
            {
                Log.Error("brinoZo GetRecipeFromWebservice18(" + theRecipeId + "); brinozoSapRecipe == null");
                return null;
            }

            Log.Info("<GetRecipeFromDbOrExternal done");
            // Item1 false and Item3 null mark a recipe that came from the web service and has no
            // database counterpart yet.
            return new Tuple<bool, TalmeviaRecipe, RecipeImpl>(false, resultFromSap, null);
        }

        /// <summary>
        /// Runs the lookup and copies Item2 into both SapRecipe and SelectedRecipe of the model. A
        /// non-null tuple from the lookup always has a non-null Item2, so the final branch runs
        /// only for a null tuple and clears both properties.
        /// </summary>
        public Tuple<bool, TalmeviaRecipe, RecipeImpl> GetRecipeFromDbOrExternalUpdateModel(string recipeId, string businessCenterId = null, string prodBatchId = null, string faNumber = null)
        {
            Log.Info(">GetRecipe start");
            // Loading is set before the lookup and reset in each of the three exits below.
            model.Loading = true;
            var tuple = GetRecipeFromDbOrExternal(recipeId, businessCenterId, prodBatchId, faNumber);
            if (tuple != null && tuple.Item1)
            {
                // from DB
                var r = tuple.Item2;
                model.SapRecipe = r;
                model.SelectedRecipe = r;
                model.Loading = false;
                Log.Info("<GetRecipe done - from DB");
                return tuple;
            }

            if (tuple != null && tuple.Item2 != null)
            {
                // from SAP -> brinoZo
                var r = tuple.Item2;
                model.SapRecipe = r;
                model.SelectedRecipe = r;
                model.Loading = false;
                Log.Info("<GetRecipe done - from SAP/brinoZo");
                return tuple;
            }

            Log.Info($"GetRecipe -> nothing found! {recipeId} {businessCenterId} {prodBatchId}");
            model.SapRecipe = null;
            model.SelectedRecipe = null;
            model.Loading = false;
            Log.Info("<GetRecipe done - nothing found");
            return tuple;
        }

        public void CorrectRecipe(RecipeImpl recipe)
        {
            Log.Info(">CorrectRecipe start");
            model.Loading = true;
            // Passes only the recipe's OID together with this controller's adapter; needs the main
            // controller set by StartProcess.
            mainControllerField.ToCorrectRecipeWithLoading(recipe.OID, talmeviaExternalSystemAdapter);
            model.Loading = false;
            Log.Info("<CorrectRecipe done");
        }

        public bool SendRecipe18(TalmeviaRecipe talmeviaRecipe)
        {
            Log.Info(">SendRecipe18 start");
            model.Loading = true;
            // Percentages and delta quantities are recomputed on the caller's object itself before
            // it is handed to the adapter.
            talmeviaRecipe.RefreshAllPercentsAndDeltaQuantities();
            // The result of the adapter call is returned unchanged to the caller.
            var ret = talmeviaExternalSystemAdapter.SendRecipe18(talmeviaRecipe, true);
            model.Loading = false;
            Log.Info("<SendRecipe18 done");
            return ret;
        }

        public void PrintRecipe(RecipeImpl recipe)
        {
            Log.Info(">PrintRecipe start");
            model.Loading = true;
            // Opens a preview in the static viewer shared by all instances.
            reportViewer.ShowPreview(recipe);
            model.Loading = false;
            Log.Info("<PrintRecipe done");
        }

        /// <summary>
        /// After Recipe was saved in DB this method should be called if not brinoZo;
        /// -> there PNV creation takes per saplab-adapter
        /// </summary>
        public bool CreateQcJobSendDataToLabsQ(RecipeImpl completedRecipe, bool brinozoActiveNoLabsqCommunication = false)
        {
            // The value of the custom property "ResultWorkOrderNr" is the key used to ask the QC
            // service for its job.
            var mrrNr = completedRecipe.GetCustomProperty("ResultWorkOrderNr").AsString;
            Log.Info(">CreateQcJobSendDataToLabsQ: " + mrrNr + " start");
            // A fresh QC configuration and adapter are created on every call, even when the flag
            // below skips all QC communication.
            var configuration = new ExternalQcTalmeviaConfiguration();
            Log.Info("CreateQcJobSendDataToLabsQ: labsQConfiguration URL: " + configuration.QcWebServiceUrl);
            var iExternalQC = TalmeviaExternalQCAdapter.CreateTalmeviaExternalQCAdapter(configuration);
            var message = new ExternalQCTalmeviaImpl();
            JobImpl job;
            // When brinozoActiveNoLabsqCommunication is true, the method returns true at once. No
            // job is fetched, saved or sent.
            if (!brinozoActiveNoLabsqCommunication)
            {
                // Failures are reported through message.ErrorMessage rather than exceptions. The
                // same message object is reused for SendJob, and an error here returns before
                // sending. So a message found after SendJob comes from the send.
                var jobList = iExternalQC.GetJobCollection(mrrNr, message, true);
                if (!string.IsNullOrEmpty(message.ErrorMessage))
                {
                    MessageBoxHelper.Instance.Error(message.ErrorMessage);
                    return false;
                }

                // Validation ensures exactly one job, one dependent standard and one physical
                // sample. This is why the [0] indexes below point at existing elements.
                if (!ValidateQcJob(jobList))
                {
                    MessageBoxHelper.Instance.Error(CustomerLiteralsResx.InvalidQcJobForLabsQ);
                    return false;
                }

                job = jobList[0];
            }
            else
            {
                Log.Info("<CreateQcJobSendDataToLabsQ: brinozo case -> no LabsQ interaction (and no QcJob creation & save)");
                return true;
            }

            // The spectrum of the last recipe sequence's physical sample is copied into the job's
            // only physical sample.
            job.PhysicalSamples[0].CopySpectrumFrom(completedRecipe.LastRecipeSequence.PhysicalSample, true, true);
            // Local saving depends on the SaveQcJob setting of the form model. Folder access,
            // colour preview and pass information are all set up before
            // SaveJobToAutomaticDirectory is called.
            if (model.Configuration.SaveQcJob)
            {
                job.AddFolderAccessFromParentFolder();
                job.CalculateColorPreview();
                job.CalculatePassedInfo();
                job.SaveJobToAutomaticDirectory();
            }

            Log.Info("CreateQcJobSendDataToLabsQ: SendJob: " + mrrNr);
            // The job is sent whether or not it was saved locally.
            iExternalQC.SendJob(job, message);

            // Success is judged only by an empty error message after the send.
            if (string.IsNullOrEmpty(message.ErrorMessage))
            {
                Log.Info("< :-) OK done: CreateQcJobSendDataToLabsQ: " + mrrNr);
                return true;
            }

            Log.Warn("ErrorMessage: CreateQcJobSendDataToLabsQ: " + mrrNr + " -> ErrorMessage: " + message.ErrorMessage);
            MessageBoxHelper.Instance.Error(message.ErrorMessage);

            return false;
        }

        /// <summary>
        /// Accepts exactly one job whose single dependent standard and single physical sample both
        /// have spectrum measurements. Examples: two jobs give false; one job with two standards
        /// gives false; one standard without spectra gives false.
        /// </summary>
        private bool ValidateQcJob(List<JobImpl> jobImpls)
        {
            Log.Info(">ValidateQcJob start");
            if (jobImpls == null || jobImpls.Count != 1)
            {
                Log.Info("<ValidateQcJob done (jobImpls.Count != 1)");
                return false;
            }

            if (jobImpls[0].DependentStandardList.Count != 1 || !jobImpls[0].DependentStandardList[0].HasSpectrumMeasCollection)
            {
                Log.Info("<ValidateQcJob done (DependentStandardList.Count != 1)");
                return false;
            }

            if (jobImpls[0].PhysicalSamples.Count != 1 || !jobImpls[0].PhysicalSamples[0].HasSpectrumMeasCollection)
            {
                Log.Info("<ValidateQcJob done (PhysicalSamples.Count != 1)");
                return false;
            }

            Log.Info("<ValidateQcJob done");
            return true;
        }

        /// <summary>
        /// Reload recipe from DB - with the latest delta quantities from Local (from DB)
        /// </summary>
        /// <param name="ir">the talmevia recipe</param>
        /// <returns>the talmevia recipe, the colibrii recipe (if found in DB otherwise  null)</returns>
        public Tuple<TalmeviaRecipe, RecipeImpl> ReloadRecipeFromDb(TalmeviaRecipe ir)
        {
            Log.Info(">ReloadRecipeFromDb start");

            // A null input yields null, not a tuple.
            if (ir == null)
            {
                Log.Info("ReloadRecipeFromDb(null) -> return null");
                return null;
            }

            RecipeImpl colibriRecipe = null;
            try
            {
                // Without a stored OID nothing is loaded and the caller's recipe comes back
                // unchanged.
                if (ir.RecipeOid != null)
                {
                    colibriRecipe = RecipeImpl.Load(ir.RecipeOid.Value);
                }

                // When the database copy loads, a new recipe is built from it, so the returned
                // recipe carries the stored delta quantities.
                if (colibriRecipe != null)
                {
                    // update the delta-quantities
                    var talmeviaRecipe = TalmeviaChargenSplitHelper2.UpdateTalmeviaRecipeFromColibriRecipe(colibriRecipe);

                    Log.Info("<ReloadRecipeFromDb done");
                    return new Tuple<TalmeviaRecipe, RecipeImpl>(talmeviaRecipe, colibriRecipe);
                }

                Log.Info("<ReloadRecipeFromDb -> colibriRecipe==null -> return input parameter ");
                // Item2 is null here, which tells callers the recipe has no database copy.
                return new Tuple<TalmeviaRecipe, RecipeImpl>(ir, null);
            }
            catch (Exception e)
            {
                Log.Error("<ReloadRecipeFromDb -> rethrowing", e);
                throw;
            }
        }

        /// <summary>
        /// check if dates are the same  (ivocalr =? colibriDb)
        /// </summary>
        public bool CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe(TalmeviaRecipe ir)
        {
            Log.Info(">CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe start");
            // A null recipe counts as not up to date.
            if (ir == null)
            {
                Log.Info("CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe but TalmeviaRecipe is null!?");
                return false;
            }

            try
            {
                if (ir.RecipeOid != null)
                {
                    var dbRecipe = RecipeImpl.Load(ir.RecipeOid.Value);
                    // A stored OID whose recipe no longer loads also counts as not up to date.
                    if (dbRecipe == null)
                    {
                        Log.Info($"CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe but dbRecipe is null!? (oid: {ir.RecipeOid.Value})");
                        return false;
                    }

                    // Up to date when the last synced date is not older than the database date.
                    // Example: synced 10:05 against stored 10:00 gives true; synced 10:00 against
                    // stored 10:05 gives false; equal times give true.
                    var isUpToDate = ir.LastSyncedModificationDate >= dbRecipe.ModificationDate;
                    Log.Info(
                        $"<CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe is upToDate {isUpToDate} ({ir.LastSyncedModificationDate} >= {dbRecipe.ModificationDate})");
                    return isUpToDate;
                }

                // A recipe without OID was never stored, so it is reported as not matching the
                // database.
                Log.Info("<CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe but ir.RecipeOid is null!? (RecipeId: " + ir.GetRecipeId() + ")");
                return false;
            }
            catch (Exception e)
            {
                Log.Error("<CheckIfTalmeviaRecipeSameVersionAsColibriDbRecipe -> rethrowing", e);
                throw;
            }
        }
    }
}

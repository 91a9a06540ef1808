/*
 * Fills the data browser's object lists for a selected navigation node on background threads, and
 * computes per-result delta values for loaded recipes. Each DoWork handler names its thread, waits
 * for the main thread, raises the database-work-begin callback, loads data for the node's OID
 * unless the node is the root, and stores the result into a shared field only if the operation was
 * not cancelled. It then raises the matching changed callback through TryInvoke, and its finally
 * block raises the work-end callback. Unexpected exceptions go to the fatal-error message box.
 * CalculateDeltaValues reads actualResultObjectsList, the field the recipe worker sets, computes
 * colour, cost and contrast figures off the UI thread, and writes them back to the grid rows on
 * the dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.Biz.Sample;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Data.ColorantSet;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using static Selratia.Framework.Architecture.SelratiaThreading;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using XtraUtils = DevExpress.Utils;

namespace Selratia.DataBrowser
{
    public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser, ISupportInitialize
    {
        /// <summary>
        /// For each result row it resolves the predicted and target samples, the colorant set and
        /// the stored formulation and calculation parameters, then computes delta colorimetry,
        /// costs, metamerism indices and contrast. It writes them into the matching row of
        /// actualResultObjectsList. Cancellation is checked between stages; other per-row failures
        /// are logged and the loop moves on.
        /// </summary>
        private void CalculateDeltaValues(CancellationToken cancellationToken)
        {
            // The name carries the start time, so successive runs show distinct thread names.
            SetCurrentThreadName("DeltaValuesCalculation " + DateTime.Now);
            // Lowered priority keeps this long per-row loop from competing with other threads of
            // the process.
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            // With no recipe list loaded there is nothing to compute, so the method returns
            // without touching any row.
            if (actualResultObjectsList == null)
            {
                Log?.WarnFormat("actualResultObjectsList is null for DeltaValuesCalculation.");
                return;
            }

            // The principal must exist because the two group OIDs below are read from the user
            // state and passed to every colorant set lookup.
            IUserState userState = ObjectFactory.Create<IUserState>();
            if (userState.Principal is null)
            {
                throw new Exception("Colibri principal is null!");
            }

            // Both group OIDs are fetched once per run and reused for every row rather than
            // queried per result.
            Guid folderAccessDefaultGroupOid = userState.GetFolderAccessDefaultGroupOid(ObjectFactory.Create<IColibriLogger>());
            Guid ingredientVisibilityGroupOid = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);

            // Cache keyed by colorant set, industry and sub-industry. For example, 100 results
            // that share one such triple cause a single GetColorantSetBo call, and the other 99
            // rows read the cached object.
            Dictionary<Tuple<Guid, Guid, Guid>, ColorantSetBO> colorantSetLookup = [];

            // Rows are read through a ResultBO built over the current list. The write-back further
            // down looks each row up again by key, so the two need not be the same row object.
            foreach (ResultDS.ResultRow resultRow in new ResultBO(actualResultObjectsList).Result)
            {
                try
                {
                    SampleImpl? predictedSample = null;
                    DeltaColorimetryImpl? dColorimetry = null;

                    // The predicted OID wins; a physical sample OID is used only when there is no
                    // predicted OID, and with neither the row is skipped further down.
                    if (!resultRow.IsPredicted_Sample_OIDNull())
                    {
                        predictedSample = new SampleImpl(resultRow.Predicted_Sample_OID);
                    }
                    else if (!resultRow.IsPhysical_Sample_OIDNull())
                    {
                        predictedSample = new SampleImpl(resultRow.Physical_Sample_OID);
                    }

                    SampleImpl? targetSample = null;
                    if (!resultRow.IsTarget_Sample_OIDNull())
                    {
                        targetSample = new SampleImpl(resultRow.Target_Sample_OID);
                    }

                    // Delta colorimetry needs both samples; if either is missing dColorimetry
                    // stays null and the row is skipped before write-back.
                    if (targetSample != null && predictedSample != null)
                    {
                        dColorimetry = new DeltaColorimetryImpl(targetSample.SampleRow, predictedSample.SampleRow);
                    }

                    // The first cancellation point, before the colorant set query and blob loads,
                    // which are the costly steps.
                    cancellationToken.ThrowIfCancellationRequested();

                    Guid colorantSetId = resultRow.ColorantSet;
                    Guid industryOid = resultRow.Industry_OID;
                    Guid subIndustryOid = resultRow.SubIndustry_OID;
                    // The tuple gives value equality over the three GUIDs, so equal triples hit
                    // the same cache entry.
                    var colorantSetExtraFilters = Tuple.Create(colorantSetId, industryOid, subIndustryOid);

                    ColorantSetBO colorantSetBO;
                    if (colorantSetLookup.TryGetValue(colorantSetExtraFilters, out var cachedColorantSetBO))
                    {
                        colorantSetBO = cachedColorantSetBO;
                    }
                    else
                    {
                        colorantSetBO = ColorantSets.GetColorantSetBo(
                            colorantSetId,
                            industryOid,
                            subIndustryOid,
                            Guid.Empty,
                            folderAccessDefaultGroupOid,
                            ingredientVisibilityGroupOid);
                        colorantSetLookup.Add(colorantSetExtraFilters, colorantSetBO);
                    }

                    // Each blob is loaded into the row before its BO is built, because the BO
                    // reads the row's blob field.
                    InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultFormulationParameters);
                    var formulationParameters = new FormulationParametersBO(resultRow.FormulationParameters);
                    InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
                    var calculationDs = new CalculationParametersBO(resultRow.CalculationParameters);

                    // Results without any sample are skipped only here, after the colorant set and
                    // blobs were already loaded for them.
                    if (predictedSample == null)
                    {
                        Log?.Debug("Predicted sample is null!");
                        continue;
                    }

                    // The volumetric flag comes from the first calculation-parameters row only.
                    bool volumetric = calculationDs.CalculationParameters[0].Volumetric;
                    // The predicted sample's content is converted to volumetric before both cost
                    // calls, so both see the same converted content.
                    Formulation.FromSolidsToVolumetricContent(predictedSample.SampleBO);
                    // The boolean picks absolute (true) or relative (false) cost; the normalized
                    // cost is derived from the absolute one.
                    double absoluteCost = Formulation.CalculateCost(colorantSetBO, formulationParameters, predictedSample.SampleBO, true, volumetric);
                    double relativeCost = Formulation.CalculateCost(colorantSetBO, formulationParameters, predictedSample.SampleBO, false, volumetric);
                    double normalizedFormulationCost = Formulation.CalculateNormalizedFormulationCost(absoluteCost, formulationParameters, predictedSample.SampleBO);

                    // The target sample may be null here; the result may also be null, in which
                    // case both metamerism columns are set to null.
                    ColorDifferenceDS? colorDifferenceDs = ObjectFactory.Create<ColorimetricCalculator>().GetColorDifference(targetSample, predictedSample, new CalculationParametersImpl(calculationDs));

                    // A missing target or missing contrast counts as 0. Example: no target sample
                    // and recipe contrast 0.8 gives targetContrast 0 and deltaContrast 0.8.
                    double targetContrast = targetSample == null || targetSample.SampleRow.IsContrastNull() ? 0 : targetSample.SampleRow.Contrast;
                    double recipeContrast = predictedSample.SampleRow.IsContrastNull() ? 0 : predictedSample.SampleRow.Contrast;
                    double deltaContrast = recipeContrast - targetContrast;

                    // Second cancellation point, after the per-row calculations and before any UI
                    // work is queued.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Rows without a target sample end here, so their computed costs and contrast
                    // are discarded and the grid keeps its old values.
                    if (dColorimetry == null)
                    {
                        Log?.Warn("DeltaColorimetryImpl is null!");
                        continue;
                    }

                    // Writes to the grid's data rows are marshalled to the dispatcher thread,
                    // while all calculation above stays on this worker thread.
                    CorrectDispatcher.Invoke(() =>
                    {
                        // The row is found again by Result_OID and Sequence, because the list may
                        // have been replaced or changed while this row was being computed.
                        ResultDS.ResultRow? row = actualResultObjectsList!.Result.FindByResult_OIDSequence(resultRow.Result_OID, resultRow.Sequence);
                        if (row == null)
                        {
                            // A missing row only logs a warning; the remaining results are still
                            // processed.
                            Log?.WarnFormat(
                                "row is null for Result: Oid '{0}' and Sequence '{1}'",
                                resultRow.Result_OID,
                                resultRow.Sequence);
                            return;
                        }

                        row.DeltaE = dColorimetry.Delta_E;
                        row.DeltaL = dColorimetry.Delta_L;
                        row.Deltaa = dColorimetry.Delta_a;
                        row.Deltab = dColorimetry.Delta_b;
                        row.DeltaC = dColorimetry.Delta_C;
                        row.DeltaH = dColorimetry.Delta_H;

                        // Cost, metamerism and contrast values go into columns addressed by name
                        // through SetField, while the delta colour values use typed properties.
                        row.SetField(AbsoluteCostColumnName, absoluteCost);
                        row.SetField(RelativeCostColumnName, relativeCost);
                        row.SetField(NormalizedCostColumnName, normalizedFormulationCost);
                        row.SetField(gridColumnMi1.FieldName, colorDifferenceDs?.MetamerismIndex1);
                        row.SetField(gridColumnMi2.FieldName, colorDifferenceDs?.MetamerismIndex2);
                        row.SetField(gridColumnTargetContrast.FieldName, targetContrast);
                        row.SetField(gridColumnRecipeContrast.FieldName, recipeContrast);
                        row.SetField(gridColumnDeltaContrast.FieldName, deltaContrast);
                    });
                }
                catch (Exception exc) when (!(exc is OperationCanceledException && cancellationToken.IsCancellationRequested))
                {
                    Log?.Error("Error during Delta value calculation in data browser.", exc);
                }
            }
        }
        /// <summary>
        /// Loads the results held in the selected template folder into actualTemplateObjectsList,
        /// using the same result query as the recipe worker.
        /// </summary>
        private void TemplateWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("TemplateWorker DoWork started");
                SetCurrentThreadName("TemplateWorker");
                // Waiting here ensures the main thread can take the TryInvoke calls that follow.
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                // The argument must be a SelratiaNode. A failed cast is reported as a fatal error,
                // and the finally block still raises the end callback.
                var node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    var results = new ResultBO();
                    results.Set(Results.GetResultByFolder(node.OID));
                    // Cancellation is checked only after the query has returned, so a cancelled
                    // run still queries the database but never replaces the shared list.
                    if (!OperationCancelled(sender, e))
                    {
                        actualTemplateObjectsList = results;
                        TryInvoke(OnTemplateObjectsChanged);
                    }
                }

                Log?.Debug("TemplateWorker Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                // Raised in finally so every begin callback is paired with an end callback, even
                // when loading throws.
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads the samples of the selected standard folder. A root node loads nothing but still
        /// signals work begin and end.
        /// </summary>
        private void StandardWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("StandardWorker DoWork started");
                SetCurrentThreadName("StandardWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                var node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    // Samples whose life cycle status is in the default exclusion list are left
                    // out of the folder's samples.
                    SampleBO standards = Samples.GetSamplesByFolder(node.OID, SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList());
                    if (!OperationCancelled(sender, e))
                    {
                        // Only a run that was not cancelled replaces the list the grid binds to.
                        actualStandardObjectsList = standards;
                        TryInvoke(OnStandardObjectsChanged);
                    }
                }

                Log?.Debug("StandardWorker Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads the samples of the selected catalog folder, as the standard worker does.
        /// </summary>
        private void CatalogWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("CatalogWorker DoWork started");
                SetCurrentThreadName("CatalogWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                var node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    // Same query and exclusion list as the standard worker; only the target field
                    // and callback differ.
                    SampleBO catalogSamples = Samples.GetSamplesByFolder(node.OID, SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList());
                    if (!OperationCancelled(sender, e))
                    {
                        actualCatalogObjectsList = catalogSamples;
                        TryInvoke(OnCatalogObjectsChanged);
                    }
                }

                Log?.Debug("CatalogWorker Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads the samples of the selected backing folder, as the standard worker does.
        /// </summary>
        private void BackingWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("BackingWorker DoWork started");
                SetCurrentThreadName("BackingWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                var node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    // Same sample query as the standard and catalog workers, stored as the backing
                    // list.
                    SampleBO backings = Samples.GetSamplesByFolder(node.OID, SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList());
                    if (!OperationCancelled(sender, e))
                    {
                        actualBackingObjectsList = backings;
                        TryInvoke(OnBackingObjectsChanged);
                    }
                }

                Log?.Debug("BackingWorker Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads the results (recipes) of the selected recipe folder, as the template worker loads
        /// templates.
        /// </summary>
        private void RecipeWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("RecipeWorker DoWork started");
                SetCurrentThreadName("RecipeWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                var node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    // The BO is filled from the folder query through Set before it is published.
                    var results = new ResultBO();
                    results.Set(Results.GetResultByFolder(node.OID));
                    if (!OperationCancelled(sender, e))
                    {
                        // This is the list CalculateDeltaValues reads and writes back into.
                        actualResultObjectsList = results;
                        TryInvoke(OnRecipeObjectsChanged);
                    }
                }

                Log?.Debug("RecipeWorker Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Downloads the samples of the selected spectrometer node from the device: a fixed or
        /// group folder through the node's capability, a target folder through the target download.
        /// The root and the target-group folders hold no samples of their own. A new token source
        /// is taken for each run; starting any worker cancels it (StartBackgroundWorker).
        /// </summary>
        private void SpectroWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("SpectroWorker DoWork started");
                SetCurrentThreadName("SpectroWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                // The source is kept in a field so the running download can be cancelled from
                // outside this thread through its token.
                var cancellationTokenSource = new CancellationTokenSource();
                spectroWorkerCancellationTokenSource = cancellationTokenSource;
                var cancellationToken = cancellationTokenSource.Token;

                // The argument must be a SpectrometerNode. Node types not listed in the switch
                // leave sampleDs null, so nothing is published for them.
                var node = (SpectrometerNode)e.Argument!;
                SampleDS? sampleDs = null;
                switch (node.NodeType)
                {
                    case SpectrometerNode.NODE_TYPE.FIXED_FOLDER:
                    case SpectrometerNode.NODE_TYPE.FOLDER:
                        // Fixed folders and ordinary folders both load by the node's OID and text.
                        sampleDs = node.GetSampleDS(node.OID, node.Text, cancellationToken);
                        break;
                    case SpectrometerNode.NODE_TYPE.SAMPLES_BY_TARGET_FOLDER:
                        sampleDs = node.GetSamplesDsByTarget(node.OID, node.Text, cancellationToken);
                        break;
                }

                // Publishes only when data arrived and neither the token nor the worker's own
                // cancellation was signalled.
                if (sampleDs is not null && !cancellationToken.IsCancellationRequested && !OperationCancelled(sender, e))
                {
                    // The downloaded dataset is wrapped in a new SampleBO before it replaces the
                    // spectro list.
                    actualSpectroObjectsList = new SampleBO(sampleDs);
                    TryInvoke(OnSpectroObjectsChanged);
                }

                Log?.Debug("SpectroWorker Done");
            }
            catch (OperationCanceledException)
            {
                // A newer selection started another worker; its list replaces this one.
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads the colorant set list of the selected folder into actualColorantSetObjectsList.
        /// </summary>
        private void ColorantSetWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("DoWork started");

                SetCurrentThreadName("ColorantsetWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                // A type check is used instead of a cast, so a non-node argument loads nothing
                // without raising an error, and begin and end are still signalled.
                if (e.Argument is SelratiaNode)
                {
                    SelratiaNode node = (SelratiaNode)e.Argument;
                    if (!node.IsRoot)
                    {
                        var colorantsetList = ColorantSets.GetColorantSetListByFolder(node.OID);
                        if (!OperationCancelled(sender, e))
                        {
                            actualColorantSetObjectsList = colorantsetList;
                            TryInvoke(OnColorantSetObjectsChanged);
                        }
                    }
                }

                Log?.Debug("Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads can data for the selected folder into a fresh TintingDS and publishes it as
        /// actualCanObjectsList.
        /// </summary>
        private void CanWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("CanWorker_DoWork started");
                SetCurrentThreadName("CanWorker");
                WaitOnMainThreadReady();

                TryInvoke(OnDatabaseWorkBegin);

                SelratiaNode node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    TintingDS toBeReturnedCanDs = new TintingDS();
                    // The data object is disposed as soon as the query has filled the dataset; the
                    // dataset outlives it.
                    using (TintingDO canDO = new TintingDO())
                    {
                        canDO.GetCanDataByFolder(toBeReturnedCanDs, node.OID);
                    }

                    if (!OperationCancelled(sender, e))
                    {
                        actualCanObjectsList = toBeReturnedCanDs;
                        TryInvoke(OnCanObjectsChanged);
                    }
                }

                TryInvoke(OnDatabaseWorkEnd);
                Log?.Debug("CanWorker_DoWork Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Fills a fresh TintingDS with the folder's production data and publishes it as
        /// actualProductionDataObjectsList.
        /// </summary>
        private void ProductionDataWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("ProductionDataWorker_DoWork started");
                SetCurrentThreadName("ProductionDataWorker");
                WaitOnMainThreadReady();

                TryInvoke(OnDatabaseWorkBegin);

                SelratiaNode node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    TintingDS toBeReturnedProductionDataDs = new TintingDS();
                    using (TintingDO productionDataDO = new TintingDO())
                    {
                        // Same data object type as the can worker, queried with the
                        // production-data method.
                        productionDataDO.GetProductionDataByFolder(toBeReturnedProductionDataDs, node.OID);
                    }

                    if (!OperationCancelled(sender, e))
                    {
                        actualProductionDataObjectsList = toBeReturnedProductionDataDs;
                        TryInvoke(OnProductionDataObjectsChanged);
                    }
                }

                Log?.Debug("ProductionDataWorker_DoWork Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads the child folders of the selected QC template folder, computes each folder's
        /// colour preview, and publishes them as actualJobs.
        /// </summary>
        private void QcMethodWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("QCWorker_DoWork started");
                SetCurrentThreadName("QCWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                SelratiaNode node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    // The BindingList passed in is the collection the children are added to; the
                    // returned list is what is used below.
                    IList<IFolder> children = new FolderCollectionImpl(FolderType.QcTemplate, node.OID)
                        .GetChildrenOfFolder(new BindingList<IFolder>(), node.OID);

                    foreach (IFolder folder in children)
                    {
                        // Previews are computed for every child before the cancellation check, so
                        // a cancelled run still pays for this work.
                        folder.CalculateColorPreview(true, false);
                    }

                    if (!OperationCancelled(sender, e))
                    {
                        // actualJobs is shared with the QC job worker; whichever finishes last
                        // without cancellation sets it.
                        actualJobs = children;
                        TryInvoke(OnQcMethodObjectsChanged);
                    }
                }

                Log?.Debug("QCWorker_DoWork Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads results for folders that have no colour preview yet, batched over folder OIDs, and
        /// hands each folder its own rows through PreloadResultBO. Example: 1200 such folders give
        /// batches at i = 0, 500 and 1000, so three queries of 500, 500 and 200 OIDs.
        /// </summary>
        private static void BatchPreloadResultsForColorPreview(IList<IFolder> folders)
        {
            // An empty input returns before any query is made.
            if (folders.Count == 0) return;

            // Only FolderImpl folders with a null colour preview are preloaded; all other folders
            // are left as they are.
            var implFolders = folders.OfType<FolderImpl>().Where(f => f.FolderRow.IsColorPreviewNull()).ToList();
            if (implFolders.Count == 0) return;

            var combined = new ResultDS();
            const int batchSize = 500;
            for (int i = 0; i < implFolders.Count; i += batchSize)
            {
                var batchOids = implFolders.Skip(i).Take(batchSize).Select(f => f.OID);
                // Merge accumulates each batch's rows into one dataset, so the grouping below sees
                // every result.
                combined.Merge(Results.GetResultByFolderList(batchOids));
            }

            // Rows with a null Folder_OID cannot be assigned to a folder and are dropped.
            var resultsByFolder = combined.Result.Cast<ResultDS.ResultRow>()
                .Where(r => !r.IsFolder_OIDNull())
                .ToLookup(r => r.Folder_OID);

            foreach (var folder in implFolders)
            {
                // Each folder gets its own ResultDS; a folder with no matching rows receives an
                // empty dataset, because an ILookup returns an empty sequence for a missing key.
                var allRows = new ResultDS();
                foreach (var row in resultsByFolder[folder.OID])
                {
                    // ImportRow copies the row into the folder's dataset, as a row cannot belong
                    // to two tables.
                    allRows.Result.ImportRow(row);
                }

                folder.PreloadResultBO(allRows);
            }
        }

        /// <summary>
        /// Same flow as the QC method worker but for QC job folders, with a batched result preload
        /// before the previews are computed.
        /// </summary>
        private void QcJobWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("QCJobWorker_DoWork started");
                SetCurrentThreadName("QCJobWorker");
                WaitOnMainThreadReady();

                TryInvoke(OnDatabaseWorkBegin);
                SelratiaNode node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    IList<IFolder> children = new FolderCollectionImpl(FolderType.QcJob, node.OID)
                        .GetChildrenOfFolder(new BindingList<IFolder>(), node.OID);

                    // Preloading runs before the per-folder preview loop, so the results are
                    // already attached to each folder when its preview is calculated.
                    BatchPreloadResultsForColorPreview(children);

                    foreach (IFolder folder in children)
                    {
                        folder.CalculateColorPreview(true, false);
                    }

                    if (!OperationCancelled(sender, e))
                    {
                        // Writes the same actualJobs field as the QC method worker, but raises the
                        // job callback instead.
                        actualJobs = children;
                        TryInvoke(OnQcJobObjectsChanged);
                    }
                }

                Log?.Debug("QCJobWorker_DoWork Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Fills a BrandBO from the selected folder through a BrandDO and publishes it as
        /// actualBrandObjectsList.
        /// </summary>
        private void BrandWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("BrandWorker_DoWork started");

                SetCurrentThreadName("BrandWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                SelratiaNode node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    BrandBO brandList = new BrandBO();
                    using (BrandDO brandDO = new BrandDO())
                    {
                        // The BrandDO is disposed once the BO is filled; the BO is what gets
                        // published.
                        brandDO.GetBrandByFolder(brandList, node.OID);
                    }

                    if (!OperationCancelled(sender, e))
                    {
                        actualBrandObjectsList = brandList;
                        TryInvoke(OnBrandObjectsChanged);
                    }
                }

                Log?.Debug("BrandWorker_DoWork Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Same sample query and exclusion list as the standard worker, stored as
        /// actualStandardTemplateObjectsList.
        /// </summary>
        private void StandardTemplateWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("StandardTemplateWorker_DoWork started");
                SetCurrentThreadName("StandardTemplateWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                SelratiaNode node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    SampleBO standardSamples = Samples.GetSamplesByFolder(node.OID, SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList());
                    if (!OperationCancelled(sender, e))
                    {
                        actualStandardTemplateObjectsList = standardSamples;
                        TryInvoke(OnStandardTemplateObjectsChanged);
                    }
                }

                Log?.Debug("StandardTemplateWorker_DoWork Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }

        /// <summary>
        /// Loads the product templates of the node's folder through the repository, filtered for
        /// navigation. There is no try block here, so repository exceptions reach the caller that
        /// awaits this task.
        /// </summary>
        private async Task ProductTemplateWorkerDoWorkAsync(SelratiaNode node, CancellationToken cancellationToken)
        {
            IProductTemplateRepository productTemplateRepository = ObjectFactory.Create<IProductTemplateRepository>();
            // The filter holds a single folder key, so only templates of that folder are
            // requested.
            var filterSet = new ProductTemplateFilterSet { ForNavigation = true };
            filterSet.AddFolderPks(node.OID);

            // ConfigureAwait(false) lets the rest run on a pool thread, which is why the callback
            // below still goes through TryInvoke.
            IList<ProductTemplate> productTemplates = await
                productTemplateRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
            // A cancelled load is discarded and leaves actualProductTemplates as it was.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            actualProductTemplates = productTemplates;
            TryInvoke(OnProductTemplateObjectsChanged);
        }

        /// <summary>
        /// Loads the folder's report settings, keeps only those whose type the user may browse,
        /// copies their folder links, and publishes the filtered dataset.
        /// </summary>
        private void ReportTemplateWorkerDoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                Log?.Debug("ReportTemplateWorker_DoWork started");
                SetCurrentThreadName("ReportTemplateWorker");
                WaitOnMainThreadReady();
                TryInvoke(OnDatabaseWorkBegin);

                SelratiaNode node = (SelratiaNode)e.Argument!;
                if (!node.IsRoot)
                {
                    var reportSettingsDO = new ReportSettingsDO();
                    var temporaryReportSetting = new ReportSettingsDS();
                    var validToBeReturnedReportSetting = new ReportSettingsDS();
                    // All settings of the folder go into a scratch dataset first; only rows that
                    // pass the filter reach the published dataset.
                    reportSettingsDO.GetReportSettingsByFolder(temporaryReportSetting, node.OID);
                    reportSettingsDO.Dispose();

                    // Each report category is browsable only when the user has the view/use
                    // permission, the category's own permission, and the matching browse flag of
                    // this control; all three must hold.
                    bool browseColorMatchReportTemplate =
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ReportTemplateViewUse) &&
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.AdvancedJobReport) &&
                        browseAdvancedJobReportTemplate;

                    bool browseFormulationReportTemplate =
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ReportTemplateViewUse) &&
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.JobReport) &&
                        browseJobReportTemplate;

                    bool browseProductionReportTemplate =
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ReportTemplateViewUse) &&
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.StandardReport) &&
                        browseStandardReportTemplate;

                    bool browseLabReportTemplate =
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ReportTemplateViewUse) &&
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.AdvancedStandardReport) &&
                        browseAdvancedStandardReportTemplate;

                    bool browseRecipeTemplate =
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ReportTemplateViewUse) &&
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.RecipeReport) &&
                        browseRecipeReportTemplate;

                    bool browseAdvancedRecipeTemplate =
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ReportTemplateViewUse) &&
                        ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.AdvancedRecipeReport) &&
                        browseAdvancedRecipeReportTemplate;

                    // A setting is kept when its ReportType matches any allowed category. Example:
                    // if only the formulation category is allowed, only rows of type JobReport are
                    // imported.
                    for (int i = 0; i < temporaryReportSetting.ReportSettings.Count; i++)
                    {
                        if (browseColorMatchReportTemplate && temporaryReportSetting.ReportSettings[i].ReportType == (int)ReportTypeEnum.AdvancedJobReport
                            || browseFormulationReportTemplate && temporaryReportSetting.ReportSettings[i].ReportType == (int)ReportTypeEnum.JobReport
                            || browseProductionReportTemplate && temporaryReportSetting.ReportSettings[i].ReportType == (int)ReportTypeEnum.StandardReport
                            || browseLabReportTemplate && temporaryReportSetting.ReportSettings[i].ReportType == (int)ReportTypeEnum.AdvancedStandardReport
                            || browseRecipeTemplate && temporaryReportSetting.ReportSettings[i].ReportType == (int)ReportTypeEnum.RecipeReport
                            || browseAdvancedRecipeTemplate && temporaryReportSetting.ReportSettings[i].ReportType == (int)ReportTypeEnum.AdvancedRecipeReport)
                        {
                            validToBeReturnedReportSetting.ReportSettings.ImportRow(temporaryReportSetting.ReportSettings[i]);
                            // For each kept setting, every folder link whose ReportSettings_OID
                            // matches is copied too, so the published dataset keeps its folder
                            // links.
                            for (int j = 0; j < temporaryReportSetting.Folder_ReportSettings.Count; j++)
                            {
                                if (temporaryReportSetting.Folder_ReportSettings[j].ReportSettings_OID ==
                                    temporaryReportSetting.ReportSettings[i].ReportSettings_OID)
                                {
                                    validToBeReturnedReportSetting.Folder_ReportSettings.ImportRow(temporaryReportSetting.Folder_ReportSettings[j]);
                                }
                            }
                        }
                    }

                    // ImportRow preserves row state; accepting changes marks the imported rows as
                    // unchanged, so the copy does not look like pending inserts.
                    validToBeReturnedReportSetting.AcceptChanges();

                    if (!OperationCancelled(sender, e))
                    {
                        actualReportTemplateObjectsList = validToBeReturnedReportSetting;
                        TryInvoke(OnReportTemplateObjectsChanged);
                    }
                }

                Log?.Debug("ReportTemplateWorker_DoWork Done");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            finally
            {
                TryInvoke(OnDatabaseWorkEnd);
            }
        }
    }
}

/*
 * Turns the data browser's grid and tree selection into data objects, and starts the background
 * loaders that fill the browser. GetSelectedItem looks at the grid view's data source and at the
 * browse flags. From that it returns a reloaded dataset, an array of typed rows, a folder list or
 * a template list; SelectedItem exposes it with reload switched on. SelectedTreeItem and
 * SelectFolderInTree select tree nodes from a node, a folder row or a folder OID. When the folder
 * dataset is not loaded yet, SelectFolderInTree parks the request in folderToSelect and
 * folderTypeToSelect. Most Run*Worker methods pass their worker field to StartBackgroundWorker,
 * which cancels or aborts a busy worker before starting again and returns the instance that the
 * caller stores back into the field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Data.ColorantSet;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser
{
    /// <summary>
    /// IDataBrowser implementation that allows browsing of Backings, Cans, Catalogs, Evaluations, Recipes, Standards and Templates.
    /// </summary>
    public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser, ISupportInitialize
    {
        /// <summary>
        /// Passes straight through to the grid's selection options; when false, GetSelectedItem
        /// sees at most one selected row.
        /// </summary>
        [DefaultValue(false), Category(("DataBrowser"))]
        public bool MultiSelect
        {
            [DebuggerStepThrough]
            get
            {
                return this.gridObjectsList.OptionsSelection.MultiSelect;
            }
            [DebuggerStepThrough]
            set
            {
                this.gridObjectsList.OptionsSelection.MultiSelect = value;
            }
        }

        /// <summary>
        /// Always asks for a reloaded result, so for sample datasets the caller gets data fetched
        /// again rather than the rows bound to the grid.
        /// </summary>
        public object SelectedItem
        {
            get { return GetSelectedItem(true); }
        }

        /// <summary>
        /// Gets the data object of the selected tree node: the folder row of a folder node, the
        /// folder dataset of a root node, null when no node is selected. Setting it selects a node
        /// given as a node, a folder row or a folder OID; the folder's parents are expanded on the
        /// way. Null clears the selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedTreeItem
        {
            get { return (this.treeDb.SelectedNode as SelratiaNode)?.DataObject; }
            set
            {
                // A Guid is first turned into a FolderRow through folderBo, so the branches below
                // only ever see a row, a node or null.
                if (value is Guid folderOid)
                {
                    // An OID not in the loaded folders selects nothing.
                    value = this.folderBo?.Folder.FindByFolder_OID(folderOid);
                    if (value is null)
                    {
                        return;
                    }
                }

                if (value is null)
                {
                    this.treeDb.SelectedNode = null;
                }
                else if (value is TreeNode node)
                {
                    this.treeDb.SelectedNode = node;
                }
                else if (value is FolderDS.FolderRow folderRow && this.folderBo is not null)
                {
                    // The walk starts at the root node of the row's folder type.
                    foreach (TreeNode treeNode in this.treeDb.Nodes)
                    {
                        // Only root nodes with a non-null FolderType are compared. If the row's
                        // type has no matching root node, the loop ends and the selection is left
                        // unchanged.
                        if (treeNode is SelratiaNode rootNode && rootNode.IsRoot &&
                            rootNode.FolderType is not null && rootNode.FolderType == folderRow.FolderType)
                        {
                            // CollectParentOIDs supplies the chain of parent folder OIDs, so
                            // ExpandTreeNodes can open each level beneath the root before it
                            // reaches the row's own node.
                            ExpandTreeNodes(this.folderBo.CollectParentOIDs(folderRow), rootNode, folderRow);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the selection object from the grid view's DataSource. The return type depends on
        /// the bound dataset: a SampleDS, a ResultBO selection, an array of typed rows, a
        /// ColorantSetBO, a BindingList of folders or a List of product templates. Returns null
        /// when nothing is selected, when the source type is not recognised, or when a DataView
        /// source matches none of the branches below. The reload flag only affects sample data.
        /// </summary>
        private object GetSelectedItem(bool reload)
        {
            GridView gv = (GridView)this.gridDb.DefaultView;

            // GetSelectedRows returns row handles, not data source indexes; the DataView branches
            // resolve them with GetDataRow, and the list branches map them with
            // GetDataSourceRowIndex.
            if (gv.SelectedRowsCount > 0)
            {
                int[] selectedRows = gv.GetSelectedRows();
                if (gv.DataSource is DataView)
                {
                    DataView dv = (DataView)gv.DataSource;

                    if (dv.Table.DataSet is SampleBO)
                    {
                        // Only the OIDs are gathered here; the full sample data is selected again
                        // from the SampleBO, so the result is a new dataset built from those OIDs
                        // rather than the grid's bound rows.
                        Guid[] sampleOids = new Guid[selectedRows.Length];

                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)gv.GetDataRow(selectedRows[i]);
                            sampleOids.SetValue(sampleRow.Sample_OID, i);
                        }

                        var ds = ((SampleBO)dv.Table.DataSet).SelectSamples_BySample_OID((Guid[])sampleOids);
                        // Samples under a spectrometer node get SampleType 3, lose their folder
                        // links and have every row marked as added, all before they are returned.
                        // This branch ignores the reload flag.
                        if (this.currentTreeNode is SpectrometerNode)
                        {
                            foreach (var row in ds.Sample)
                            {
                                row.SampleType = 3;
                            }

                            ds.Folder_Sample.Clear();
                            DataSetHelper.SetAllRowsToAdded(ds);
                        }
                        else if (reload)
                        {
                            // Samples.Reload can return a different dataset instance, so SetSort
                            // is applied to the returned one; this copies the grid's current
                            // column sort onto the reloaded data.
                            ds = Selratia.BusinessLayer.Samples.Reload(ds);
                            SetSort(ds);
                        }
                        return ds;
                    }
                    else if (dv.Table.DataSet is ResultBO)
                    {
                        // A two-column array with one line per selected row: column 0 holds
                        // Result_OID and column 1 holds Sequence. For example, two selected rows
                        // give a 2x2 array.
                        object[,] resultsInfo = new object[selectedRows.Length, 2];

                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            ResultDS.ResultRow resultRow = (ResultDS.ResultRow)gv.GetDataRow(selectedRows[i]);
                            resultsInfo.SetValue(resultRow.Result_OID, i, 0);
                            resultsInfo.SetValue(resultRow.Sequence, i, 1);
                        }
                        return ((ResultBO)dv.Table.DataSet).SelectResults_ByResult_OID_Sequence(resultsInfo);
                    }
                    else if (dv.Table.DataSet is TintingDS && browseCan && (dv.Table.DataSet as TintingDS).CanData.Count > 0)
                    {
                        // Tinting data comes back as the grid's own CanDataRow objects, in
                        // selection order. This branch needs browseCan and at least one CanData
                        // row; otherwise the next branch is tried.
                        TintingDS.CanDataRow[] cans = new TintingDS.CanDataRow[selectedRows.Length];
                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            TintingDS.CanDataRow tintDataRow = (TintingDS.CanDataRow)gv.GetDataRow(selectedRows[i]);
                            cans[i] = tintDataRow;
                        }
                        return cans;
                    }
                    else if (dv.Table.DataSet is TintingDS && browseProductionData && ClaimsPrincipalExtensions.HasColibriPermission(ServiceLocator.ObjectFactory.Create<IUserState>().Principal, Permission.ProductionDataR) && (dv.Table.DataSet as TintingDS).ProductionData.Count > 0)
                    {
                        // Reached only when the can branch did not match. It also needs the
                        // current principal to hold ProductionDataR; without it the method ends up
                        // returning null.
                        TintingDS.ProductionDataRow[] productionDatas = new TintingDS.ProductionDataRow[selectedRows.Length];
                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            TintingDS.ProductionDataRow tintDataRow = (TintingDS.ProductionDataRow)gv.GetDataRow(selectedRows[i]);
                            productionDatas[i] = tintDataRow;
                        }
                        return productionDatas;
                    }
                    else if (dv.Table.DataSet is ColorantSetListDS)
                    {
                        // With several rows selected, the method returns the
                        // actualColorantSetObjectsList field as it is and loads nothing. Otherwise
                        // only the first selected row is loaded, as a full ColorantSetBO.
                        if (this.MultiSelect && selectedRows.Length > 1)
                        {
                            return actualColorantSetObjectsList;
                        }
                        OnDatabaseWorkBegin(null, null);
                        // A colorant set can only be loaded with a current principal; without one
                        // this throws, instead of returning null.
                        if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal is null)
                        {
                            throw new Exception("The colibri principal is null!");
                        }

                        // The folder-access and ingredient-visibility group OIDs from the user
                        // state limit what GetColorantSetBo loads; the three other OID arguments
                        // are passed as Guid.Empty.
                        var folderAccessDefaultGroupOid = ServiceLocator.ObjectFactory.Create<IUserState>().GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                        var ingredientAccessDefaultGroupOid = ServiceLocator.ObjectFactory.Create<IUserState>().GetIngredientVisibilityGroupOid(CancellationToken.None);


                        ColorantSetListDS.ColorantSetRow colorantSetListRow = (ColorantSetListDS.ColorantSetRow)gv.GetDataRow(selectedRows[0]);
                            if (colorantSetListRow is null)
                            {
                                return null;
                            }
                            ColorantSetBO colorantSetObject = ColorantSets.GetColorantSetBo(colorantSetListRow.ColorantSet_OID, Guid.Empty, Guid.Empty, Guid.Empty, folderAccessDefaultGroupOid, ingredientAccessDefaultGroupOid);
                        OnDatabaseWorkEnd(null, null);
                        return colorantSetObject;
                    }
                    else if (dv.Table.DataSet is ReportSettingsDS && BrowseAnyReportTemplate && (dv.Table.DataSet as ReportSettingsDS).ReportSettings.Count > 0)
                    {
                        // Report template rows are returned only if at least one report template
                        // browse flag is set (see BrowseAnyReportTemplate) and the table holds
                        // rows.
                        ReportSettingsDS.ReportSettingsRow[] rows = new ReportSettingsDS.ReportSettingsRow[selectedRows.Length];
                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            ReportSettingsDS.ReportSettingsRow templateRow = (ReportSettingsDS.ReportSettingsRow)gv.GetDataRow(selectedRows[i]);
                            rows[i] = templateRow;
                        }
                        return rows;
                    }
                    else if (dv.Table.DataSet is BrandDS && browseBrand && ClaimsPrincipalExtensions.HasColibriPermission(ServiceLocator.ObjectFactory.Create<IUserState>().Principal, Permission.BrandView) && (dv.Table.DataSet as BrandDS).Brand.Count > 0)
                    {
                        // Brand rows also need browseBrand and the BrandView permission of the
                        // current principal.
                        BrandDS.BrandRow[] brands = new BrandDS.BrandRow[selectedRows.Length];
                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            BrandDS.BrandRow brandRow = (BrandDS.BrandRow)gv.GetDataRow(selectedRows[i]);
                            brands[i] = brandRow;
                        }
                        return brands;
                    }
                }
                else if (gv.DataSource is BindingList<IFolder>)
                {
                    // The result is a new BindingList that holds the selected folder items; the
                    // bound list itself is not changed.
                    var folders = new BindingList <IFolder>();
                    foreach (var index in selectedRows)
                    {
                        // Row handles follow the grid's sort and filter, so each handle is mapped
                        // to its index in the underlying list before the item is read.
                        var id = gv.GetDataSourceRowIndex(index);
                        var item = (gv.DataSource as  BindingList<IFolder>)[id];
                        folders.Add(item);
                    }
                    return folders;
                }
                else if (gv.DataSource is IList<ProductTemplate> productTemplateList)
                {
                    // Product templates use the same handle-to-index mapping and come back as a
                    // new List, in selection order.
                    return selectedRows.Select(t => gv.GetDataSourceRowIndex(t)).Select(sourceIndex => productTemplateList[sourceIndex]).ToList();
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a DataView sort string from the grid's sorted columns, in order. Example: Name
        /// ascending, then Date descending, gives "Name ASC,Date DESC". With no sorted columns the
        /// string is empty, and the view is left unsorted.
        /// </summary>
        private void SetSort(SampleDS sampleDs)
        {
            try
            {
                StringBuilder sortStringBuilder = new StringBuilder();

                foreach (GridColumn columnSortInfo in this.gridObjectsList.SortedColumns)
                {
                    string sortDirection = "ASC";
                    if (columnSortInfo.SortOrder == ColumnSortOrder.Descending)
                    {
                        sortDirection = "DESC";
                    }
                    sortStringBuilder.Append(columnSortInfo.FieldName).Append(" ").Append(sortDirection).Append(",");
                }

                // The trailing comma from the last column is trimmed. Any exception, such as a
                // column name the Sample table lacks, is logged at debug level and swallowed, so a
                // sort failure never stops the selection from being returned.
                sampleDs.Sample.DefaultView.Sort = sortStringBuilder.ToString().TrimEnd(',');
            }
            catch (Exception ex)
            {
                Log?.Debug(ex);
            }
        }

        #region Folders and Objects to load members

        /// <summary>
        /// True as soon as any of the six job, standard or recipe report template flags (plain or
        /// advanced) is set; GetSelectedItem uses it to decide whether to return report settings
        /// rows.
        /// </summary>
        protected bool BrowseAnyReportTemplate
        {
            get { return browseJobReportTemplate || browseAdvancedJobReportTemplate || browseStandardReportTemplate || browseAdvancedStandardReportTemplate || browseRecipeReportTemplate || browseAdvancedRecipeReportTemplate; }
        }

        #endregion

        #region Worker implementation

        /// <summary>
        /// Waits for the background worker.
        /// </summary>
        /// <param name="bgWorker">The background worker.</param>
        /// <returns>Whether worker is still busy.</returns>
        protected static bool WaitForBackgroundWorker(BackgroundWorker bgWorker)
        {
            // Uses a limit of 5000 ms; the result is true if the worker is still busy when the
            // wait stops.
            return WaitForBackgroundWorker(bgWorker, 5000);
        }

        /// <summary>
        /// Waits for the background worker.
        /// </summary>
        /// <param name="bgWorker">The background worker.</param>
        /// <param name="maxWaitingTime">Maximum amount of milliseconds that will be waited.</param>
        /// <returns>Whether worker is still busy.</returns>
        protected static bool WaitForBackgroundWorker(BackgroundWorker bgWorker, int maxWaitingTime)
        {
            // A null worker counts as not busy.
            if (bgWorker is null)
            {
                return false;
            }

            // Blocks the calling thread, polling IsBusy with a sleep that grows by a quarter each
            // round, using integer division: 20, 25, 31, 38, 47, 58 ms and so on.
            int sleepTime = 20;
            int waitTotalTime = 0;

            // The limit is checked before each sleep, so the last sleep can run past it. With 200
            // ms the loop stops after six sleeps totalling 219 ms; with 5000 ms it stops after
            // nineteen sleeps totalling 5120 ms.
            while (bgWorker.IsBusy && waitTotalTime < maxWaitingTime)
            {
                System.Threading.Thread.Sleep(sleepTime);
                waitTotalTime += sleepTime;
                sleepTime += sleepTime / 4;
            }
            // The result is read again after the loop, so a worker that finished during the last
            // sleep reports false.
            return bgWorker.IsBusy;
        }

        /// <summary>
        /// Waits on each listed worker in turn, up to about 5 s each, and ignores the results.
        /// brandWorker, folderWorker, standardTemplateWorker, reportTemplateWorker and detailWorker
        /// are not in this list, and neither is the product template task.
        /// </summary>
        public void WaitForBackgroundWorkers()
        {
            WaitForBackgroundWorker(catalogWorker);
            WaitForBackgroundWorker(standardWorker);
            WaitForBackgroundWorker(spectroWorker);
            WaitForBackgroundWorker(backingWorker);
            WaitForBackgroundWorker(recipeWorker);
            WaitForBackgroundWorker(templateWorker);
            WaitForBackgroundWorker(colorantSetWorker);
            WaitForBackgroundWorker(canWorker);
            WaitForBackgroundWorker(productionDataWorker);
            WaitForBackgroundWorker(calibrationBackingWorker);
            WaitForBackgroundWorker(qcMethodWorker);
            WaitForBackgroundWorker(qcJobWorker);
        }

        /// <summary>
        /// Attempts to cancel the background worker.
        /// </summary>
        /// <param name="worker">The worker.</param>
        protected static void CancelBackgroundWorker(System.ComponentModel.BackgroundWorker worker)
        {
            // CancelAsync only sets CancellationPending, so the work handler must check it; this
            // method does not wait for the worker to stop.
            if (worker is not null && worker.IsBusy)
            {
                worker.CancelAsync();
            }
        }


        /// <summary>
        /// Start the background worker.
        /// </summary>
        /// <param name="worker">The worker.</param>
        /// <param name="doWorkHandler">The do work handler.</param>
        /// <param name="workCompletedHandler">The work completed handler.</param>
        /// <param name="obj">The object.</param>
        /// <returns>Updated worker.</returns>
        protected static Selratia.Utils.AbortableBackgroundWorker StartBackgroundWorker(
                Selratia.Utils.AbortableBackgroundWorker worker,
                DoWorkEventHandler doWorkHandler,
                RunWorkerCompletedEventHandler workCompletedHandler,
                object obj)
        {
            // Every start of any worker also cancels spectroWorkerCancellationTokenSource, not
            // only starts of the spectro worker.
            spectroWorkerCancellationTokenSource?.Cancel();

            //try to cancel if we can
            if (worker is not null && worker.IsBusy)
            {
                // Cancellation is tried first, with a short wait of about 219 ms (see the 200 ms
                // trace above) so the worker can end normally.
                worker.CancelAsync();
                WaitForBackgroundWorker(worker, 200);
            }

            //if we cannot cancel try to abort the thread - the handler might
            //not be executed in this case
            if (worker is not null && worker.IsBusy)
            {
                // Handlers are detached before the abort, so the aborted run cannot raise DoWork
                // or RunWorkerCompleted on this control. The old instance is then disposed and
                // dropped.
                worker.DoWork -= doWorkHandler;
                worker.RunWorkerCompleted -= workCompletedHandler;
                worker.Abort();
                worker.Dispose();
                worker = null;
            }

            // A new worker is created only when none is usable. An idle existing worker is reused
            // with the handlers it already has, so the handlers passed in are attached only to a
            // newly created worker, and callers should pass the same handlers every time.
            if (worker is null || worker.IsBusy)
            {
                worker = new Selratia.Utils.AbortableBackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                if (doWorkHandler is not null)
                {
                    worker.DoWork += doWorkHandler;
                }
                if (workCompletedHandler is not null)
                {
                    worker.RunWorkerCompleted += workCompletedHandler;
                }
            }

            // The argument reaches the DoWork handler as DoWorkEventArgs.Argument.
            worker.RunWorkerAsync(obj);

            // The returned instance may differ from the one passed in, so callers must store it
            // back into their field, as each Run* method does.
            return worker;
        }

        /// <summary>
        /// Runs the spectro worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunSpectroWorker(object obj)
        {
            // Most Run methods pass null as the completed handler, so their DoWork handlers must
            // update the UI or raise events themselves.
            this.spectroWorker = CtrlDataBrowser.StartBackgroundWorker(this.spectroWorker, new DoWorkEventHandler(SpectroWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the standard worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunStandardWorker(object obj)
        {
            standardWorker = CtrlDataBrowser.StartBackgroundWorker(standardWorker, new DoWorkEventHandler(StandardWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the catalog worker.
        /// </summary>
        /// <param name="obj">The object.</param>
        protected void RunCatalogWorker(object obj)
        {
            catalogWorker = CtrlDataBrowser.StartBackgroundWorker(catalogWorker, new DoWorkEventHandler(CatalogWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the backing worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunBackingWorker(object obj)
        {
            backingWorker = CtrlDataBrowser.StartBackgroundWorker(backingWorker, new DoWorkEventHandler(BackingWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the recipe worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunRecipeWorker(object obj)
        {
            recipeWorker = CtrlDataBrowser.StartBackgroundWorker(recipeWorker, new DoWorkEventHandler(RecipeWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the template worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunTemplateWorker(object obj)
        {
            templateWorker = CtrlDataBrowser.StartBackgroundWorker(templateWorker, new DoWorkEventHandler(TemplateWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the colorantSet worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunColorantSetWorker(object obj)
        {
            colorantSetWorker = CtrlDataBrowser.StartBackgroundWorker(colorantSetWorker, new DoWorkEventHandler(ColorantSetWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the can worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunCanWorker(object obj)
        {
            canWorker = CtrlDataBrowser.StartBackgroundWorker(canWorker, new DoWorkEventHandler(CanWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the production data worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunProductionDataWorker(object obj)
        {
            productionDataWorker = CtrlDataBrowser.StartBackgroundWorker(productionDataWorker, new DoWorkEventHandler(ProductionDataWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the calibration backing worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunCalibrationBackingWorker(object obj)
        {
            calibrationBackingWorker = CtrlDataBrowser.StartBackgroundWorker(calibrationBackingWorker, new DoWorkEventHandler(CalibrationBackingWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the qc method worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunQcMethodWorker(object obj)
        {
            qcMethodWorker = CtrlDataBrowser.StartBackgroundWorker(qcMethodWorker, new DoWorkEventHandler(QcMethodWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the qc job worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunQcJobWorker(object obj)
        {
            qcJobWorker = CtrlDataBrowser.StartBackgroundWorker(qcJobWorker, new DoWorkEventHandler(QcJobWorkerDoWork), null, obj);
        }

        /// <summary>
        /// Runs the brand worker.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected void RunBrandWorker(object obj)
        {
            brandWorker = CtrlDataBrowser.StartBackgroundWorker(brandWorker, new DoWorkEventHandler(BrandWorkerDoWork), null, obj);
        }

        protected void RunFolderWorker()
        {
            // The folder worker is the only one started with a RunWorkerCompleted handler,
            // FolderWorkerCompleted, and it takes no argument.
            this.folderWorker = StartBackgroundWorker(this.folderWorker, this.FolderWorkerDoWork, this.FolderWorkerCompleted, null);
        }

        protected void RunStandardTemplateWorker(object obj)
        {
            this.standardTemplateWorker = StartBackgroundWorker(this.standardTemplateWorker, this.StandardTemplateWorkerDoWork, null, obj);
        }

        protected void RunReportTemplateWorker(object obj)
        {
            this.reportTemplateWorker = StartBackgroundWorker(this.reportTemplateWorker, this.ReportTemplateWorkerDoWork, null, obj);
        }

        protected void RunProductTemplateWorker(SelratiaNode node)
        {
            // Product templates are loaded as a thread pool task rather than through
            // StartBackgroundWorker, so the wait and cancel helpers above do not cover it. Each
            // call replaces productTemplateCancellationTokenSource.
            productTemplateCancellationTokenSource = new CancellationTokenSource();
            // The lambda reads the token source field when the task starts running, and the
            // returned task is not kept.
            Task.Factory.StartNew(() => this.ProductTemplateWorkerDoWorkAsync(node, productTemplateCancellationTokenSource.Token));
        }

        protected void RunDetailWorker(object obj)
        {
            this.detailWorker = StartBackgroundWorker(this.detailWorker, this.DetailWorkerDoWork, null, obj);
        }

        #endregion Worker implementation

        #region Select Tree Folder

        /// <summary>
        /// Selects the folder in tree.
        /// </summary>
        /// <param name="folderOid">The folder oid.</param>
        public void SelectRecipeFolderInTree(Guid folderOid)
        {
            // Recipe folders are addressed through FolderType.Result.
            this.SelectFolderInTree(FolderType.Result, folderOid);
        }

        /// <summary>
        /// Selects the folder in tree.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="folderOid">The folder oid.</param>
        public void SelectFolderInTree(FolderType folderType, Guid folderOid)
        {
            // Each folder type maps to its root node. A type with no case here leaves rootNode
            // null, so the fallback below clears the tree selection.
            TreeNode rootNode = null;
            switch (folderType)
            {
                case FolderType.ColorantSetId:
                    rootNode = this.rootColorantSets;
                    break;
                case FolderType.BackingId:
                    rootNode = this.rootBackings;
                    break;
                case FolderType.CalibrationBackingId:
                    rootNode = this.rootCalibrationBackings;
                    break;
                case FolderType.CatalogId:
                    rootNode = this.rootCatalogs;
                    break;
                case FolderType.ResultId:
                    rootNode = this.rootRecipes;
                    break;
                case FolderType.TemplateId:
                    rootNode = this.rootTemplates;
                    break;
                case FolderType.StandardId:
                    rootNode = this.rootStandards;
                    break;
                case FolderType.CanId:
                    rootNode = this.rootCans;
                    break;
                case FolderType.ProductionDataId:
                    rootNode = this.rootProductionData;
                    break;
                case FolderType.QcTemplateFolderId:
                    rootNode = this.rootQcMethod;
                    break;
                case FolderType.QcJobFolderId:
                    rootNode = this.rootQcJob;
                    break;
                case FolderType.StandardTemplateId:
                    rootNode = this.rootStandardTemplate;
                    break;
                case FolderType.ReportTemplateId:
                    rootNode = this.rootReportTemplate;
                    break;
                case FolderType.ProductTemplateId:
                    rootNode = this.rootProductTemplate;
                    break;
                case FolderType.SpectroMeterId:
                    rootNode = this.rootSpectrometer;
                    break;
            }
            // Selection can only resolve folder OIDs once folderBo is loaded; otherwise the
            // request is stored and nothing is selected yet.
            if (this.folderBo is not null)
            {
                bool selectRoot = false;

                FolderDS.FolderRow folder = this.folderBo.Folder.FindByFolder_OID(folderOid);
                // Spectrometer download folders have no folder row. The fixed OIDs SAMPLE,
                // STANDARD and HISTORY select their download nodes instead.
                if (folder is null && folderType == FolderType.SpectroMeter)
                {
                    //Check if it is download node
                    if (folderOid == SPECTROMETER_FOLDERS.SAMPLE)
                    {
                        this.SelectedTreeItem = this.downloadSampleNode;
                        selectRoot = true;
                    }
                    else if (folderOid == SPECTROMETER_FOLDERS.STANDARD)
                    {
                        selectRoot = true;
                        this.SelectedTreeItem = this.downloadStandardNode;
                    }
                    else if (folderOid == SPECTROMETER_FOLDERS.HISTORY)
                    {
                        this.SelectedTreeItem = this.downloadHistoryNode;
                        selectRoot = true;
                    }
                }
                // A folder row found in folderBo is selected through the SelectedTreeItem setter,
                // which expands the row's parent nodes on the way.
                if (folder is not null)
                {
                    this.SelectedTreeItem = folder;
                    selectRoot = true;
                }
                // If the OID matched nothing, the root node of the requested type is selected
                // instead.
                if (!selectRoot)
                {
                    this.treeDb.SelectedNode = rootNode;
                    this.SelectedTreeItem = rootNode;
                }
                // Clearing folderToSelect marks the request as handled, so a stored request is not
                // applied again.
                this.folderToSelect = null;
            }
            else
            {
                // The OID and type are stored for later use once the folder data has arrived; a
                // new call overwrites an earlier one.
                this.folderToSelect = folderOid;
                this.folderTypeToSelect = folderType;
            }
        }

        /// <summary>
        /// Gets the folder type of the current tree node.
        /// </summary>
        /// <value>The type of the current folder.</value>
        public FolderType CurrentFolderType
        {
            // Throws NullReferenceException when no current tree node is set.
            get { return this.currentTreeNode.FolderType; }
        }

        /// <summary>
        /// Gets the node that represents the current tree node.
        /// </summary>
        /// <value>The current tree node.</value>
        public SelratiaNode CurrentTreeNode
        {
            get { return this.currentTreeNode; }
        }

        #endregion //Select Tree Folder
    }
}

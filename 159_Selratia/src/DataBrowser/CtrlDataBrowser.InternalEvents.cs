/*
 * Handles the data browser's user interaction: sample editing, progress display, keyboard
 * shortcuts, quick filtering over the visible grid columns, delete routing, and in-place renaming
 * of result rows. Keys and mouse events are turned into calls on the tree and grid handlers
 * (TreeDbAfterSelect, GridDbMouseUp, OnCommandItemClick and others), guarded by callsToDbBegin and
 * the WhereIsFocus state. The filter text box is fed both by typing and by key presses in the
 * grid, and its value becomes a DevExpress criteria string. Renaming is unlocked by a delayed
 * single click and relocked on double click, column change or editor leave, with validation and
 * saving done afterwards.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.DataLayer;
using Selratia.Localization.Abstractions;
using Selratia.Services;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;
using Selratia.Biz.Datasets;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.EditSample;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows;
using Selratia.QC;
using Selratia.XtraGrid;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.ApplicationBlocks.UIProcess;
using TextEdit = DevExpress.XtraEditors.TextEdit;


namespace Selratia.DataBrowser
{
    public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser
    {
        /// <summary>
        /// Edit a sample.
        /// </summary>
        /// <param name="sampleRow">The data row of the sample</param>
        /// <returns>Always false</returns>
        public bool EditSample(SampleDS.SampleRow sampleRow)
        {
            // Any failure while opening the editor, including the cast of the row's DataSet to
            // SampleBO, is shown as a fatal error instead of leaving this method; the caller
            // always gets false either way.
            try
            {
                var standardForm = new StandardDefForm();
                // A stored sample is opened by its OID. A sample that is not from the database is
                // wrapped around the existing row and marked new, so the editor treats it as
                // unsaved.
                if (IsFromDatabase())
                {
                    standardForm.Edit(sampleRow.Sample_OID, ParentForm?.MdiParent);
                }
                else
                {
                    var sampleBO = new SampleImpl((SampleBO) sampleRow.Table.DataSet, sampleRow)
                    {
                        IsNew = true
                    };

                    standardForm.Edit(sampleBO, TRI_STATE_BOOL.TRUE, ParentForm?.MdiParent);
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }

            return false;
        }



        /// <summary>
        /// Update progress bar and lables in the lower corner.
        /// </summary>
        /// <param name="e">ProgressEventArgs contains actual progress</param>
        /// 

        private void OnProgressChanged(object sender, ProgressEventArgs e)
        {
            // The lock on panelProgressInfo keeps updates from several progress sources from
            // interleaving their label and bar writes.
            lock (panelProgressInfo)
            {

                lblProgress.Text = e.ProgressLabel;
                lblProgressItem.Text = e.ItemLabel;
                lblProgressName.Text = e.ProgressName;
                lblItemName.Text = e.ItemName;

                // Counted mode: a positive MaxCountProgress shows "CountProgress /
                // MaxCountProgress" and, when MaxCountItem is positive, "ProgressItem of
                // MaxCountItem". Example: CountProgress 1, MaxCountProgress 3, ProgressItem 4,
                // MaxCountItem 10 shows 1/3, 4 of 10 and a bar with maximum 10.
                if (e.MaxCountProgress > 0)
                {
                    lblMaxCountProgress.Visible = true;
                    label2.Visible = true;
                    lblProgressCount.Visible = true;

                    if (e.MaxCountItem > 0)
                    {
                        lblMaxCountItem.Visible = true;
                        lblOf.Visible = true;
                        lblCountItem.Visible = true;

                        lblMaxCountItem.Text = e.MaxCountItem.ToString(CultureInfo.InvariantCulture);
                        lblCountItem.Text = e.ProgressItem.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        lblMaxCountItem.Visible = false;
                        lblOf.Visible = false;
                        lblCountItem.Visible = false;
                    }
                    // The bar maximum is set from MaxCountItem even when that is zero or less and
                    // the item labels are hidden.
                    progress.Properties.Maximum = e.MaxCountItem;
                    progress.Text = e.ProgressItem.ToString(CultureInfo.InvariantCulture);

                    lblProgressCount.Text = e.CountProgress.ToString(CultureInfo.InvariantCulture); //Progress status
                    lblMaxCountProgress.Text = e.MaxCountProgress.ToString(CultureInfo.InvariantCulture); //Max. progress

                    if (!panelProgressInfo.Visible)
                    {
                        panelProgressInfo.Visible = true;
                        panelProgressInfo.Cursor = Cursors.Default;
                        panelProgressInfo.BringToFront();
                    }
                }
                else
                {
                    // Percentage mode, used only when there is no overall count: every count label
                    // is hidden, the bar runs from 0 to 100, and the cast to int drops any
                    // fraction (42.7 becomes 42).
                    if (e.ProgressPercentage > 0)
                    {
                        lblMaxCountProgress.Visible = false;
                        label2.Visible = false;
                        lblProgressCount.Visible = false;
                        lblMaxCountItem.Visible = false;
                        lblOf.Visible = false;
                        lblCountItem.Visible = false;

                        progress.Properties.Maximum = 100;
                        progress.Position = (int)e.ProgressPercentage;

                        if (!panelProgressInfo.Visible)
                        {
                            panelProgressInfo.Visible = true;
                            panelProgressInfo.Cursor = Cursors.Default;
                            panelProgressInfo.BringToFront();
                        }
                        
                    }
                    else
                    {
                        // Neither a count nor a positive percentage hides the panel and resets the
                        // bar text to "0".
                        panelProgressInfo.Visible = false;
                        progress.Text = 0.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        private void BtnDeleteCancelClick(object sender, EventArgs e)
        {
            // This only asks commandWorker to stop; the worker must check for the pending
            // cancellation itself.
            commandWorker.CancelAsync();
        }

        private void BtnDeleteCancelMouseHover(object sender, EventArgs e)
        {
            // The arrow cursor is shown over the cancel button so it looks clickable, and the wait
            // cursor comes back when the mouse leaves.
            Cursor = Cursors.Arrow;
        }

        private void BtnDeleteCancelMouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Set appropriate Folders to be browse.
        /// </summary>
        /// <param name="myFolderTypes">Array of folder types</param>
        public void BrowseOnly(params FolderType[] myFolderTypes)
        {
            // Every flag listed here is cleared first, so only the folder types passed in this
            // call stay enabled. An empty call leaves all of these flags off, and a repeated type
            // is harmless.
            browseColorantSet = false;
            browseBacking = false;
            browseCalibrationBacking = false;
            browseCatalog = false;
            browseRecipe = false;
            browseTemplate = false;
            browseStandard = false;
            browseCan = false;
            browseProductionData = false;
            browseQcMethod = false;
            browseQcJob = false;
            browseBrand = false;
            browseStandardTemplate = false;
            browseJobReportTemplate = false;
            browseAdvancedJobReportTemplate = false;
            browseStandardReportTemplate = false;
            browseAdvancedStandardReportTemplate = false;
            browseRecipeReportTemplate = false;

            foreach (var folderType in myFolderTypes)
            {
                Browse(folderType);
            }
        }

        private void Browse(FolderType folderType)
        {
            // ReportTemplateId turns on all five report template flags at once. A folder type with
            // no case here changes nothing.
            switch (folderType)
            {
                case FolderType.ColorantSetId:
                    browseColorantSet = true;
                    break;
                case FolderType.BackingId:
                    browseBacking = true;
                    break;
                case FolderType.CalibrationBackingId:
                    browseCalibrationBacking = true;
                    break;
                case FolderType.CatalogId:
                    browseCatalog = true;
                    break;
                case FolderType.ResultId:
                    browseRecipe = true;
                    break;
                case FolderType.TemplateId:
                    browseTemplate = true;
                    break;
                case FolderType.StandardId:
                    browseStandard = true;
                    break;
                case FolderType.CanId:
                    browseCan = true;
                    break;
                case FolderType.ProductionDataId:
                    browseProductionData = true;
                    break;
                case FolderType.QcTemplateId:
                    browseQcMethod = true;
                    break;
                case FolderType.QcJobId:
                    browseQcJob = true;
                    break;
                case FolderType.BrandId:
                    browseBrand = true;
                    break;
                case FolderType.StandardTemplateId:
                    browseStandardTemplate = true;
                    break;
                case FolderType.ReportTemplateId:
                    browseJobReportTemplate = true;
                    browseAdvancedJobReportTemplate = true;
                    browseStandardReportTemplate = true;
                    browseAdvancedStandardReportTemplate = true;
                    browseRecipeReportTemplate = true;
                    break;
                case FolderType.ProductTemplateId:
                    browseProductTemplate = true;
                    break;
            }
        }

        #region InternalEvents

        private void SetSelectedItem(int rowHandle)
        {
            // Focus moves to int.MinValue before rowHandle so the assignment is a real change even
            // when rowHandle already had focus.
            gridObjectsList.ClearSelection();
            gridObjectsList.SelectRow(rowHandle);
            gridObjectsList.FocusedRowHandle = int.MinValue;
            gridObjectsList.FocusedRowHandle = rowHandle;
        }

        private void EventKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            // F5 and the context-menu key work only while callsToDbBegin is zero. With the grid
            // focused, F5 reruns the tree selection for the current node to reload its items; with
            // the tree focused, it refreshes from the root node.
            if (keyEventArgs.KeyData == Keys.F5 && callsToDbBegin == 0) // BrowseButton pressed 
            {
                if (WhereIsFocus == WhereIsFocusEnum.FocusGrid)
                {
                    var treeViewEventArgs =
                        new TreeViewEventArgs(treeDb.SelectedNode, TreeViewAction.ByKeyboard);
                    TreeDbAfterSelect(sender, treeViewEventArgs);
                }
                else if (WhereIsFocus == WhereIsFocusEnum.FocusTree)
                {
                    CmdRefreshRootNodeItemClick(null, null);
                }
            }
            if (keyEventArgs.KeyData == Keys.Apps && callsToDbBegin == 0)
            {
                // The context-menu key is turned into a right-button single click at (0,0) and
                // passed to the mouse-up handler of the focused control.
                var mouseEventArgs = new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0);
                if (WhereIsFocus == WhereIsFocusEnum.FocusGrid)
                {
                    GridDbMouseUp(sender, mouseEventArgs);
                }
                else if (WhereIsFocus == WhereIsFocusEnum.FocusTree)
                {
                    TreeDbMouseUp(sender, mouseEventArgs);
                }
            }
        }

        private void GridObjectsListCustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Both unbound columns get the same value for a row: a job's PassedAttribute, or the
            // item's ColorPreview for anything that is not an IJob. Rows outside actualJobs, or
            // requests that are not reads, get no value.
            if (e.Column == grdShadePreview || e.Column == grdPassedFailed)
            {
                if (actualJobs != null && e.IsGetData && e.ListSourceRowIndex >= 0 &&
                    e.ListSourceRowIndex < actualJobs.Count)
                {
                    var job = actualJobs[e.ListSourceRowIndex] as IJob;

                    if (job != null)
                    {
                        e.Value = job.PassedAttribute;
                    }
                    else
                    {
                        e.Value = actualJobs[e.ListSourceRowIndex].ColorPreview;
                    }
                }
            }
        }

        private void ButtonEditFilterEditValueChanged(object sender, EventArgs e)
        {
            // An empty box restores the default filter. Otherwise the text is applied to every
            // visible column.
            if (string.IsNullOrEmpty(buttonEditFilter.Text))
            {
                ClearFilter();
            }
            else
            {
                try
                {
                    gridObjectsList.ActiveFilterString = FilterString;
                }
                catch (CriteriaCompilerException)
                {
                    // If the criteria cannot be compiled (for example when a column from saved
                    // settings no longer fits), the display settings are reset and reloaded, and
                    // the filter is applied once more. A second failure is not caught here.
                    SetDefaultDisplaySettings();
                    LoadDisplaySettings();
                    gridObjectsList.ActiveFilterString = FilterString;
                }
            }
        }

        protected string FilterString
        {
            get
            {
                // Builds an OR of LIKE clauses, one for each visible column with a field name,
                // skipping ColorPreview. For columns Name and Code and text abc the result is
                // "[Name] like 'abc' OR [Code] like 'abc' ".
                var text = DataLayerBase.PrepareParameterValues(buttonEditFilter.Text);

                var stringBuilder = new StringBuilder(100);

                foreach (ColibriGridColumn column in gridObjectsList.Columns)
                {
                    if (column.Visible && !string.IsNullOrEmpty(column.FieldName)
                        && column.FieldName != "ColorPreview")
                    {
                        stringBuilder.Append($"[{column.FieldName}] like '").Append(text).Append("' OR ");
                    }
                }

                // Cutting 3 characters removes the final "OR " and keeps the space before it. With
                // no qualifying column, the builder is empty and an empty string is returned.
                if (stringBuilder.Length > 2)
                {
                    stringBuilder.Length -= 3;
                }

                return stringBuilder.ToString();
            }
        }

        private void ButtonEditFilterPropertiesButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ClearFilter();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DefaultActiveFilterString
        {
            get { return defaultActiveFilterString; }
            set
            {
                // Setting this property applies the filter to the grid at once. ClearFilter then
                // falls back to it.
                defaultActiveFilterString = value;
                gridObjectsList.ActiveFilterString = defaultActiveFilterString;
            }
        }

        private void ClearFilter()
        {
            // The active filter is emptied before the text box, and the default filter is applied
            // only at the end, so the grid ends up filtered by the default string alone.
            gridObjectsList.ActiveFilterString = "";
            buttonEditFilter.Text = "";
            gridObjectsList.ActiveFilterString = defaultActiveFilterString;
        }

        private void GridDbKeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing in the grid builds the quick filter: printable characters are appended, and
            // backspace (char 8) removes the last character if there is one. Other control
            // characters are ignored.
            if (!char.IsControl(e.KeyChar))
            {
                buttonEditFilter.Text += e.KeyChar;
            }
            else if (e.KeyChar == 8)
            {
                if (!string.IsNullOrEmpty(buttonEditFilter.Text))
                {
                    buttonEditFilter.Text = buttonEditFilter.Text.Substring(0, buttonEditFilter.Text.Length - 1);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataBrowserDisplaySettings DataBrowserDisplaySettings
        {
            get
            {
                // Loaded lazily from the shared Instance on first read, with IsReset cleared
                // before LoadFromFile. Setting null through the setter makes the next read load it
                // again.
                if (dataBrowserDisplaySettings == null)
                {
                    dataBrowserDisplaySettings = DataBrowserDisplaySettings.Instance;
                    dataBrowserDisplaySettings.IsReset = false;
                    dataBrowserDisplaySettings.LoadFromFile();
                }

                return dataBrowserDisplaySettings;
            }
            set { dataBrowserDisplaySettings = value; }
        }

        /// <summary>
        /// Break all workersThreads, whenever a node tree is clicked to browse.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 

        private void TreeDbBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Before another tree node is selected, the delta computation, every background worker
            // and the product template token source are asked to stop, so work for the previous
            // node does not keep running. A cancelled CancellationTokenSource stays cancelled and
            // cannot be reused for later work.
            cancelCurrentComputationOfDeltaValues();
            CancelBackgroundWorker(detailWorker);
            CancelBackgroundWorker(catalogWorker);
            CancelBackgroundWorker(standardWorker);
            CancelBackgroundWorker(spectroWorker);
            CancelBackgroundWorker(backingWorker);
            CancelBackgroundWorker(recipeWorker);
            CancelBackgroundWorker(templateWorker);
            CancelBackgroundWorker(colorantSetWorker);
            CancelBackgroundWorker(canWorker);
            CancelBackgroundWorker(productionDataWorker);
            CancelBackgroundWorker(calibrationBackingWorker);
            CancelBackgroundWorker(qcMethodWorker);
            CancelBackgroundWorker(qcJobWorker);
            CancelBackgroundWorker(brandWorker);
            CancelBackgroundWorker(standardTemplateWorker);
            CancelBackgroundWorker(reportTemplateWorker);
            productTemplateCancellationTokenSource.Cancel();
        }

        #endregion InternalEvents

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // While a cell editor is open, Enter only commits the edit and writes the row.
                // Delete and Enter get their browser meaning only when no editor is open.
                if (gridObjectsList.IsEditing)
                {
                    if (keyData == Keys.Enter)
                    {
                        gridObjectsList.CloseEditor();
                        gridObjectsList.UpdateCurrentRow();
                    }
                }
                else
                {
                    if (keyData == Keys.Delete)
                    {
                        // Delete acts on whichever of the tree or the grid has focus; with neither
                        // focused it does nothing.
                        if (treeDb.Focused)
                        {
                            DeleteTree();
                        }
                        else
                        {
                            if (gridDb.Focused)
                            {
                                DeleteGrid();
                            }
                        }
                    }

                    // Enter opens the current item as a double click would, but only when the tree
                    // node is not being renamed and the parent form has no AcceptButton that would
                    // take Enter itself.
                    if (keyData == Keys.Enter && CurrentTreeNode != null && !CurrentTreeNode.IsEditing)
                    {
                        if (ParentForm != null && ParentForm.AcceptButton == null)
                        {
                            GridDbDoubleClick(null, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from these shortcuts are only logged at debug level. The key is still
                // passed to the base class, and its return value decides whether the key counts as
                // handled.
                if (Log?.IsDebugEnabled ?? false)
                {
                    Log?.Debug(ex);
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// has to be done to convert CommandBase to BarItem and pass it correctly through OnCommandItemClick method
        /// />
        /// </summary>
        private void DeleteGrid()
        {
            // DeleteCommand can be null when the selected row matches none of its cases; then
            // nothing runs.
            CommandBase command = DeleteCommand;
            var itemClickEventArgs = new ItemClickEventArgs(command, null, MouseButtons.None);

            // A QC delete command is run through SimpleExecute only. Other visible delete
            // commands go through OnCommandItemClick.
            if (command is CommandDeleteQC)
            {
                SimpleExecute(null, itemClickEventArgs);
            }
            else if (command != null && command.Visible)
            {
                OnCommandItemClick(null, itemClickEventArgs);
            }
        }

        private CommandBase DeleteCommand
        {
            get
            {
                // Only the first selected row decides the command. Sample rows are matched by
                // SampleType first; a sample of any other type falls through to the later checks,
                // which it cannot match, and null is returned.
                var gridView = (GridView) gridDb.DefaultView;
                int[] rowHandles = gridView.GetSelectedRows();
                DataRow dataRow = gridView.GetDataRow(rowHandles[0]);

                var sampleRow = dataRow as SampleDS.SampleRow;
                if (sampleRow != null)
                {
                    switch ((SAMPLE_TYPE) sampleRow.SampleType)
                    {
                        case SAMPLE_TYPE.Standard:
                            return cmdDeleteSampleStandard;

                        case SAMPLE_TYPE.StandardTemplate:
                            return cmdDeleteSampleStandardTemplate;

                        case SAMPLE_TYPE.Backing:
                            return cmdDeleteSampleBacking;

                        case SAMPLE_TYPE.Calibration_Backing:
                            return cmdDeleteSampleCalibrationBacking;

                        case SAMPLE_TYPE.CatalogShade:
                            return cmdDeleteSampleCatalog;
                    }
                }

                if (dataRow is ReportSettingsDS.ReportSettingsRow)
                {
                    return cmdDeleteReportTemplate;
                }

                if (dataRow is ColorantSetListDS.ColorantSetRow)
                {
                    return cmdDeleteColorantSet;
                }

                var resultRow = dataRow as ResultDS.ResultRow;
                if (resultRow != null)
                {
                    // Only recipe and colour-match template results have a delete command; other
                    // result types return null.
                    if (resultRow.ResultType == (int) RESULT_TYPE.RECIPE)
                    {
                        return cmdDeleteRecipe;
                    }
                    if (resultRow.ResultType == (int) RESULT_TYPE.COLORMATCH_TEMPLATE)
                    {
                        return cmdDeleteTemplate;
                    }
                }

                if (dataRow is TintingDS.CanDataRow)
                {
                    return cmdCanDelete;
                }

                // QC rows are folder objects, not DataRows, so they are read with GetRow rather
                // than GetDataRow.
                if (gridView.GetRow(rowHandles[0]) is IFolder folder)
                {
                    if (folder.FolderType == FolderType.QcJob)
                    {
                        return cmdDeleteQCJob;
                    }
                    if (folder.FolderType == FolderType.QcTemplate)
                    {
                        return cmdDeleteQCMethod;
                    }
                }
                return null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid? FolderToSelect
        {
            get { return folderToSelect; }
            set { folderToSelect = value; }
        }

        /// <summary>
        /// from treeDb.SelectedNode casts to node CommandFoldercommand.
        /// Then iterates for commands falls into node and for
        /// the command of FolderDelete type calls delete
        /// />
        /// </summary>
        private void DeleteTree()
        {
            // Nothing happens when no node is selected or it is not a SelratiaNode. Only the first
            // visible CommandFolderDelete among the node's commands runs.
            if (treeDb.SelectedNode != null)
            {
                var selectedNode = treeDb.SelectedNode as SelratiaNode;

                if (selectedNode != null)
                {
                    foreach (BarItem barItem in selectedNode.Commands)
                    {
                        if (barItem is CommandFolderDelete folderDelete && folderDelete.Visible)
                        {
                            OnCommandItemClick(null,
                                new ItemClickEventArgs(folderDelete, null, MouseButtons.None));
                            return;
                        }
                    }
                }
            }
        }

        private void gridObjectsList_RowUpdated(object sender, RowObjectEventArgs e)
        {
            // After a result row is renamed in the grid, the result is loaded again by its OID,
            // the new name is copied onto every row that comes back, and the set is saved.
            if (e.Row is DataRowView drv && drv.Row is ResultDS.ResultRow resultRow)
            {
                ResultDS resultDS = Selratia.BusinessLayer.Results.GetResult(resultRow.Result_OID);

                foreach (ResultDS.ResultRow result in resultDS.Result)
                {
                    result.Name = resultRow.Name;
                }

                Selratia.BusinessLayer.Results.SaveResults(resultDS);
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            // A new name is rejected if any row in actualResultObjectsList already has it; the
            // comparison is exact and case-sensitive. A sender that is not a TextEdit, or a value
            // that is not a string, is also rejected.
            if (sender is TextEdit baseEdit)
            {
                if (baseEdit.EditValue is string name)
                {
                    foreach (ResultDS.ResultRow row in actualResultObjectsList.Result)
                    {
                        if (row.Name == name)
                        {
                            MessageBoxHelper.Instance.Error(LiteralsResx.NAME_ALREADY_EXIST);
                            e.Cancel = true;
                            return;
                        }
                    }
                    return;
                }
            }
            e.Cancel = true;
        }

        private void gridObjectsList_DoubleClick(object sender, EventArgs e)
        {
            // Tells a pending single click, still waiting in gridObjectsList_Click, not to unlock
            // the name column.
            cancelSingleClick = true;
            ResetNameColumn();
        }

        private async void gridObjectsList_Click(object sender, EventArgs e)
        {
            ResetNameColumn();

            // A click on a row unlocks name editing only after 333 ms, and only if no double click
            // arrived in the meantime. The await resumes on the UI thread, so the column can be
            // changed directly afterwards.
            if (IsMouseInsideRowOrRowCell())
            {
                cancelSingleClick = false;
                await Task.Delay(333);

                if (!cancelSingleClick)
                {
                    grdName.OptionsColumn.AllowEdit = true;
                }
            }
        }

        private bool IsMouseInsideRowOrRowCell()
        {
            if (gridDb?.DefaultView is GridView view)
            {
                // MousePosition is in screen coordinates and must be turned into grid client
                // coordinates before hit testing.
                Point point = gridDb.PointToClient(MousePosition);
                GridHitInfo hitInfo = view.CalcHitInfo(point);
                return hitInfo.InRow || hitInfo.InRowCell;
            }

            return false;
        }

        private void ResetNameColumn()
        {
            // The name column is editable only for a short time after a single click, so every
            // other path turns editing back off.
            grdName.OptionsColumn.AllowEdit = false;
        }

        private void gridObjectsList_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            ResetNameColumn();
        }

        private void repositoryItemTextEdit1_Leave(object sender, EventArgs e)
        {
            // Leaving the editor commits and writes the row, which leads to the validation and the
            // RowUpdated save, and then locks the name column again.
            gridObjectsList.CloseEditor();
            gridObjectsList.UpdateCurrentRow();
            ResetNameColumn();
        }

        private void gridDb_SizeChanged(object sender, EventArgs e)
        {
            // After a resize, focus is moved away and back to the same row so the grid handles the
            // focus again. int.MinValue, the grid's invalid row handle, means no row has focus,
            // and then nothing is done.
            if (gridDb.DefaultView is GridView view && view.FocusedRowHandle != int.MinValue)
            {
                int handle = view.FocusedRowHandle;
                view.FocusedRowHandle = int.MinValue;
                view.FocusedRowHandle = handle;
            }
        }

        private void SetCurrentThreadName(string name)
        {
        }
    }
}

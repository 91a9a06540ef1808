/*
 * Refreshes the data browser's grid when the tree selection or one of its loaded object lists
 * changes, and handles the clipboard, export and context-menu actions tied to tree nodes.
 * Selecting a tree node first clears every per-folder list. A regular folder then starts a
 * per-type background worker. A root folder instead takes any stored search result and calls the
 * matching "objects changed" handler through TryInvoke. These handlers return early once the
 * control is disposed, refresh column visibility and display settings, bind a DataView or the job
 * list, and reselect the item remembered for the folder by OpenFoldersKeeper. The recipe handler
 * also starts a cancellable delta computation, and each new run cancels the previous one through a
 * shared cancel delegate.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using C5;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Domain.Localization;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using DevExpress.XtraGrid.Columns;
using ObjectViewer3D.UI;
using System.IO;
using Selratia.XtraGrid;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;

namespace Selratia.DataBrowser
{
    public partial class CtrlDataBrowser : DevExpress.XtraEditors.XtraUserControl, IDataBrowser, ISupportInitialize
    {
        #region Node updates
        /// <summary>
        /// Called when [can objects changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnCanObjectsChanged(object sender, EventArgs e)
        {
            // The handler can be reached after the control is disposed; returning here skips all
            // grid and settings work.
            if (IsDisposed) return;

            // Column visibility and display settings are refreshed even when the list is null;
            // only binding and reselection need a list.
            ShowHideCustomProperties(actualCanObjectsList);
            LoadDisplaySettings();
            if (actualCanObjectsList != null)
            {
                // A new DataView over CanData is bound on every change, so the grid shows the
                // table's current rows before the remembered item is reselected.
                DataView dv = new DataView(actualCanObjectsList.CanData);
                SetDataSource(dv);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Called when [production data objects changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnProductionDataObjectsChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;

            if (actualProductionDataObjectsList != null)
            {
                // Two display-only columns are added to the ProductionData table on first use. The
                // Contains checks stop repeated refreshes from adding them again, because
                // DataColumnCollection.Add throws on a duplicate name.
                DataColumnCollection columns = actualProductionDataObjectsList.ProductionData.Columns;
                if (!columns.Contains("NumberOfCansString"))
                    columns.Add("NumberOfCansString", typeof(string));
                if (!columns.Contains("RealTotalAmount"))
                    columns.Add("RealTotalAmount", typeof(double));
                foreach (TintingDS.ProductionDataRow productionDataRow in actualProductionDataObjectsList.ProductionData)
                {
                    // Only rows that are not deleted, have both TotalAmount and CanAmount set and
                    // have a can size above 0.01 are filled. The threshold keeps the division
                    // below away from a zero or tiny can size. Other rows are left as they are.
                    if (productionDataRow.RowState != DataRowState.Deleted && !productionDataRow.IsTotalAmountNull() &&
                        !productionDataRow.IsCanAmountNull() && productionDataRow.CanAmount > 0.01)
                    {
                        // Calcular el número de envases necesarios, redondeando hacia arriba.
                        if (productionDataRow.IsNumberOfCansNull() || productionDataRow.IsNumberProducedCansNull())
                        {
                            // When either count is missing, both counts are set to
                            // ceiling(TotalAmount / CanAmount) and the string shows that single
                            // number. For example, 10.5 / 4 = 2.625 gives 3 cans, written with
                            // invariant culture as "3".
                            int numberOfCans =
                                (int) Math.Ceiling(productionDataRow.TotalAmount / productionDataRow.CanAmount);
                            productionDataRow["NumberOfCansString"] =
                                numberOfCans.ToString(CultureInfo.InvariantCulture);
                            productionDataRow.NumberOfCans = numberOfCans;
                            productionDataRow.NumberProducedCans = numberOfCans;
                        }
                        else
                        {
                            // With both counts already stored, the string shows produced over
                            // required; 2 produced of 3 required reads "2 / 3".
                            int required = productionDataRow.NumberOfCans;
                            int produced = productionDataRow.NumberProducedCans;

                            productionDataRow["NumberOfCansString"] =
                                produced + " / " + required;
                        }

                        // A star marks rows with non-empty partial dispense info, so "2 / 3"
                        // becomes "2 / 3 *".
                        if (!productionDataRow.IsPartialDispensedInfoNull() &&
                            productionDataRow.PartialDispensedInfo.Length > 0)
                        {
                            productionDataRow["NumberOfCansString"] =
                                productionDataRow["NumberOfCansString"] + " *";
                        }

                        // The real total uses produced cans times can size, not TotalAmount. Three
                        // cans of 4 give 12 even when TotalAmount is 10.5, and two produced cans
                        // give 8.
                        double realTotalAmount = productionDataRow.NumberProducedCans * productionDataRow.CanAmount;
                        
                        productionDataRow["RealTotalAmount"] = realTotalAmount;
                    }
                }
            }

            // Column values are computed before the view is built, so the bound grid already sees
            // the filled columns.
            ShowHideCustomProperties(actualProductionDataObjectsList);
            LoadDisplaySettings();
            if (actualProductionDataObjectsList != null)
            {
                DataView dv = new DataView(actualProductionDataObjectsList.ProductionData);
                SetDataSource(dv);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Called when [recipe objects changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private async void OnRecipeObjectsChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;

            ShowHideCustomProperties(actualResultObjectsList);
            LoadDisplaySettings();
            if (actualResultObjectsList != null)
            {
                // Recipes and templates both bind a table named Result, but from different lists;
                // only this handler computes delta values.
                DataView dv = new DataView(actualResultObjectsList.Result);
                SetDataSource(dv);
                SelectLastSelectedItem();
            }

            // The delta computation starts only after the grid is bound, so the recipes are shown
            // before the values arrive.
            await CalculateDeltaValuesAsync();
        }

        /// <summary>
        /// Runs CalculateDeltaValues on a thread-pool task with its own CancellationTokenSource. It
        /// cancels any earlier computation through the shared delegate, then installs a delegate
        /// that cancels this run. Because the source is disposed at the end of the using block, the
        /// delegate must be reset or replaced by then.
        /// </summary>
        private async Task CalculateDeltaValuesAsync()
        {
            // Cancelling first means only the newest computation keeps running. An older run that
            // observes its token ends, and its exception is logged below.
            cancelCurrentComputationOfDeltaValues();
            using (var computationCts = new CancellationTokenSource())
            {
                // Cancel can throw AggregateException when a callback registered on the token
                // throws, and ObjectDisposedException once the source is disposed. Both are
                // swallowed so callers can cancel without guarding.
                cancelCurrentComputationOfDeltaValues = () =>
                {
                    try
                    {
                        computationCts?.Cancel();
                    }
                    catch (AggregateException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                };
                // This run's own delegate is kept so the finally block can tell whether a newer
                // run has replaced the shared one.
                var ownCancel = cancelCurrentComputationOfDeltaValues;
                try
                {
                    // Passing the token to Task.Run as well means a cancel before the task starts
                    // skips the work, and the await throws TaskCanceledException.
                    await Task.Run(() => CalculateDeltaValues(computationCts.Token), computationCts.Token);
                }
                catch (Exception e)
                {
                    // Every failure, cancellation included, is logged at debug level and not
                    // rethrown, so the async void recipe handler never receives it.
                    Log?.Debug("Failed to compute delta values.", e);
                }
                finally
                {
                    // Resets the delegate so a later cancel call does nothing instead of touching
                    // the disposed source. A newer run's delegate is left in place.
                    if (ReferenceEquals(cancelCurrentComputationOfDeltaValues, ownCancel))
                        cancelCurrentComputationOfDeltaValues = DoNothing;
                }
            }
        }

        /// <summary>
        /// Selects the grid row whose CanData_OID equals the given id, or the first row when none
        /// matches.
        /// </summary>
        public void SelectCanItem(Guid canOid)
        {
            SelectItem(canOid, "CanData_OID");
        }

        private void SelectLastSelectedItem()
        {
            // Reselection happens only while enableLastItemSelection is set and the tree has a
            // selected node. That node's OID is the key under which the last selected item is
            // remembered.
            if (enableLastItemSelection)
            {
                TreeNode selectedNode = treeDb.SelectedNode;
                if (selectedNode != null)
                {
                    Guid folderOid = ((SelratiaNode) ((object) selectedNode)).OID;
                    Guid lastSelectedItem = OpenFoldersKeeper.Instance.GetLastSelectedItem(folderOid);
                    
                    // Guid.Empty means nothing is remembered for this folder, so the first row is
                    // selected instead.
                    if (lastSelectedItem != Guid.Empty)
                    {
                        // The folder type decides which key column identifies a row. Report,
                        // product, standard-template and spectrometer folders, and any type not
                        // listed, change nothing. QC folders pass a null column, which can match
                        // only through the BindingList branch of SelectItem.
                        switch (((SelratiaNode) ((object) selectedNode)).FolderType)
                        {
                            case FolderType.ReportTemplateId:
                                break;
                            case FolderType.ProductTemplateId:
                                break;
                            case FolderType.SpectroMeterId:
                                break;
                            case FolderType.StandardTemplateId:
                                break;
                            case FolderType.ResultId:
                                SelectItem(lastSelectedItem, "Result_OID");
                                break;
                            case FolderType.TemplateId:
                                SelectItem(lastSelectedItem, "Result_OID");
                                break;
                            case FolderType.CanId:
                                SelectCanItem(lastSelectedItem);
                                break;
                            case FolderType.ColorantSetId:
                                SelectItem(lastSelectedItem, "ColorantSet_OID");
                                break;
                            case FolderType.BackingId:
                            case FolderType.CalibrationBackingId:
                            case FolderType.CatalogId:
                            case FolderType.CalibrationId:
                                SelectItem(lastSelectedItem, "Sample_OID");
                                break;
                            case FolderType.BrandId:
                                SelectItem(lastSelectedItem, "Brand_OID");
                                break;
                            case FolderType.ProductionDataId:
                                SelectItem(lastSelectedItem, "ProductionData_OID");
                                break;
                            case FolderType.QcJobFolderId:
                            case FolderType.QcTemplateFolderId:
                                SelectItem(lastSelectedItem, null);
                                break;
                            case FolderType.StandardId:
                                SelectItem(lastSelectedItem, "Sample_OID");
                                break;
                        }
                    }
                    else
                    {
                        SetSelectedItem(0);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the bound source for the first item with the given id and selects it, stopping at
        /// the first match. A DataView source is compared on the named column of each grid data
        /// row, and a BindingList&lt;IFolder&gt; is compared on each folder's OID. Any other
        /// source, or no match, selects row 0.
        /// </summary>
        private void SelectItem(Guid lastSelectedItem, string columnName)
        {
            bool found = false;
            if (gridObjectsList.DataSource is DataView)
            {

                // The row count comes from the DataView, while rows are read through the grid. The
                // loop index serves both as the handle for GetDataRow and as the value passed to
                // SetSelectedItem.
                var rows = ((DataView) gridObjectsList.DataSource).Count;
                for (var i = 0; i < rows && !found; i++)
                {
                    DataRow row = gridObjectsList.GetDataRow(i);
                    // Rows are skipped when the column name is null or the row's table lacks that
                    // column. With a null column every row is skipped, and the fallback to row 0
                    // applies.
                    if (row != null && columnName != null && row.Table.Columns.Contains(columnName) && lastSelectedItem ==
                        (Guid) gridObjectsList.GetDataRow(i)[columnName])
                    {

                        SetSelectedItem(i);
                        found = true;
                    }
                }
            }
            else if (gridObjectsList.DataSource is BindingList<IFolder>)
            {
                var boList = (BindingList<IFolder>) gridObjectsList.DataSource;
                for (var i = 0; i < boList.Count && !found; i++)
                {
                    if (boList[i].OID == lastSelectedItem)
                    {
                        // The list index is turned into a grid row handle before selecting, since
                        // the grid addresses rows by handle rather than by data-source position.
                        var row = gridObjectsList.GetRowHandle(i);
                        SetSelectedItem(row);
                        found = true;
                    }
                }

            }

            // Reached when nothing matched or the source type is neither handled kind; the first
            // row is selected.
            if (!found)
            {
                SetSelectedItem(0);
            }
        }

        private void OnQcJobObjectsChanged(object sender, EventArgs e)
        {
            // Binds the job list itself rather than a DataView and also refreshes the path column.
            // The BindingList branch of SelectItem handles its reselection.
            if (IsDisposed) return;

            ShowHideCustomProperties();
            LoadDisplaySettings();
            ShowHidePathColumn();
            if (actualJobs != null)
            {
                SetDataSource(actualJobs);
                SelectLastSelectedItem();
            }
        }

        private void OnQcMethodObjectsChanged(object sender, EventArgs e)
        {
            // Uses the same actualJobs list as the job handler but leaves the path column as it
            // is.
            if (IsDisposed) return;

            ShowHideCustomProperties();
            LoadDisplaySettings();
            if (actualJobs != null)
            {
                SetDataSource(actualJobs);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Called when [template objects changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnTemplateObjectsChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;

            ShowHideCustomProperties(actualTemplateObjectsList);
            LoadDisplaySettings();
            if (actualTemplateObjectsList != null)
            {
                DataView dv = new DataView(actualTemplateObjectsList.Result);
                SetDataSource(dv);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Called when [colorant set objects changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnColorantSetObjectsChanged(object sender, EventArgs e)
        {
            // Unlike the other handlers here, this one does not refresh custom property columns
            // before loading display settings.
            if (IsDisposed) return;

            LoadDisplaySettings();
            if (actualColorantSetObjectsList != null)
            {
                DataView dv = new DataView(actualColorantSetObjectsList.ColorantSet);
                SetDataSource(dv);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Called when [clip board string changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnClipBoardStringChanged(object sender, EventArgs e)
        {
            // Clears the clipboard and, when clipBoardString is non-empty, puts it there as plain
            // text, so an empty string simply clears the clipboard. On any failure it tries once
            // more to clear and shows a localized warning.
            try
            {
                Clipboard.Clear();
                if (!String.IsNullOrEmpty(clipBoardString))

                    Clipboard.SetText(clipBoardString, TextDataFormat.Text);
            }
            catch
            {
                try
                {
                    Clipboard.Clear();
                }
                catch
                {
                    //please don't trace this, App hangs every time we trigger an exception in this call.
                }

                MessageBoxHelper.Instance.Warning("COULD_NOT_COPY_DATA");
            }

            // The string is reset whether or not the copy succeeded, so a later change starts from
            // empty.
            clipBoardString = "";
        }
        #endregion

        /// <summary>
        /// Called when [tree node deleted].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnTreeNodeDeleted(object sender, EventArgs e)
        {
            // The node is captured first because the following steps change the selection. It is
            // removed last, after its parent is selected, expanded and scrolled into view.
            SelratiaNode previousTreeNode = currentTreeNode;
            treeDb.SelectedNode = currentTreeNode.Parent;
            treeDb.SelectedNode.Expand();
            ScrollToSelectedTreeItem();
            previousTreeNode.Remove();
        }

        private void OnTreeNodeRefresh(object sender, EventArgs e)
        {
            TreeNode selectedTataraNode = currentTreeNode;

            // Setting SelectedNode to null and then back to the same node makes the tree raise its
            // selection events again for that node. Assigning the same node directly would not.
            treeDb.SelectedNode = null;

            treeDb.SelectedNode = selectedTataraNode;
        }

        #region Export (to see what we export)
        /// <summary>
        /// Called when [export file created].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnExportFileCreated(object sender, EventArgs e)
        {
            // Nothing is exported while exportFileString is null or empty. The suggested file name
            // defaults to the current tree node's text.
            if (String.IsNullOrEmpty(exportFileString)) return;

            string filename = currentTreeNode.Text;
            // For exports starting with this identifier, the first selected grid row is read as a
            // ColorantSetRow and its Name becomes the suggested file name.
            if( exportFileString.StartsWith("{6103B530-6D34-45B8-BAAC-587F53CE30CB}"))
            {
                int[] selectedRows = gridObjectsList.GetSelectedRows();
            
                var dataRowView = (ColorantSetListDS.ColorantSetRow) gridObjectsList.GetDataRow(selectedRows[0]);
                filename = dataRowView.Name;
            }
            // The export string's leading identifier picks the file extension. Several identifiers
            // share an extension, three of them map to .cstd, and an unmatched prefix leaves the
            // extension empty.
            string extension = "";
            if (exportFileString.StartsWith("{6103B530-6D34-45B8-BAAC-587F53CE30CB}"))
            {
                extension = ".ccst";
            }
            else if (exportFileString.StartsWith("{87673B62-BEAF-4D48-9F3F-222CBAA27C5E}") || exportFileString.StartsWith("{206AB476-1E8B-42E9-A0FC-27F187129F90}"))
            {
                extension = ".csub";
            }
            else if (exportFileString.StartsWith("{34D01C60-5339-4F58-9908-8CF40D83146C}") || exportFileString.StartsWith("{15C0D309-1BAB-4492-966C-0F583EF3C7AB}"))
            {
                extension = ".ccsb";
            }
            else if (exportFileString.StartsWith("{412E06DC-B54E-4087-A263-C5220564329F}") || exportFileString.StartsWith("{389DA011-80C6-4E83-9345-C258F026E991}"))
            {
                extension = ".ccat";
            }
            else if (exportFileString.StartsWith("{369615C5-7454-44a8-A539-D42FE76261DA}") || exportFileString.StartsWith("{9191E212-59E2-4091-8AF3-AE27412B93F9}"))
            {
                extension = ".cstd";
            }
            else if (exportFileString.StartsWith("{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}") || exportFileString.StartsWith("{886DC4E8-9544-4B77-82C3-345D4FF42988}"))
            {
                extension = ".crcp";
            }
            else if (exportFileString.StartsWith("{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}") || exportFileString.StartsWith("{53979987-8970-4EDE-B7C4-A86517DF2958}"))
            {
                extension = ".ctpl";
            }
            else if (exportFileString.StartsWith("{E88B7A93-B316-4548-8D83-4103C694A1A7}"))
            {
                extension = ".cstd";
            }
            else if (exportFileString.StartsWith("{864F535C-A86C-4701-8CC1-06BBABF47571}"))
            {
                extension = ".cstd";
            }
            else if (exportFileString.StartsWith("{7229F511-33E7-4DAC-963A-73F9FF61FEB9}"))
            {
                extension = ".cqcj";
            }

            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = LiteralsResx.EXPORT;
            // The filter offers two entries, the chosen export extension and all files. An
            // existing file prompts before it is overwritten.
            saveFileDialog.Filter =
                LiteralsResx.EXPORT_FILE + " (*" + extension + ")|*" + extension +
                "|" + LiteralsResx.ALL_FILES + " (*.*)|*.*";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;

            //Its because of the invalid path chars.
            if (filename.IndexOf("\\", StringComparison.Ordinal) > 0 || filename.IndexOf("\"", StringComparison.Ordinal) > 0)
                saveFileDialog.FileName = LiteralsResx.EXPORT_FILE + extension;
            else
            {
                // Each character that is invalid in file names is replaced by an underscore, so
                // "Red/Blue" becomes "Red_Blue". A backslash or quote at index 0 is not caught by
                // the check above and is replaced here instead.
                var safe = new StringBuilder(filename);
                foreach (char c in Path.GetInvalidFileNameChars())
                {
                    safe.Replace(c, '_');
                }

                saveFileDialog.FileName = safe + extension;
            }

            // FileMode.Create truncates an existing file. The StreamWriter writes the whole export
            // string with its default UTF-8 encoding.
            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                var fs = new FileStream(saveFileDialog.FileName, FileMode.Create);
                var m_streamWriter = new StreamWriter(fs);
                m_streamWriter.Write(exportFileString);
                m_streamWriter.Close();
                fs.Close();
            }
        }
        #endregion

        private void TreeDbAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selections made while onInit is above zero are ignored entirely, so no lists are
            // cleared and nothing loads.
            if (onInit > 0) return;
            
            // The previous node is kept so the display settings of the folder being left can be
            // saved before new data loads.
            SelratiaNode previousTreeNode = currentTreeNode;

            TreeNode treeNode = e.Node;
            currentTreeNode = (SelratiaNode) treeNode;
            
            //Clear all node lists
            if (actualSpectroObjectsList != null)
                actualSpectroObjectsList.Clear();
            if (actualStandardObjectsList != null)
                actualStandardObjectsList.Clear();
            if (actualCatalogObjectsList != null)
                actualCatalogObjectsList.Clear();
            if (actualBackingObjectsList != null)
                actualBackingObjectsList.Clear();
            if (actualCalibrationBackingObjectsList != null)
                actualCalibrationBackingObjectsList.Clear();
            if (actualResultObjectsList != null)
                actualResultObjectsList.Clear();
            if (actualTemplateObjectsList != null)
                actualTemplateObjectsList.Clear();
            if (actualColorantSetObjectsList != null)
                actualColorantSetObjectsList.Clear();
            if (actualCanObjectsList != null)
                actualCanObjectsList.Clear();
            if (actualProductionDataObjectsList != null)
                actualProductionDataObjectsList.Clear();
            if (actualJobs != null)
                actualJobs.Clear();
            if (actualBrandObjectsList != null)
                actualBrandObjectsList.Clear();
            if (actualStandardTemplateObjectsList != null)
                actualStandardTemplateObjectsList.Clear();
            if (actualReportTemplateObjectsList != null)
                actualReportTemplateObjectsList.Clear();
            if (actualProductTemplates != null)
                actualProductTemplates.Clear();

            //GetFolder
            if (currentTreeNode as SpectrometerNode != null)
            {
                // Settings of the folder being left are saved only when there are settings and a
                // previous node. Spectrometer nodes always use the spectrometer worker, whatever
                // their folder type.
                if (!DataBrowserDisplaySettings.IsEmpty && previousTreeNode != null)
                    SetDispalySettings(previousTreeNode.FolderType);
                RunSpectroWorker(currentTreeNode);
            }
            else
            {
                if (!DataBrowserDisplaySettings.IsEmpty && previousTreeNode != null)
                    SetDispalySettings(previousTreeNode.FolderType);
                // Non-root folders load their contents through a per-type worker, and an unlisted
                // type loads nothing. A root folder of type NodeRootColibriFolder instead shows
                // stored search results or the current lists directly.
                if (!currentTreeNode.IsRoot)
                {
                    switch (currentTreeNode.FolderType)
                    {
                        case FolderType.ColorantSetId:
                            RunColorantSetWorker(currentTreeNode);
                            break;
                        case FolderType.BackingId:
                            RunBackingWorker(currentTreeNode);
                            break;
                        case FolderType.CalibrationBackingId:
                            RunCalibrationBackingWorker(currentTreeNode);
                            break;
                        case FolderType.CatalogId:
                            RunCatalogWorker(currentTreeNode);
                            break;
                        case FolderType.StandardId:
                            RunStandardWorker(currentTreeNode);
                            break;
                        case FolderType.ResultId:
                            RunRecipeWorker(currentTreeNode);
                            break;
                        case FolderType.TemplateId:
                            RunTemplateWorker(currentTreeNode);
                            break;
                        case FolderType.CanId:
                            RunCanWorker(currentTreeNode);
                            break;
                        case FolderType.ProductionDataId:
                            RunProductionDataWorker(currentTreeNode);
                            break;
                        case FolderType.QcTemplateFolderId:
                            RunQcMethodWorker(currentTreeNode);
                            break;
                        case FolderType.QcJobFolderId:
                            RunQcJobWorker(currentTreeNode);
                            break;
                        case FolderType.BrandId:
                            RunBrandWorker(currentTreeNode);
                            break;
                        case FolderType.StandardTemplateId:
                            RunStandardTemplateWorker(currentTreeNode);
                            break;
                        case FolderType.ReportTemplateId:
                            RunReportTemplateWorker(currentTreeNode);
                            break;
                        case FolderType.ProductTemplateId:
                            RunProductTemplateWorker(currentTreeNode);
                            break;
                    }
                }
                else if (currentTreeNode as NodeRootColibriFolder != null)
                {
                    switch (currentTreeNode.FolderType)
                    {
                        case FolderType.ColorantSetId:
                            TryInvoke(new EventHandler(OnColorantSetObjectsChanged));
                            break;
                        case FolderType.QcTemplateFolderId:
                            TryInvoke(new EventHandler(OnQcMethodObjectsChanged));
                            break;
                        case FolderType.BackingId:
                            // A stored search result for this type is wrapped in a new SampleBO;
                            // without one the list stays null. The node text gains the
                            // search-result suffix only when a result exists.
                            actualBackingObjectsList = sampleSearchResult.TryGetValue(FolderType.Backing, out var backingResult) ? new SampleBO(backingResult) : null;
                            treeNode.Text = LiteralsResx.SUBSTRATES + (actualBackingObjectsList == null ? "" : " (" + LiteralsResx.SEARCH_RESULT + ")");
                            TryInvoke(new EventHandler(OnBackingObjectsChanged));
                            break;
                        case FolderType.CalibrationBackingId:
                            actualCalibrationBackingObjectsList = sampleSearchResult.TryGetValue(FolderType.CalibrationBacking, out var calibrarionResult) ? new SampleBO(calibrarionResult) : null;
                            treeNode.Text = LiteralsResx.CALIBRATION_SUBSTRATES + (actualCalibrationBackingObjectsList == null ? "" : " (" + LiteralsResx.SEARCH_RESULT + ")");
                            TryInvoke(new EventHandler(OnCalibrationBackingObjectsChanged));
                            break;
                        case FolderType.CatalogId:
                            actualCatalogObjectsList = sampleSearchResult.TryGetValue(FolderType.Catalog, out var catalogResult) ? new SampleBO(catalogResult) : null;
                            treeNode.Text = LiteralsResx.CATALOGS + (actualCatalogObjectsList == null ? "" : " (" + LiteralsResx.SEARCH_RESULT + ")");
                            TryInvoke(new EventHandler(OnCatalogObjectsChanged));
                            break;
                        case FolderType.StandardId:
                            actualStandardObjectsList = sampleSearchResult.TryGetValue(FolderType.Standard, out var standardResult) ? new SampleBO(standardResult) : null;
                            treeNode.Text = CustomizedLiterals.Standards + (actualStandardObjectsList == null ? "" : " (" + LiteralsResx.SEARCH_RESULT + ")");
                            TryInvoke(new EventHandler(OnStandardObjectsChanged));
                            break;
                        case FolderType.BrandId:
                            TryInvoke(new EventHandler(OnBrandObjectsChanged));
                            break;

                        case FolderType.QcJobFolderId:
                            IList<IFolder> jobList = null;
                            if (jobSearchResult != null)
                            {
                                // Search results are copied into a new BindingList<IFolder>, which
                                // is the source type the BindingList branch of SelectItem looks
                                // for.
                                jobList = new BindingList<IFolder>();
                                foreach (IFolder folder in jobSearchResult)
                                {
                                    jobList.Add(folder);
                                }
                            }
                            actualJobs = jobList;
                            treeNode.Text = LiteralsResx.QC_JOBS + (actualJobs == null ? "" : " (" + LiteralsResx.SEARCH_RESULT + ")");
                            TryInvoke(new EventHandler(OnQcJobObjectsChanged));
                            break;
                        case FolderType.ResultId:
                            
                            // The suffix is shown only for a non-empty search result, but the list
                            // is assigned even when it is null or empty.
                            treeNode.Text = LiteralsResx.RECIPES + (recipeSearchResult == null || recipeSearchResult.Result.Count == 0 ? "" : " (" + LiteralsResx.SEARCH_RESULT + ")");
                            actualResultObjectsList = recipeSearchResult;
                            TryInvoke(new EventHandler(OnRecipeObjectsChanged));
                            break;
                        case FolderType.TemplateId:
                            TryInvoke(new EventHandler(OnTemplateObjectsChanged));
                            break;
                        case FolderType.CanId:
                            TryInvoke(new EventHandler(OnCanObjectsChanged));
                            break;
                        case FolderType.ProductionDataId:
                            TryInvoke(new EventHandler(OnProductionDataObjectsChanged));
                            break;
                        case FolderType.StandardTemplateId:
                            TryInvoke(new EventHandler(OnStandardTemplateObjectsChanged));
                            break;
                        case FolderType.ReportTemplateId:
                            TryInvoke(new EventHandler(OnReportTemplateObjectsChanged));
                            break;
                        case FolderType.ProductTemplateId:
                            TryInvoke(new EventHandler(OnProductTemplateObjectsChanged));
                            break;
                        
                    }

                    // Root folders start no worker here, so the end of database work is signalled
                    // directly.
                    OnDatabaseWorkEnd(null, null);
                }
            }
            // Inside the same app, we dont want to synchronize the folder.
            if (e.Action != TreeViewAction.Unknown)
            {
                // Only user-driven selections are recorded, because a programmatic SelectedNode
                // change reports TreeViewAction.Unknown. The folder and its type are stored both
                // in OpenFoldersKeeper and in the fields used to reselect it later.
                OpenFoldersKeeper.Instance.SetLastSelectedFolder(currentTreeNode.FolderType, currentTreeNode.OID);
                folderToSelect = currentTreeNode.OID;
                folderTypeToSelect = currentTreeNode.FolderType;
            }

            // Listeners are notified on every selection, programmatic ones included, with the item
            // SelectedTreeItem returns after the update.
            var tataraTataraSelectedTreeItem = SelectedTreeItem;

            //tratamos de invocar el evento de seleccion en TreeView, si no hay nada subscripto a este evento, no se produce la invocación.
            OnTreeItemSelectionChanged?.Invoke(this, new SelratiaObjectEventArgs(tataraTataraSelectedTreeItem));
        }
        
        #region Contextual Menu
        private void TreeDbMouseUp(object sender, MouseEventArgs mouseEventArgs)
        {
            
            // Only a right click builds the menu. It first waits up to 60000 ms (60 seconds) for
            // CommandWorker so command states reflect finished work.
            if (mouseEventArgs.Button.Equals(MouseButtons.Right))
            {
                WaitForBackgroundWorker(CommandWorker, 60000);
            
                // The menu is rebuilt from scratch on every right click. A click on empty space
                // clears it and shows nothing.
                popupMenu.ItemLinks.Clear();
                TreeNode nodeClicked = treeDb.GetNodeAt(mouseEventArgs.X, mouseEventArgs.Y);
                if (nodeClicked != null)
                {
                    // The clicked node becomes selected before the menu is built, so its folder's
                    // contents load as on a normal selection.
                    treeDb.SelectedNode = nodeClicked;

                    if (nodeClicked is SelratiaNode currentNode)
                    {
                        // Node commands are enabled according to the clipboard before they are
                        // added, for example paste-like commands.
                        if (currentNode.Commands.Length != 0)
                        {
                            EnableCommandsByCheckingClipboard();
                            popupMenu.ItemLinks.AddRange(currentNode.Commands);   
                        }

                        // Expand or collapse is offered only for nodes with children, depending on
                        // the node's current state.
                        if (currentNode.Nodes.Count > 0)
                        {
                            if (currentNode.IsExpanded)
                            {
                                popupMenu.ItemLinks.Add(cmdCollapseTreeNode).BeginGroup = true;
                            }
                            else
                            {
                                popupMenu.ItemLinks.Add(cmdExpandTreeNode).BeginGroup = true;
                            }
                        }

                        popupMenu.ItemLinks.Add(cmdRefreshRootNode).BeginGroup = true;
                        
                        // Group access is offered for non-root folders of a known type, and only
                        // when the current user holds that folder type's read-write permission.
                        if (!currentNode.IsRoot && currentNode.FolderType != FolderType.Unknown && 
                            ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(
                            currentNode.FolderType.FolderReadWritePermission))
                        {
                            popupMenu.ItemLinks.Add(cmdGroupAccess).BeginGroup = true;
                        }
                        
                        if (!currentNode.IsRoot && currentNode.FolderType == FolderType.Brand)
                        {
                            popupMenu.ItemLinks.Add(cmdBrandFolderProperties).BeginGroup = true;
                        }
                    }

                    // A non-SelratiaNode still gets a popup, but it is empty because the links
                    // were cleared above. The menu opens at the current mouse position in screen
                    // coordinates.
                    popupMenu.ShowPopup(Control.MousePosition);
                }
            }
        }
        #endregion
    }
}

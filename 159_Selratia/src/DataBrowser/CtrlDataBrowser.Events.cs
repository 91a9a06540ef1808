/*
 * Draws the data browser grid's cells, shows a detail view for the focused row and starts dragging
 * selected jobs. GridObjectsListCustomDrawCell1 picks a drawing for each column: an icon, a
 * converted literal, a local date or a custom property value. When the focused row changes, the
 * folder's last selected item is stored in OpenFoldersKeeper. A type-specific DetailViewControl is
 * then built for the row and passed to RunDetailWorker, and HideDetails runs when there is nothing
 * to show or building the view throws. GridDbMouseDown sets the shared dragBoxFromMouseDown field,
 * and EventMouseMove reads it, so a drag can start only after a press.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Images;
using Selratia.Services.SampleUtils;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.DataBrowser.DetailView;
using C5.Windows.Utils;

namespace Selratia.DataBrowser
{
    
    public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser, ISupportInitialize
    {
        /// <summary>
        /// Picks a drawing by column. Branches that set e.Handled replace the grid's own drawing.
        /// Branches that only change e.DisplayText let the grid draw the new text. The icon helpers
        /// draw the image and then clear DisplayText so that no text is drawn with it.
        /// </summary>
        private void GridObjectsListCustomDrawCell1(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == grdShadePreview || e.Column == grdPassedFailed)
            {
                // A cell value that implements IPassed gets the pass/fail drawing in either
                // column; any other value in these two columns is drawn as a colour preview.
                if (e.CellValue is IPassed)
                     DevExpressHelperWin.DrawPassedInfo(e);
                else
                     DevExpressHelperWin.DrawColorPreview(e);
            }
            else if (e.Column == grdBackingTechnology)
            {
                // For null or DBNull cells Handled stays false, so the grid draws them normally.
                if ((e.CellValue != DBNull.Value) && (e.CellValue != null))
                {
                    // The cell value is cast to int, so this column must hold integer technology
                    // codes.
                    var sampleTypeHelper = new SampleTypeHelper();
                    var tecLit = e.CellValue != DBNull.Value
                                         ? sampleTypeHelper.GetSampleTechnologyLiteral((int) e.CellValue)
                                         : "";
                    e.Graphics.DrawString(tecLit, e.Appearance.Font, e.Appearance.GetForeBrush(null),
                                          e.Bounds);
                    e.Handled = true;
                }
            }
            else if (e.Column == grdColorGroup)
            {
                if ((e.CellValue != DBNull.Value) && (e.CellValue != null))
                {
                    // The value is cast to the ColorGroup enum, and the text drawn is the
                    // DisplayString of its type-safe wrapper.
                    var lit = e.CellValue != DBNull.Value
                                         ? ColorGroupTypeSafe.FromEnum((ColorGroup) e.CellValue).DisplayString
                                         : "";
                    e.Graphics.DrawString(lit, e.Appearance.Font, e.Appearance.GetForeBrush(null),
                            e.Bounds);
                    e.Handled = true;
                }
            }
            else if (e.Column == grdModificationDate || e.Column == grdProducedDate || e.Column == grdCreationDate)
            {
                if (e.CellValue is DateTime)
                {
                    // ToLocalTime treats values of Kind Utc or Unspecified as UTC and leaves Local
                    // values unchanged; "g" is the culture's short date plus short time.
                    e.DisplayText = ((DateTime)e.CellValue).ToLocalTime().ToString("g");
                }
            }
            else if (e.Column == gridColumnStatus)
            {
                DrawStatusIcon(e);
            }
            else if (e.Column == gridColumnStatusInfo)
            {
                DrawStatusInfoIcon(e);
            }
            else if (e.Column == gridColumnReportType)
            {
                DrawReportTypeIcon(e);
            }
            else if (e.Column == gridColumnFolderName)
            {
                DevExpressHelperWin.DrawTextClipAtLeftSide(e);
            }
            else if ((string)(e.Column.Tag) == CustomPropertyColumnTag)
            {
                // Only rows that are IFolder objects (a BindingList source) have custom
                // properties; DataRow-backed rows keep their default text.
                var selectedFolder = gridDb.MainView.GetRow(e.RowHandle) as IFolder;
                if (selectedFolder != null)
                {
                    var customProperty = selectedFolder.GetCustomProperty(e.Column.Name);
                    if (customProperty != null)
                        e.DisplayText = customProperty.AsString;
                }
            }
            else if (e.Column == gridColumnRecipeType)
            {
                DrawRecipeTypeIcon(e);
            }
        }

        /// <summary>
        /// Starts from the undefined-status image and replaces it only for int cell values of a
        /// known report type. Each Advanced/plain pair shares one icon, scaled to 16x16.
        /// </summary>
        public static void DrawReportTypeIcon(RowCellCustomDrawEventArgs e)
        {
            var imageLoader = ImageLoader.Instance;
            var img = imageLoader.GetSampleUndefinedStatus();
            if (e.CellValue is int)
            {
                switch ((ReportTypeEnum)e.CellValue)
                {
                    case ReportTypeEnum.AdvancedJobReport:
                    case ReportTypeEnum.JobReport:
                        img = new Bitmap(imageLoader.GetQualityControlIcon().ToBitmap(), 16, 16);
                        break;
                    case ReportTypeEnum.AdvancedStandardReport:
                    case ReportTypeEnum.StandardReport:
                        img = new Bitmap(imageLoader.GetStandardIcon().ToBitmap(), 16, 16);
                        break;
                    case ReportTypeEnum.AdvancedRecipeReport:
                    case ReportTypeEnum.RecipeReport:
                        img = new Bitmap(imageLoader.GetRecipeIcon().ToBitmap(), 16, 16);
                        break;
                }
            }

            // Centres the image in the cell. For example, Left 100, Width 40 and a 16-pixel image
            // give x = 100 + 20 - 8 = 112.
            int x = e.Bounds.Left + e.Bounds.Width / 2 - img.Width / 2;
            int y = e.Bounds.Top + e.Bounds.Height / 2 - img.Height / 2;
            e.Graphics.DrawImage(img, x, y);
            e.DisplayText = null;
        }

        /// <summary>
        /// Works like DrawReportTypeIcon, but for recipe types. Non-int values and unlisted types
        /// keep the undefined-status image.
        /// </summary>
        public static void DrawRecipeTypeIcon(RowCellCustomDrawEventArgs e)
        {
            var imageLoader = ImageLoader.Instance;
            var img = imageLoader.GetSampleUndefinedStatus();

            if (e.CellValue is int)
            {
                switch ((RECIPE_TYPE) e.CellValue)
                {
                    case RECIPE_TYPE.DEVELOPMENT:
                        // A new 16x16 Bitmap is made on every draw of the cell.
                        img = new Bitmap(imageLoader.GetRecipeTypeDevelopment(), 16, 16);
                        break;
                    case RECIPE_TYPE.INPRODUCTION:
                        img = new Bitmap(imageLoader.GetRecipeTypeInProduction(), 16, 16);
                        break;
                    case RECIPE_TYPE.MASTER:
                        img = new Bitmap(imageLoader.GetRecipeTypeMaster(), 16, 16);
                        break;
                    case RECIPE_TYPE.PRODUCED:
                        img = new Bitmap(imageLoader.GetRecipeTypeProduced(), 16, 16);
                        break;
                }
            }

            int x = e.Bounds.Left + e.Bounds.Width/2 - img.Width/2;
            int y = e.Bounds.Top + e.Bounds.Height/2 - img.Height/2;
            e.Graphics.DrawImage(img, x, y);
            e.DisplayText = null;
        }
        
        /// <summary>
        /// Takes either an int code, resolved through SampleLifeCycleStatus.GetStatus, or a
        /// SampleLifeCycleStatus instance. Any other value stays Undefined.
        /// </summary>
        public static void DrawStatusIcon(RowCellCustomDrawEventArgs e)
        {
            var imageLoader = ImageLoader.Instance;
            var status = SampleLifeCycleStatus.Undefined;
            if (e.CellValue is int)
            {
                status = SampleLifeCycleStatus.GetStatus((int) e.CellValue);
            }else
            {
                var lifeCycleStatus = e.CellValue as SampleLifeCycleStatus;
                if (lifeCycleStatus != null)
                {
                    status = lifeCycleStatus;
                }
            }

            Image img;
            // The status is compared with the known static statuses; anything unmatched, including
            // Undefined, gets the undefined-status image.
            if (status == SampleLifeCycleStatus.Approved)
            {
                img = imageLoader.GetSampleApprovedStatus();
            }
            else if (status == SampleLifeCycleStatus.Historized)
            {
                img = imageLoader.GetSampleHistorizedStatus();
            }
            else if (status == SampleLifeCycleStatus.Development)
            {
                img = imageLoader.GetSampleDevelopmentStatus();
            }
            else if (status == SampleLifeCycleStatus.Expired)
            {
                img = imageLoader.GetSampleExpiredStatus();
            }else if (status == SampleLifeCycleStatus.Archived) {
                img = imageLoader.GetSampleArchivedStatus();
            } else
            {
                img = imageLoader.GetSampleUndefinedStatus();
            }

            int x = e.Bounds.Left + e.Bounds.Width / 2 - img.Width / 2;
            int y = e.Bounds.Top + e.Bounds.Height / 2 - img.Height / 2;
            e.Graphics.DrawImage(img, x, y);
            e.DisplayText = null;
        }

        /// <summary>
        /// Job status icons. A value that is not an ILifeCycleStatus keeps the sample undefined
        /// image, while a status equal to UNDEFINED gets the job-specific undefined image.
        /// </summary>
        public static void DrawStatusInfoIcon(RowCellCustomDrawEventArgs e)
        {
            var imageLoader = ImageLoader.Instance;
            Image img = imageLoader.GetSampleUndefinedStatus();
            var status = e.CellValue as ILifeCycleStatus;
            if (status != null)
            {
                if(status.Equals(LifeCycleStatus.UNDEFINED))
                {
                    img = imageLoader.GetJobUndefinedStatus();
                }
                else if (status.Equals(LifeCycleStatus.CREATION))
                {
                    img = imageLoader.GetJobCreationStatus();
                }
                else if (status.Equals(LifeCycleStatus.IN_PROGRESS))
                {
                    img = imageLoader.GetJobInProgressStatus();
                }
                else if (status.Equals(LifeCycleStatus.COMPLETED))
                {
                    img = imageLoader.GetJobCompletedStatus();
                }
                else if (status.Equals(LifeCycleStatus.ARCHIVED))
                {
                    img = imageLoader.GetJobArchivedStatus();
                }
            }

            int x = e.Bounds.Left + e.Bounds.Width / 2 - img.Width / 2;
            int y = e.Bounds.Top + e.Bounds.Height / 2 - img.Height / 2;
            e.Graphics.DrawImage(img, x, y);
            e.DisplayText = null;
        }

        /// <summary>
        /// ResetNameColumn runs before any guard, so it runs on every focus change.
        /// </summary>
        private void GridObjectsListFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            ResetNameColumn();
            
            var selectedNode = treeDb.SelectedNode;
            // Nothing is shown while onInit is non-zero or no tree folder is selected.
            if (onInit == 0 && selectedNode != null)
            {
                var folderNode = (SelratiaNode) selectedNode;
                var folderOID = folderNode.OID;

                var handle = gridObjectsList.FocusedRowHandle;
                if (handle != GridControl.InvalidRowHandle)
                {
                    var folderType = folderNode.FolderType;
                    var row = gridObjectsList.GetDataRow(handle);

                    // The last selected item is saved only when a row was focused before. Focus
                    // set on a freshly loaded grid, where PrevFocusedRowHandle is invalid,
                    // therefore records nothing.
                    if (e.PrevFocusedRowHandle != GridControl.InvalidRowHandle)
                    {
                        //Save this folder last selected item
                        switch (folderType)
                        {
                            case FolderType.ResultId:
                            case FolderType.TemplateId:
                                // Each folder type names the column whose Guid identifies the row.
                                // Folder types not listed save nothing.
                                SetLastSelectedItem(row, folderOID, handle, "Result_OID");
                                break;
                            case FolderType.CanId:
                                SetLastSelectedItem(row, folderOID, handle, "CanData_OID");
                                break;
                            case FolderType.ColorantSetId:
                                SetLastSelectedItem(row, folderOID, handle, "ColorantSet_OID");
                                break;
                            case FolderType.StandardId:
                            case FolderType.CatalogId:
                            case FolderType.BackingId:
                            case FolderType.CalibrationBackingId:
                                SetLastSelectedItem(row, folderOID, handle, "Sample_OID");
                                break;
                            case FolderType.BrandId:
                                SetLastSelectedItem(row, folderOID, handle, "Brand_OID");
                                break;
                            case FolderType.ProductionDataId:
                                SetLastSelectedItem(row, folderOID, handle, "ProductionData_OID");
                                break;
                            case FolderType.SpectroMeterId:
                                // A null column name records nothing for a DataView source, but
                                // for a BindingList source SetLastSelectedItem still stores the
                                // folder object's OID.
                                SetLastSelectedItem(row, folderOID, handle, null);
                                break;
                            case FolderType.StandardTemplateId:
                                SetLastSelectedItem(row, folderOID, handle, "Sample_OID");
                                break;
                        }
                    }
                    // Off the UI thread, the EventHandler overload of ShowDetails is queued
                    // instead; it reads the tree and the focused row again when it runs.
                    if (InvokeRequired)
                    {
                        BeginInvoke(new EventHandler(ShowDetails));
                    }
                    else
                    {
                        // Any exception while building the detail view hides the panel instead of
                        // reaching the grid event.
                        try
                        {
                            ShowDetails(folderNode, row);
                        }
                        catch (Exception)
                        {
                            HideDetails();
                        }
                    }
                    
                    //This call show the selected value when user navigate with up and down keys
                    gridObjectsList.MakeRowVisible(e.FocusedRowHandle, false);
                }
                else
                {
                    HideDetails();
                }
            }
            else
            {
                HideDetails();
            }
        }

        /// <summary>
        /// Marshalled form of the focus handler's display step. It applies the same onInit, node
        /// and row-handle guards before calling the main ShowDetails.
        /// </summary>
        private void ShowDetails(object sender, EventArgs e)
        {
            var selectedNode = treeDb.SelectedNode;
            if (onInit == 0 && selectedNode != null)
            {
                var folderNode = (SelratiaNode) selectedNode;

                var handle = gridObjectsList.FocusedRowHandle;
                if (handle != GridControl.InvalidRowHandle)
                {
                    DataRow row = gridObjectsList.GetDataRow(handle);
                    try
                    {
                        ShowDetails(folderNode, row);
                    }
                    catch (Exception)
                    {
                        HideDetails();
                    }
                }
            }
        }

        /// <summary>
        /// The early return compares DataRow references, so focusing the row that is already shown
        /// does not rebuild its view. detailViewControl is a field not assigned in this method.
        /// </summary>
        private void ShowDetails(SelratiaNode colibriNode, DataRow dataRow)
        {
            //Already showed?
            if (detailViewControl != null && detailViewControl.DataRow == dataRow) return;
            // Existing detail controls are saved and disposed before the new one is built, even
            // when no view is made for this folder type.
            ClearDetails();
            var folderType = colibriNode.FolderType;
            DetailViewControl detailControl = null;
            // Can, Brand, SpectroMeter and StandardTemplate folders, and any other type not
            // listed, get no detail view, so the panel is hidden.
            switch (folderType)
            {
                case FolderType.ResultId:
                case FolderType.TemplateId:
                    detailControl = new ResultDetailView();
                    break;
                case FolderType.ColorantSetId:
                    detailControl = new ColorantSetDetailView();
                    break;
                case FolderType.StandardId:
                case FolderType.CatalogId:
                case FolderType.BackingId:
                case FolderType.CalibrationBackingId:
                    detailControl = new SampleDetailView();
                    break;
                case FolderType.ProductionDataId:
                    detailControl = new ProductionDataDetailView();
                    break;
            }

            if (detailControl != null)
            {
                // The node and row must be set before RunDetailWorker, which receives the
                // configured control.
                detailControl.ColibriNode = colibriNode;
                detailControl.DataRow = dataRow;

                RunDetailWorker(detailControl);
            }
            else
            {
                HideDetails();
            }
        }

        private void HideDetails()
        {
            // Hiding the details also collapses the split container to its first panel.
            detachableControlDetails.Visible = false;
            splitContainerControlDetails.PanelVisibility = SplitPanelVisibility.Panel1;
            ClearDetails();
        }

        private void ClearDetails()
        {
            // The loop ends because disposing a WinForms control removes it from its parent's
            // Controls collection.
            while (scrollableControlDetailsView.Controls.Count > 0)
            {
                //Save Splitter Setting
                splitContainerControlDetails.Name = scrollableControlDetailsView.Controls[0].GetType().ToString();
                // The splitter is renamed to the child's type name before saving. Splitter
                // positions are therefore stored per detail view type, and only while the
                // container is on a form.
                if (splitContainerControlDetails.FindForm() != null)
                    UIFormsBO.DefaultInstance.SplitterKeeperSet.GetOrAdd(splitContainerControlDetails).Save(splitContainerControlDetails);

                scrollableControlDetailsView.Controls[0].Dispose();
            }
        }

        /// <summary>
        /// True when the grid's DataView table belongs to a DataSet other than
        /// actualSpectroObjectsList. The default view's DataSource must be a DataView, or the casts
        /// throw.
        /// </summary>
        internal bool IsFromDatabase()
        {
            return ( (((DataView) ((GridView) gridDb.DefaultView).DataSource)).Table.DataSet != actualSpectroObjectsList);
        }

        /// <summary>
        /// Save the last selected item of a folder in the data browser
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="folderId"></param>
        /// <param name="rowHandle"></param>
        /// <param name="columnName"></param>
        private void SetLastSelectedItem(DataRow dataRow, Guid folderId, int rowHandle, String columnName)
        {
            // DataView sources give the Guid in the named column. The column must exist, and its
            // value is cast directly to Guid.
            if (gridObjectsList.DataSource is DataView)
            {
                if (dataRow != null && columnName != null && dataRow.Table.Columns.Contains(columnName))
                    OpenFoldersKeeper.Instance.SetLastSelectedItem(folderId, (Guid)dataRow[columnName]);
            }
            else if(gridObjectsList.DataSource is BindingList<IFolder>)
            {
                // Row handles are not list indexes once the grid is sorted or grouped, so the
                // handle is mapped to a source index first. Negative indexes, such as group rows,
                // are skipped.
                var index = gridObjectsList.GetDataSourceRowIndex(rowHandle);
                if (index >= 0)
                  OpenFoldersKeeper.Instance.SetLastSelectedItem(folderId, ((BindingList<IFolder>)gridObjectsList.DataSource)[index].OID);
            }
        }

        private void GridDbMouseDown(object sender, MouseEventArgs e)
        {
            // Only a left press over a row or cell, with a BindingList of folders bound, changes
            // the drag state. Other presses leave dragBoxFromMouseDown as it was.
            if (((e.Button & MouseButtons.Left) == MouseButtons.Left) && IsMouseInsideRowOrRowCell())
            { 
                if (((GridView)gridDb.DefaultView).DataSource is BindingList<IFolder> && (e.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    if (GetSelectedJobs().Count > 0)
                    {
                        var dragSize = SystemInformation.DragSize;
                        // The drag box is centred on the press point. For example, a 4x4 DragSize
                        // and a press at (50,30) give a box at (48,28) of size 4x4.
                        dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                    }
                    else
                        dragBoxFromMouseDown = Rectangle.Empty;
                }
            }
        }
        
        private void EventMouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // A drag starts only once the pointer leaves the box set in GridDbMouseDown while
                // the left button is held.
                if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                  if (((GridView)gridDb.DefaultView).DataSource is BindingList<IFolder> && (e.Button & MouseButtons.Left) == MouseButtons.Left)
                  {
                      // The job list is read again at move time, and that list is the drag data,
                      // with Move as the only allowed effect.
                      List<IJob> selected = GetSelectedJobs();
                      if (selected.Count > 0)
                         DoDragDrop(selected, DragDropEffects.Move);
                      else
                          dragBoxFromMouseDown = Rectangle.Empty;
                  }
                }
            }
        }
    }
}

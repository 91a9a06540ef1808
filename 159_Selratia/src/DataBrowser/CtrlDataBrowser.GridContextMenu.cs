/*
 * Builds and shows the right-click context menu for the data browser's object grid. On a
 * right-button release it clears the shared popup menu and refills it with command links. The
 * links depend on what the grid's default view is bound to. A BindingList of IFolder holds QC
 * templates or QC jobs. A ProductTemplate list is handed to CreateProductTemplatesContextMenu. For
 * a DataView, the table's DataSet is matched by reference against the control's
 * actual...ObjectsList fields. Within each case, SelectedRowsCount decides which commands appear,
 * and Goto, Select All and permission-gated Properties entries come last before the menu opens at
 * the mouse position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Biz.LocalSettings;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Library.Backend.Abstractions;
using Selratia.Permissions;
using Selratia.Services;
using Selratia.Spectrometer.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Validators;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Commands;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using global::Selratia.Domain.Interfaces.Biz;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Domain.Extensions;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Domain.Interfaces;
using Selratia.Services.Interfaces;
using ProductTemplate = Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate;

namespace Selratia.DataBrowser
{
    public partial class CtrlDataBrowser : DevExpress.XtraEditors.XtraUserControl, IDataBrowser, ISupportInitialize
    {
        /// <summary>
        /// Mouse-up handler on gridDb that builds the context menu. Every exit before the menu is
        /// shown leaves popupMenu as it was, except after the right-button branch has cleared it.
        /// </summary>
        private void GridDbMouseUp(object sender, MouseEventArgs mouseEventArgs)
        {
            // The stored drag start area is cleared on every button release, before any early
            // return, so it never outlives the press that created it.
            dragBoxFromMouseDown = Rectangle.Empty;

            // A direct cast, so the null check below only handles a missing view; a view of
            // another type would throw here rather than reach the log line.
            var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)gridDb.DefaultView;
            if (gridView == null)
            {
                Log?.Debug("DefaultView as GridView was null in GridDbMouseUp!");
                return;
            }

            // The as-cast yields null when the source is not a BindingList<IFolder>, which sends
            // control past the QC block to the product template and DataView checks.
            var folderList = gridView.DataSource as BindingList<IFolder>;

            // Only the right button builds a menu; left and middle releases return after the drag
            // reset above.
            if (mouseEventArgs.Button.Equals(MouseButtons.Right))
            {
                // A right-click that hits neither a row nor a row cell returns only if it lies in
                // the top 20 pixels. For example, Y = 15 on empty space returns, while Y = 40 on
                // empty space below the rows continues, so paste entries can still be offered.
                if (!IsMouseInsideRowOrRowCell() && (mouseEventArgs.Y <= 20))
                    return;

                // popupMenu is shared across clicks and grid sources, so its links must be cleared
                // first or entries from the previous menu would pile up.
                popupMenu.ItemLinks.Clear();
            }
            else
            {
                return;
            }

            // Handles QC templates and QC jobs (tree control)
            if (folderList != null)
            {
                // An empty list skips all item commands, but the paste entries further down can
                // still be added from the tree node.
                if (folderList.Count > 0)
                {
                    // The type of the first element decides for the whole list. If it is not a
                    // JobImpl, the rows are treated as QC templates (methods); otherwise as QC
                    // jobs.
                    if (!(folderList[0] is JobImpl))
                    {
                        // Commands that act on any non-empty selection, including multi-selection.
                        if (gridView.SelectedRowsCount > 0)
                        {
                            popupMenu.ItemLinks.Add(cmdCopyQCMethod);
                            popupMenu.ItemLinks.Add(cmdCloneQCMethod);
                            popupMenu.ItemLinks.Add(cmdDeleteQCMethod);
                            popupMenu.ItemLinks.Add(cmdGroupAccessQC);
                        }

                        // Rename needs exactly one selected template. Edit is added only when the
                        // current user's principal has QcTemplateR permission, checked anew on
                        // each click.
                        if (gridView.SelectedRowsCount == 1)
                        {
                            popupMenu.ItemLinks.Add(cmdRenameQCMethod);
                            if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.QcTemplateR))
                                popupMenu.ItemLinks.Add(cmdEditQCMethod);
                        }
                    }
                    else
                    {
                        // Job copy, clone, delete, the report variants and the enterprise export
                        // work on one or more selected jobs.
                        if (gridView.SelectedRowsCount > 0)
                        {
                            popupMenu.ItemLinks.Add(cmdCopyQCJob);
                            popupMenu.ItemLinks.Add(cmdCloneQCJob);
                            popupMenu.ItemLinks.Add(cmdDeleteQCJob);

                            popupMenu.ItemLinks.Add(cmdReportQCJob);
                            popupMenu.ItemLinks.Add(cmdReportQCJobOption1);
                            popupMenu.ItemLinks.Add(cmdReportQCJobOption2);
                            popupMenu.ItemLinks.Add(cmdReportQCJobFromTemplate);
                            popupMenu.ItemLinks.Add(cmdExportQCJobEnterprise);
                        }

                        // Unlike templates, jobs get the group access entry only when exactly one
                        // job is selected.
                        if (gridView.SelectedRowsCount == 1)
                        {
                            popupMenu.ItemLinks.Add(cmdRenameQCJob);
                            popupMenu.ItemLinks.Add(cmdEditQCJob);
                            popupMenu.ItemLinks.Add(cmdLoadQcEf);
                            popupMenu.ItemLinks.Add(cmdGroupAccessQC);
                        }
                    }

                    // Select All starts a new menu group. It depends on gridObjectsList allowing
                    // multi-select, not on how many rows are selected.
                    if (folderList.Count > 0 && gridObjectsList.OptionsSelection.MultiSelect)
                        popupMenu.ItemLinks.Add(cmdGridSelectAll).BeginGroup = true;
                }

                // Paste is chosen from the folder type of the current tree node, compared by
                // reference with the FolderType instances. A null or root node gets no paste
                // entry.
                if (currentTreeNode != null && !currentTreeNode.IsRoot)
                {
                    var folderType = currentTreeNode.FolderType;
                    if (ReferenceEquals(folderType, FolderType.QcJobFolder))
                    {
                        // Enabling is refreshed just before the link is added, so the entry
                        // reflects the clipboard at the moment of the click.
                        cmdPasteQCJob.UpdateEnabling();
                        popupMenu.ItemLinks.Add(cmdPasteQCJob);
                    }
                    else if (ReferenceEquals(folderType, FolderType.QcTemplateFolder))
                    {
                        cmdPasteQCTemplate.UpdateEnabling();
                        popupMenu.ItemLinks.Add(cmdPasteQCTemplate);
                    }
                }

                // The QC menu is shown only when something was added. For example, an empty list
                // under a root node adds nothing, so no popup appears.
                if (popupMenu.ItemLinks.Count > 0)
                    popupMenu.ShowPopup(MousePosition);

                // Returning here keeps the QC path from reaching the DataView cast below.
                return;
            }

            // Product template lists get their own menu builder; the method returns right after so
            // nothing below runs for them.
            var productTemplateList = gridView.DataSource as IList<ProductTemplate>;
            if (productTemplateList != null)
            {
                CreateProductTemplatesContextMenu(productTemplateList, gridView);
                return;
            }

            // Any source that is not a folder list or product template list is cast directly to
            // DataView. A null source returns quietly, but a source of another type would throw at
            // this cast.
            var dataView = (DataView)gridView.DataSource;
            if (dataView == null) return;

            // Clipboard-dependent enabling is updated before any paste command is linked into the
            // menu.
            EnableCommandsByCheckingClipboard();

            // Decides later whether a Properties entry may be added. Colorant set, result,
            // template and can grids set it to false.
            var enableCommandAvailabilityControl = true;

            // Each branch identifies the object kind by reference equality between the view's
            // DataSet and one of the actual...ObjectsList fields; the first match wins. A DataSet
            // matching none adds only the common entries further down.
            if (ReferenceEquals(dataView.Table.DataSet, actualBackingObjectsList))
            {
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdCopySampleBacking);
                    popupMenu.ItemLinks.Add(cmdCloneSampleBacking);
                }
                // Paste is offered whether or not rows are selected, so items can be pasted into
                // an empty grid.
                popupMenu.ItemLinks.Add(cmdPasteSampleBacking);

                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdDeleteSampleBacking);

                if (gridView.SelectedRowsCount == 1)
                    popupMenu.ItemLinks.Add(cmdRenameSampleBacking);
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualCalibrationBackingObjectsList))
            {
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdCopySampleCalibrationBacking);
                    popupMenu.ItemLinks.Add(cmdCloneSampleCalibrationBacking);
                }
                popupMenu.ItemLinks.Add(cmdPasteSampleCalibrationBacking);

                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdDeleteSampleCalibrationBacking);

                if (gridView.SelectedRowsCount == 1)
                    popupMenu.ItemLinks.Add(cmdRenameSampleCalibrationBacking);
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualCatalogObjectsList))
            {
                // Catalog samples add export and the shared cmdUploadSample for any selection, and
                // recipe calculation only for a single one.
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdCopySampleCatalog);
                    popupMenu.ItemLinks.Add(cmdCloneSampleCatalog);
                }

                popupMenu.ItemLinks.Add(cmdPasteSampleCatalog);
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdDeleteSampleCatalog);
                    popupMenu.ItemLinks.Add(cmdExportSampleCatalog);
                    // The same cmdUploadSample link is also added for standards below; only one
                    // branch runs per click, so it never appears twice.
                    popupMenu.ItemLinks.Add(cmdUploadSample);
                }

                if (gridView.SelectedRowsCount == 1)
                {
                    popupMenu.ItemLinks.Add(cmdRenameSampleCatalog);
                    popupMenu.ItemLinks.Add(cmdCalculateRecipeCatalog);
                }
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualStandardObjectsList))
            {
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdCopySampleStandard);
                    popupMenu.ItemLinks.Add(cmdCloneSampleStandard);
                }

                popupMenu.ItemLinks.Add(cmdPasteSampleStandard);
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdDeleteSampleStandard);
                    popupMenu.ItemLinks.Add(cmdExportSampleStandard);
                    popupMenu.ItemLinks.Add(cmdUploadSample);
                }

                // Reports, the export to the named format and recipe calculation each need exactly
                // one selected standard.
                if (gridView.SelectedRowsCount == 1)
                {
                    popupMenu.ItemLinks.Add(cmdRenameSampleStandard);
                    popupMenu.ItemLinks.Add(cmdExportStandardDravavo);

                    popupMenu.ItemLinks.Add(cmdSampleStandardReport);
                    popupMenu.ItemLinks.Add(cmdSampleStandardReportFromTemplate);
                    popupMenu.ItemLinks.Add(cmdSampleStandardReportUser1);
                    popupMenu.ItemLinks.Add(cmdSampleStandardReportUser2);
                    popupMenu.ItemLinks.Add(cmdCalculateRecipeStandard);
                }
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualSpectroObjectsList))
            {
                // Spectro rows reuse the standard copy and clone commands and get no paste, delete
                // or rename entries.
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdCopySampleStandard);
                    popupMenu.ItemLinks.Add(cmdCloneSampleStandard);
                }
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualColorantSetObjectsList))
            {
                // Colorant sets allow delete for any selection, but copy and export need exactly
                // one selected set; paste is always offered.
                enableCommandAvailabilityControl = false;
                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdDeleteColorantSet);

                if (gridView.SelectedRowsCount == 1)
                {
                    popupMenu.ItemLinks.Add(cmdCopyColorantSet);
                    popupMenu.ItemLinks.Add(cmdExportColorantSet);
                }

                popupMenu.ItemLinks.Add(cmdPasteColorantSet);
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualResultObjectsList))
            {
                // Result rows allow delete, rename, export and save-copy for any non-empty
                // selection. Dispense and the report variants need exactly one row.
                enableCommandAvailabilityControl = false;
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdCopyRecipe);
                    popupMenu.ItemLinks.Add(cmdCloneRecipe);
                }

                popupMenu.ItemLinks.Add(cmdPasteRecipe);
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdDeleteRecipe);
                    popupMenu.ItemLinks.Add(cmdRenameRecipe);
                    popupMenu.ItemLinks.Add(cmdExportRecipe);
                    popupMenu.ItemLinks.Add(cmdSaveRecipeCopy);
                }

                if (gridView.SelectedRowsCount == 1)
                {
                    popupMenu.ItemLinks.Add(cmdDispenseRecipe);
                    popupMenu.ItemLinks.Add(cmdResultReport);
                    popupMenu.ItemLinks.Add(cmdResultReportFromTemplate);
                    popupMenu.ItemLinks.Add(cmdResultReportUser1);
                    popupMenu.ItemLinks.Add(cmdResultReportUser2);
                }
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualTemplateObjectsList))
            {
                // Templates allow copy, clone, delete and rename for any non-empty selection, and
                // paste always.
                enableCommandAvailabilityControl = false;
                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdCopyTemplate);

                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdCloneTemplate);

                popupMenu.ItemLinks.Add(cmdPasteTemplate);

                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdDeleteTemplate);

                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdRenameTemplate);
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualCanObjectsList))
            {
                // Cans offer new and paste with no selection. Rename, new-from-template, delete
                // and clone need at least one selected can.
                enableCommandAvailabilityControl = false;
                if (gridView.SelectedRowsCount > 0)
                    popupMenu.ItemLinks.Add(cmdCanRename);

                popupMenu.ItemLinks.Add(cmdCanNew);

                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdCanNewFromTemplate);
                    popupMenu.ItemLinks.Add(cmdCanDelete);
                    popupMenu.ItemLinks.Add(cmdCanClone);
                }

                popupMenu.ItemLinks.Add(cmdCanPaste);
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualStandardTemplateObjectsList))
            {
                // Standard templates follow the same pattern: delete, copy and clone for any
                // selection, paste always, rename for exactly one.
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdDeleteSampleStandardTemplate);
                    popupMenu.ItemLinks.Add(cmdCopySampleStandardTemplate);
                    popupMenu.ItemLinks.Add(cmdCloneSampleStandardTemplate);
                }
                popupMenu.ItemLinks.Add(cmdPasteSampleStandardTemplate);

                if (gridView.SelectedRowsCount == 1)
                    popupMenu.ItemLinks.Add(cmdRenameSampleStandardTemplate);
            }
            else if (ReferenceEquals(dataView.Table.DataSet, actualReportTemplateObjectsList))
            {
                // Report templates have no clone entry; rename needs exactly one selected row.
                if (gridView.SelectedRowsCount > 0)
                {
                    popupMenu.ItemLinks.Add(cmdDeleteReportTemplate);
                    popupMenu.ItemLinks.Add(cmdCopyReportTemplate);
                }

                popupMenu.ItemLinks.Add(cmdPasteReportTemplate);

                if (gridView.SelectedRowsCount == 1)
                    popupMenu.ItemLinks.Add(cmdRenameReportTemplate);
            }

            // Goto Item is offered only when the table carries a FolderOID column and exactly one
            // row is selected. It opens a new menu group.
            if (dataView.Table.Columns.Contains("FolderOID") && gridView.SelectedRowsCount == 1)
                popupMenu.ItemLinks.Add(cmdGotoItem).BeginGroup = true;

            // Select all        
            if (gridView.RowCount > 1 && gridObjectsList.OptionsSelection.MultiSelect)
                popupMenu.ItemLinks.Add(cmdGridSelectAll).BeginGroup = true;

            // Properties (must be last in the context menu)
            if (gridView.RowCount >= 1 && gridView.SelectedRowsCount == 1 && enableCommandAvailabilityControl)
            {
                // Properties needs either the write or the read permission for the object kind.
                // For example, a user with only StandardRecipeR still gets Properties on a single
                // selected standard.
                if (ReferenceEquals(dataView.Table.DataSet, actualStandardObjectsList))
                {
                    if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardRw) ||
                        ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardRecipeR))

                        popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
                else if (ReferenceEquals(dataView.Table.DataSet, actualCalibrationBackingObjectsList))
                {
                    if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CalibrationSubstrateW)
                        || ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CalibrationSubstrateR))
                        popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
                else if (ReferenceEquals(dataView.Table.DataSet, actualBackingObjectsList))
                {
                    if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateW)
                        || ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateR))
                        popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
                else if (ReferenceEquals(dataView.Table.DataSet, actualCatalogObjectsList))
                {
                    if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CatalogW)
                        || ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CatalogR))
                        popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
                else if (ReferenceEquals(dataView.Table.DataSet, actualStandardTemplateObjectsList))
                {
                    if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardTemplateW)
                        || ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardTemplateR))
                        popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
                else if (ReferenceEquals(dataView.Table.DataSet, actualBrandObjectsList))
                {
                    // No earlier branch handles actualBrandObjectsList, so a brand grid gets only
                    // Goto, Select All and this permission-gated Properties entry.
                    if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BrandView)
                        || ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BrandEdit))
                        popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
                else if (ReferenceEquals(dataView.Table.DataSet, actualReportTemplateObjectsList))
                {
                    // Report templates get Properties without any permission check.
                    popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
                else
                {
                    // Fallback for DataSets without their own check. For example, one selected
                    // spectro row or an unmatched DataSet gets Properties unconditionally.
                    popupMenu.ItemLinks.Add(cmdProperties).BeginGroup = true;
                }
            }

            // Unlike the QC path, this popup is shown without checking the link count, so it opens
            // even if no entry was added.
            popupMenu.ShowPopup(MousePosition);
        }
    }
}

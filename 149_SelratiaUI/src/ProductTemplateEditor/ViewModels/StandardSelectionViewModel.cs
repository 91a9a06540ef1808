/*
 * Keeps the list of standards for one product template: a grid over the template's collection
 * items, pickers that add samples, recipes or folders, and confirm-then-remove actions for one
 * standard or all of them. InitAsync must run first, because it stores the template and the parent
 * editor that every command and the grid read. The two add commands share a one-slot semaphore, so
 * only one picker flow runs at a time, and Loading reports whether that slot is held. Each add or
 * remove ends by calling the parent's StandardsViewModel.NotifyNumStandardsChange so the shown
 * count is re-read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Localization;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Utilities;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Events;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels
{
    public class StandardSelectionViewModel : ColibriViewModel
    {
        private readonly IProductTemplateService productTemplateService;
        private readonly IProductTemplateBizService productTemplateBizService;
        private readonly ILibraryUiService libraryUiService;
        /// <summary>
        /// One slot shared by AddSamplesCommand and AddFolderCommand, so a second add waits until
        /// the first picker flow has finished.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(SemaphoreCount, SemaphoreCount);
        private readonly IColibriLogger log;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private ProductTemplateEditorBaseViewModel productTemplateEditorBaseViewModel;

        private const int SemaphoreCount = 1;

        /// <summary>
        /// Public fields formatted once when the instance is built, so a later change of localized
        /// literals is not reflected here.
        /// </summary>
        public string StandardSelectionLabel =
            string.Format(LiteralsResx.Z0Selection, CustomizedLiterals.Standard);
        public string AddStandardsCatalogsLabel =
            string.Format(LiteralsResx.Add01, CustomizedLiterals.Standard, LiteralsResx.CATALOGS);

        private GenericGridViewModel<ColibriCollectionItem> gridViewModel;
        private RamphastosVoidCommand addSamplesCommand;
        private RamphastosVoidCommand addFolderCommand;
        private RamphastosParameterCommand<string> removeStandardCommand;
        private RamphastosVoidCommand removeAllStandardsCommand;

        public StandardSelectionViewModel(
            IProductTemplateService productTemplateService,
            IColibriLogger log,
            IProductTemplateBizService productTemplateBizService,
            ILibraryUiService libraryUiService,
            IDataBrowserBizService dataBrowserBizService)
        {
            this.WatchPropertyChanges = true;
            this.productTemplateService = productTemplateService;
            this.log = log;
            this.productTemplateBizService = productTemplateBizService;
            this.libraryUiService = libraryUiService;
            this.dataBrowserBizService = dataBrowserBizService;
        }

        /// <summary>
        /// Stores the template and parent and builds the grid synchronously; Task.Delay(0) is
        /// already complete, so the await does not yield.
        /// </summary>
        public async Task InitAsync(ProductTemplate productTemplate, ProductTemplateEditorBaseViewModel parent)
        {
            ProductTemplate = productTemplate;
            productTemplateEditorBaseViewModel = parent;
            SetGrid();
            await Task.Delay(0).ConfigureAwait(false);
        }

        public GenericGridViewModel<ColibriCollectionItem> GridViewModel
        {
            get => gridViewModel;
            private set => SetValue(ref gridViewModel, value);
        }

        /// <summary>
        /// True while an add command holds the single semaphore slot (CurrentCount 0), false once
        /// it is released (CurrentCount 1).
        /// </summary>
        public bool Loading => semaphoreSlim.CurrentCount < 1;

        private ProductTemplate ProductTemplate { get; set; }

        /// <summary>
        /// Command to add standard colors.
        /// </summary>
        public RamphastosVoidCommand AddSamplesCommand => addSamplesCommand ?? (CreateCommand(ref addSamplesCommand,
            async () =>
            {
                // Records whether the slot was really taken, so the finally block releases only
                // what this run acquired; if the wait is cancelled it throws and nothing is
                // released.
                var waitSuccess = false;
                try
                {
                    waitSuccess = await semaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken)
                        .ConfigureAwait(false);
                    // Raised right after the slot is taken so bindings see Loading turn true for
                    // the whole picker flow.
                    OnPropertyChanged(nameof(Loading));
                    // The slot stays held until the modal library call returns, including the
                    // OnSamplesSelectedAsync callback it is given.
                    await libraryUiService.SelectMultipleSamplesFromModalLibraryAsync(this, OnSamplesSelectedAsync, false,
                        null, cancellationToken:RamphastosCancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is logged at debug level only and shows no error to the user.
                    log.Debug(ex);
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(log, ex, ColibriModuleEnum.ProductTemplatesEditor, nameof(AddSamplesCommand));
                }
                finally
                {
                    if (waitSuccess)
                    {
                        semaphoreSlim.Release();
                    }
                    // Raised whether or not the slot was acquired, so Loading is re-read after
                    // every run, including failed ones.
                    OnPropertyChanged(nameof(Loading));
                }
            },
            nameof(AddSamplesCommand)));

        /// <summary>
        /// Command to add folders.
        /// </summary>
        public RamphastosVoidCommand AddFolderCommand => addFolderCommand ?? (CreateCommand(ref addFolderCommand,
            async () =>
            {
                var waitSuccess = false;
                try
                {
                    waitSuccess = await semaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken)
                        .ConfigureAwait(false);
                    OnPropertyChanged(nameof(Loading));
                    // The picker offers standard, catalog and result folders; the chosen folder
                    // reaches AddFolderToCollectionAsync through OnFolderSelectedAsync.
                    await libraryUiService.SelectFolderFromModalLibraryAsync(this,
                        OnFolderSelectedAsync,
                        new []{FolderType.Standard, FolderType.Catalog, FolderType.Result},
                        null, cancellationToken:RamphastosCancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException ex)
                {
                    log.Debug(ex);
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(log, ex, ColibriModuleEnum.ProductTemplatesEditor, nameof(AddFolderCommand));
                }
                finally
                {
                    if (waitSuccess)
                    {
                        semaphoreSlim.Release();
                    }
                    OnPropertyChanged(nameof(Loading));
                }
            },
            nameof(AddFolderCommand)));

        /// <summary>
        /// Command to remove a specific standard colors.
        /// </summary>
        public RamphastosParameterCommand<string> RemoveStandardCommand => removeStandardCommand ?? (CreateCommand(
            ref removeStandardCommand,
            x =>
            {
                try
                {
                    // The box only asks for confirmation; the removal runs later in the callback
                    // with the oid string x, so this catch covers only showing the box.
                    RamphastosMessageBox.Show(LiteralsResx.DoYouWantToRemoveTheStandard,
                        LiteralsResx.REMOVE,
                        MessageBoxButtons.OkCancel,
                        button =>
                        {
                            RemoveStandardAction(button, x);
                        });
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ProductTemplatesEditor, nameof(RemoveStandardCommand));
                }
            },
            nameof(RemoveStandardCommand)));

        /// <summary>
        /// Command to clear all standard colors.
        /// </summary>
        public RamphastosVoidCommand RemoveAllStandardsCommand => removeAllStandardsCommand ?? (CreateCommand(ref removeAllStandardsCommand,
            () =>
            {
                try
                {
                    // The button choice is handed straight to RemoveAllStandardsAction, which acts
                    // only on Ok.
                    RamphastosMessageBox.Show(LiteralsResx.DoYouWantToRemoveAllStandards,
                        LiteralsResx.REMOVE,
                        MessageBoxButtons.OkCancel,
                        RemoveAllStandardsAction);
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ProductTemplatesEditor, nameof(RemoveAllStandardsCommand));
                }
            },
            nameof(RemoveAllStandardsCommand)));

        
        /// <summary>
        /// Add standard colors by Oids.
        /// </summary>
        /// <param name="oids">Oids of sample or recipes.</param>
        public async System.Threading.Tasks.Task AddStandardsByOidAsync(IList<Guid> oids)
        {
            // After the service adds the oids, UpdateNumStandards recomputes the template's count
            // before the parent is told to re-read it; without that step the notification would
            // show the old value.
            await productTemplateBizService.AddStandardsToCollectionByOidAsync(ProductTemplate, oids,
                RamphastosCancellationToken).ConfigureAwait(false);
            ProductTemplate.UpdateNumStandards();
            productTemplateEditorBaseViewModel.StandardsViewModel.NotifyNumStandardsChange();
        }

        public void RemoveStandardAction(MessageBoxButton button, string oidString)
        {
            try
            {
                // Cancel or any other button leaves the collection unchanged.
                if (button == MessageBoxButton.Ok)
                {
                    if (!RemoveStandard(oidString))
                    {
                        // A false result becomes an error toast, while exceptions such as a
                        // malformed oid string go to the catch below and show a generic error box.
                        CreateToastr("Could not remove the standard.",
                            LiteralsResx.ERROR, ToastrTypeEnum.Error, ToastrMessageTypeEnum.SimpleText);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Error in RemoveStandardAction", e);
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
            }
        }

        public void RemoveAllStandardsAction(MessageBoxButton button)
        {
            try
            {
                if (button == MessageBoxButton.Ok)
                {
                    ClearAllStandards();
                }
            }
            catch (Exception e)
            {
                // Shares its log text with the single-remove action, so the message alone does not
                // say which action failed.
                log.Error("Error in RemoveStandardAction", e);
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
            }
        }

        private void SetGrid()
        {
            // Four columns: a narrow colour swatch, name, info and a remove-button cell whose
            // template raises the remove action per row.
            var columnDefinitons = new ObservableCollection<ColumnDefiniton>
            {
                new()
                {
                    name = "ColorPreview",
                    displayName = " ",
                    enableSorting = false,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
                    maxWidth = 31,
                    enableColumnResizing = false
                },
                new()
                {
                    name = "Name",
                    displayName = LiteralsResx.NAME,
                    enableSorting = false,
                    enableColumnMenu = false,
                },
                new()
                {
                    name = "Info",
                    displayName = LiteralsResx.Info,
                    enableSorting = false,
                    enableColumnMenu = false
                },
                new()
                {
                    name = LiteralsResx.REMOVE,
                    enableSorting = false,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/ProductTemplateEditor/templates/removeCollectionItem.html",
                    cellTooltip = true,
                    maxWidth = 30
                }
            };
            
            // The grid binds to the items of the first collection link, so the template must have
            // at least one entry there or indexing throws.
            var sourceCollection = ProductTemplate.ColibriCollectionProductTemplate[0].ColibriCollection.ColibriCollectionItems;

            var gridOptions = new GridOptions<ColibriCollectionItem>(columnDefinitons, sourceCollection)
            {
                enableGridMenu = false,
                enableExpandable = false,
                flatEntityAccess = true,
                fastWatch = true,
                excessRows = 30,
                enableColumnResizing = false,
                enableRowHeaderSelection = false,
                enableRowSelection = false
            };
            // Replacing GridViewModel through SetValue lets bindings pick up the new grid.
            GridViewModel = new GenericGridViewModel<ColibriCollectionItem>(gridOptions);
        }
        private bool RemoveStandard(string oidString)
        {
            // Guid.Parse throws a FormatException on a malformed string, and RemoveStandardAction
            // catches it.
            var oid = Guid.Parse(oidString);
            var success = RemoveStandardByOid(oid);
            productTemplateEditorBaseViewModel.StandardsViewModel.NotifyNumStandardsChange();
            return success;
        }

        private bool RemoveStandardByOid(Guid oid)
        {
            // The service reports whether the oid was removed; its result is passed up unchanged
            // to decide whether the toast is shown.
            var success = productTemplateService.RemoveStandard(ProductTemplate, oid);
            productTemplateEditorBaseViewModel.StandardsViewModel.NotifyNumStandardsChange();
            return success;
        }

        private void ClearAllStandards()
        {
            // Unlike the add paths, no UpdateNumStandards call is made here before the count
            // notification.
            productTemplateService.RemoveAllStandards(ProductTemplate);
            productTemplateEditorBaseViewModel.StandardsViewModel.NotifyNumStandardsChange();
        }

        private async Task OnFolderSelectedAsync(object sender, FolderSelectedEventArgs e)
        {
            // Adds exactly one folder, the one picked in the modal library.
            await AddFolderToCollectionAsync(e.Folder.Oid).ConfigureAwait(false);
        }

        private async Task AddFolderToCollectionAsync(Guid folderOid)
        {
            await productTemplateBizService.AddFoldersToCollectionByOidAsync(ProductTemplate, new []{folderOid},
                RamphastosCancellationToken).ConfigureAwait(false);
            ProductTemplate.UpdateNumStandards();
            productTemplateEditorBaseViewModel.StandardsViewModel.NotifyNumStandardsChange();
        }

        private async Task OnSamplesSelectedAsync(object sender, ElementSelectedEventArgs e)
        {
            // A null or empty selection returns before any loading, so nothing is added.
            if (e.Elements == null || !e.Elements.Any())
            {
                return;
            }

            var selected = await dataBrowserBizService.LoadElementsForNavigationAsync(
                e.Elements,
                RamphastosCancellationToken).ConfigureAwait(false);

            // If any selected element is a recipe, only recipes are used and samples are ignored;
            // for example two recipes and one sample give two oids, each the standard sample oid
            // of that recipe's last result.
            if (selected.Any(i => i is IPreviewRecipe))
            {
                await AddStandardsByOidAsync(selected
                    .Where(i => i is IPreviewRecipe)
                    .Select(i => (i as IPreviewRecipe)?.GetLastResult()?.StandardSampleOid ?? Guid.Empty)
                    .ToList()).ConfigureAwait(false);
            }
            else
            {
                // Reached only when no recipe was picked; each selected sample's own oid is added.
                await AddStandardsByOidAsync(selected
                    .Where(i => i is IPreviewSample)
                    .Select(i => i.Oid)
                    .ToList()).ConfigureAwait(false);
            }

        }
    }
    
}

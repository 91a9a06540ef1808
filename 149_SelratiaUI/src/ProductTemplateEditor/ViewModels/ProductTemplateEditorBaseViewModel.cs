/*
 * Edits a single product template in a routed view. InitAsync loads the template into three child
 * view models (properties, standards, template tree), and the save and batch-calculation commands
 * all act on that same ProductTemplate instance. A one-slot semaphore serializes InitAsync, Save
 * and SaveAs, and its current count drives the Loading flag, which is raised before and after each
 * guarded operation. SaveAsync runs a warning check, then asks for a folder and name when the
 * template has no folder, in production mode, or for Save As. SaveSilentlyAsync then persists the
 * template and re-runs Init so the children reload. Batch calculations must pass an error check
 * and a warning check before they are enqueued, and closing prompts to save when the service
 * reports unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using ObriLin.Core.Commands;
using ObriLin.Core.Routing;

using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.ProductTemplateEditor.ViewModels
{
    /// <summary>
    /// The routed segment is Route followed by the template's Oid, which matches the tail of the
    /// path that BuildRoute produces.
    /// </summary>
    [RamphastosRouting(Route + "/{ProductTemplateOid}")]
    public class ProductTemplateEditorBaseViewModel : ColibriViewModel, IDisposable,
                                                      IClosableAware, IRouting, IWindowName
    {
        private readonly IColibriLogger log;
        private readonly IProductTemplateService productTemplateService;
        private readonly IProductTemplateBizService productTemplateBizService;
        private readonly ILibraryUiService libraryUiService;
        private readonly IBatchCalculationService batchCalculationService;
        public const string Route = "producttemplate";
        /// <summary>
        /// A count of one makes the semaphore act as a mutex, and Loading compares the live count
        /// against this same constant.
        /// </summary>
        private const int SemaphoreCount = 1;
        private PropertiesViewModel propertiesViewModel;
        private StandardsViewModel standardsViewModel;
        private TemplateTreeViewModel templateTreeViewModel;
        private string name;
        private bool ignoreWarnings;
        private bool lastBatchEnqueueSuccessful;
        private bool lastSaveOfProductTemplateWasSuccessful;
        private string selectedProductTemplateTab;

        /// <summary>
        /// The initial and maximum counts are both one, so only one guarded operation runs at a
        /// time. Later callers wait with no timeout until the slot is released or the view model's
        /// token cancels the wait.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new(SemaphoreCount, SemaphoreCount);
        /// <summary>
        /// The list is replaced as a whole on each CheckForWarningsAsync call, so it holds only the
        /// colorant sets reported by the latest check.
        /// </summary>
        internal readonly List<ColorantSet> UsedColorantSets = [];

        /// <summary>
        /// The three child view models are created once here and kept for the editor's lifetime.
        /// Init only re-initializes them with the current template and never replaces them.
        /// </summary>
        public ProductTemplateEditorBaseViewModel(IProductTemplateService productTemplateService, IColibriLogger log,
            IProductTemplateBizService productTemplateBizService, ILibraryUiService libraryUiService,
            IObjectFactory objectFactory, IBatchCalculationService batchCalculationService)
        {
            WatchPropertyChanges = true;
            this.productTemplateService = productTemplateService;
            this.log = log;
            this.productTemplateBizService = productTemplateBizService;
            this.libraryUiService = libraryUiService;
            this.batchCalculationService = batchCalculationService;

            PropertiesViewModel = objectFactory.Create<PropertiesViewModel>();
            StandardsViewModel = objectFactory.Create<StandardsViewModel>();
            TemplateTreeViewModel = objectFactory.Create<TemplateTreeViewModel>();
        }

        /// <summary>
        /// Builds the path as "main/" + Route + "/" + the Oid in the Guid's default hyphenated
        /// format, so the result reads "main/producttemplate/&lt;oid&gt;".
        /// </summary>
        public static string BuildRoute(Guid productTemplateOid)
        {
            return $"main/" +
                   $"{Route}/" +
                   $"{productTemplateOid}";
        }

        public string GetRoute()
        {
            return BuildRoute(ProductTemplateOid);
        }

        /// <summary>
        /// A template named "Base Coat" yields "Base Coat - " followed by the localized editor
        /// title. With no template or an empty name, only the title is returned.
        /// </summary>
        public string TryGetName()
        {
            var myName = ProductTemplate?.Name ?? "";
            if (string.IsNullOrEmpty(myName))
            {
                return LiteralsResx.ProductTemplateEditor;
            }

            return myName + " - " + LiteralsResx.ProductTemplateEditor;
        }

        /// <summary>
        /// ProductTemplate must be assigned before Name, because the Name setter writes back into
        /// ProductTemplate.Name. tabName must be non-null because the tab setter calls Equals on
        /// it.
        /// </summary>
        private async Task Init(ProductTemplate productTemplate, string tabName)
        {
            ProductTemplate = productTemplate;
            Name = ProductTemplate.Name;

            SelectedProductTemplateTab = tabName;
            foreach (SequentialGroup sequentialGroup in ProductTemplate.SequentialGroups)
            {
                if (sequentialGroup.FolderCollection != null)
                {
                    new FolderFilterSet(sequentialGroup.FolderCollection.ColibriCollectionItems.Select(i => i.ItemOid))
                        .ForNavigation = true;
                }
            }

            // The children are initialized in a fixed order: properties, then standards, then the
            // tree. The ingredient combination lists load only after the tree has its template.
            await PropertiesViewModel.InitAsync(ProductTemplate).ConfigureAwait(false);
            await StandardsViewModel.InitAsync(ProductTemplate, this).ConfigureAwait(false);
            await TemplateTreeViewModel.InitAsync(ProductTemplate, this).ConfigureAwait(false);
            await TemplateTreeViewModel.LoadIngredientCombiListsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The flags are stored before Init runs, so they are already set when the child view
        /// models receive this instance. Loading always opens on the properties tab.
        /// </summary>
        public async Task InitAsync(ProductTemplate productTemplate, bool isRemoteCalculationAllowed,
            bool isLocalCalculationAllowed, bool isInEditMode, bool isInProductionMode, bool hasEditPermission)
        {
            // waitSuccess records whether the slot was actually taken, so the finally block
            // releases it only in that case. A cancelled wait throws before the slot is acquired
            // and leaves the count untouched.
            bool waitSuccess = false;
            try
            {
                waitSuccess = await semaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken)
                                                 .ConfigureAwait(false);
                // The slot is now held and the count is zero, so bindings re-reading Loading see
                // true.
                OnPropertyChanged(nameof(Loading));

                IsRemoteCalculationAllowed = isRemoteCalculationAllowed;
                IsLocalCalculationAllowed = isLocalCalculationAllowed;
                IsInEditMode = isInEditMode;
                IsInProductionMode = isInProductionMode;
                HasEditPermission = hasEditPermission;

                await Init(productTemplate, this.PropertiesName);
            }
            catch (OperationCanceledException e)
            {
                log.Debug(e);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ColorMatch);
            }
            finally
            {
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }

                // Raised after the release so bindings see Loading return to false, unless another
                // waiter has already taken the slot.
                OnPropertyChanged(nameof(Loading));
            }
        }

        public PropertiesViewModel PropertiesViewModel
        {
            get => propertiesViewModel;
            private set => SetValue(ref propertiesViewModel, value);
        }

        public StandardsViewModel StandardsViewModel
        {
            get => standardsViewModel;
            private set => SetValue(ref standardsViewModel, value);
        }

        public TemplateTreeViewModel TemplateTreeViewModel
        {
            get => templateTreeViewModel;
            private set => SetValue(ref templateTreeViewModel, value);
        }

        /// <summary>
        /// Not a notifying property by itself; it changes only when the guarded methods raise it
        /// explicitly. For example, an idle count of 1 gives false and a held count of 0 gives
        /// true.
        /// </summary>
        public bool Loading => semaphoreSlim.CurrentCount < SemaphoreCount;
        public Guid ProductTemplateOid => ProductTemplate?.Oid ?? Guid.Empty;
        public ProductTemplate ProductTemplate { get; set; }
        
        /// <summary>
        /// The setter keeps the view model name and the entity name in step, so assigning Name
        /// while ProductTemplate is null throws.
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                SetValue(ref name, value);
                ProductTemplate.Name = value;
            }
        }

        public bool IgnoreWarnings
        {
            get => ignoreWarnings;
            set => SetValue(ref ignoreWarnings, value);
        }

        /// <summary>
        /// These identifiers name the tabs. InitAsync passes PropertiesName, and the tab setter
        /// compares against TemplateTreeName.
        /// </summary>
        public string PropertiesName => "InfoProperties";
        public string StandardsName => "ColorStandards";
        public string TemplateTreeName => "TemplateTree";

        public bool LastBatchEnqueueSuccessful
        {
            get => lastBatchEnqueueSuccessful;
            private set => SetValue(ref lastBatchEnqueueSuccessful, value);
        }

        public bool LastSaveOfProductTemplateWasSuccessful
        {
            get => lastSaveOfProductTemplateWasSuccessful;
            private set => SetValue(ref lastSaveOfProductTemplateWasSuccessful, value);
        }

        public bool IsRemoteCalculationAllowed { get; private set; }
        public bool IsLocalCalculationAllowed { get; private set; }
        public bool IsInEditMode { get; private set; }
        public bool IsInProductionMode { get; private set; }
        public bool HasEditPermission { get; private set; }

        /// <summary>
        /// Selecting the tree tab first refreshes the scan type and then the sequential groups. The
        /// setter blocks on Wait until the refresh finishes, and only after that is the new tab
        /// value stored and notified.
        /// </summary>
        public string SelectedProductTemplateTab
        {
            get => selectedProductTemplateTab;
            set
            {
                if (value.Equals(TemplateTreeName))
                {
                    templateTreeViewModel.RefreshBatchRecipeScanType();
                    Task.Run(() => TemplateTreeViewModel.RefreshSequentialGroupsAsync()).Wait();
                }

                SetValue(ref selectedProductTemplateTab, value);
            }
        }

        /// <summary>
        /// Takes the same semaphore as InitAsync, so a save cannot overlap loading or another save.
        /// A false result is only logged here, because the user-facing toasts come from
        /// SaveSilentlyAsync.
        /// </summary>
        [RamphastosCommand]
        public async Task SaveCommand()
        {
            bool waitSuccess = false;
            try
            {
                waitSuccess = await semaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken)
                                                 .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                if (!await SaveAsync(saveAs: false).ConfigureAwait(true))
                {
                    this.log.Debug("SaveCommand fails");
                }
            }
            catch (OperationCanceledException e)
            {
                log.Debug(e);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ColorMatch);
            }
            finally
            {
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// Differs from SaveCommand only in passing saveAs true. That forces the folder and name
        /// dialog and, in SaveSilentlyAsync, regenerates identifiers before saving.
        /// </summary>
        [RamphastosCommand]
        public async Task SaveAsCommand()
        {
            bool waitSuccess = false;
            try
            {
                waitSuccess = await semaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken)
                                                 .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                if (!await SaveAsync(saveAs: true).ConfigureAwait(true))
                {
                    this.log.Debug("SaveAsCommand fails");
                }
            }
            catch (OperationCanceledException e)
            {
                log.Debug(e);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ColorMatch);
            }
            finally
            {
                if (waitSuccess)
                {
                    semaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// Not guarded by the semaphore, so it can run while a save or load is in progress. Any
        /// exception is shown rather than rethrown.
        /// </summary>
        [RamphastosCommand]
        public async Task StartRemoteBatchCalculationCommand()
        {
            try
            {
                await EnqueueRemoteBatchCalculationAsync().ConfigureAwait(true);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ColorMatch);
            }
        }

        [RamphastosCommand]
        public async Task StartLocalBatchCalculationCommand()
        {
            try
            {
                await EnqueueLocalBatchCalculationAsync().ConfigureAwait(true);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModuleEnum.ColorMatch);
            }
        }

        /// <summary>
        /// The flag is reset first so it reflects only this attempt. The Save As preparation runs
        /// outside the try block, so its exceptions reach the caller.
        /// </summary>
        public async Task<bool> SaveSilentlyAsync(bool saveAs)
        {
            LastSaveOfProductTemplateWasSuccessful = false;

            if (saveAs)
            {
                productTemplateService.CreateNewGuidsInPlace(ProductTemplate);
                productTemplateService.RemoveDeletedEntities(ProductTemplate);
            }

            bool isSuccessful;
            try
            {
                // When there is nothing to save, a success toast is shown and true is returned
                // without calling Init. LastSaveOfProductTemplateWasSuccessful stays false on this
                // path.
                if (!productTemplateService.HasUnsavedChanges(ProductTemplate))
                {
                    CreateToastr(LiteralsResx.NothingToBeSaved, ProductTemplate.Name,
                        ToastrTypeEnum.Success, ToastrMessageTypeEnum.RestApi);
                    return true;
                }

                // The modification date is stamped in UTC only when a save is actually sent to the
                // biz service.
                ProductTemplate.ModificationDate = DateTime.UtcNow;

                isSuccessful =
                    await productTemplateBizService.SaveAsync(ProductTemplate, RamphastosCancellationToken)
                        .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log.Error("Error during save in ProductTemplateEditorBaseViewModel: " + e);
                isSuccessful = false;
            }

            if (isSuccessful)
            {
                LastSaveOfProductTemplateWasSuccessful = true;
                CreateToastr(LiteralsResx.SuccessfullySaved, ProductTemplate.Name,
                    ToastrTypeEnum.Success, ToastrMessageTypeEnum.RestApi);
            }
            else
            {
                CreateToastr(LiteralsResx.ErrorDuringSaving, ProductTemplate.Name,
                    ToastrTypeEnum.Success, ToastrMessageTypeEnum.RestApi);
            }

            // Init runs after both success and failure and keeps the current tab. The children
            // therefore rebuild from the same, possibly mutated, ProductTemplate.
            await Init(ProductTemplate, SelectedProductTemplateTab);
            return isSuccessful;
        }

        /// <summary>
        /// With no unsaved changes, this returns at once without calling
        /// closingActionToBeContinued. Otherwise it pushes the dialog and returns before the user
        /// answers, and the callback runs later.
        /// </summary>
        public Task TryCloseWithActionAsync(Func<Task> closingActionToBeContinued, CancellationToken ct)
        {
            if (CanClose())
            {
                return Task.CompletedTask;
            }

            var dialogSettings = CustomDialogUiService.SaveDoNotSaveCancel(LiteralsResx.QUESTION,
                LiteralsResx.DoYouWantToSaveYourChanges,
                result =>
                {
                    // Save starts SaveCommand under the caller's token and does not run the
                    // closing action afterwards. DoNotSave runs the closing action under the view
                    // model's token, and any other answer is only logged.
                    if (result.MyResponse == SaveDoNotSaveCancelDialogSettings.Save)
                    {
                        Task.Run(SaveCommand, ct);
                    }
                    else if (result.MyResponse == SaveDoNotSaveCancelDialogSettings.DoNotSave)
                    {
                        if (closingActionToBeContinued == null)
                        {
                            log.Error("No closing action defined.");
                            return;
                        }

                        Task.Run(closingActionToBeContinued, RamphastosCancellationToken);
                    }
                    else
                    {
                        log.Debug("Cancelled");
                    }
                }, false, ColibriModule.General);
            PushCustomModalDialog(dialogSettings);

            return Task.CompletedTask;
        }

        /// <summary>
        /// True only when the service reports no unsaved changes for the current template.
        /// </summary>
        public bool CanClose()
        {
            if (productTemplateService.HasUnsavedChanges(ProductTemplate))
            {
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            TryTriggerDispose(true);
        }

        /// <summary>
        /// Production mode always takes the Save As path. The warning check only shows toasts and
        /// refreshes UsedColorantSets here; unlike batch calculation, it never blocks saving.
        /// </summary>
        private async Task<bool> SaveAsync(bool saveAs)
        {
            bool isSuccessful;
            if (IsInProductionMode)
            {
                saveAs = true;
            }

            await CheckForWarningsAsync().ConfigureAwait(false);

            // A template with no folder, or any Save As, goes through the library dialog. For a
            // template named "Base Coat", the suggested name is "Base Coat (2)".
            if (HasNeverBeenSavedBefore() || saveAs)
            {
                // isSuccessful is captured by the handler and set only when the user picks a
                // folder. Cancelling the dialog or returning no folder leaves it false.
                isSuccessful = false;
                await libraryUiService.SelectFolderAndNameForItemFromModalLibraryAsync(
                    this,
                    openFolderEventHandlerAsync: async (_, args) =>
                    {
                        if (args?.Folder == null)
                        {
                            isSuccessful = false;
                            return;
                        }

                        Check.ArgumentNullCheck(args.Folder, nameof(args.Folder), nameof(SaveAsync));
                        ProductTemplate.FolderOid = args.Folder.Oid;
                        Name = args.ElementName ?? "";

                        // saveAs is forwarded unchanged, so the first save of a new template keeps
                        // its identifiers while Save As regenerates them.
                        var result = await SaveSilentlyAsync(saveAs).ConfigureAwait(false);
                        isSuccessful = result;
                    },
                    folderTypes: [FolderType.ProductTemplate],
                    colibriModule: ColibriModule.ColorMatch,
                    folderOid: ProductTemplate.Folder?.Oid ?? Guid.Empty,
                    nameSuggestion: string.IsNullOrEmpty(ProductTemplate?.Name)
                        ? ""
                        : ProductTemplate.Name + " (2)",
                    doesItemWithThisNameAlreadyExistInFolderAsyncDelegate:
                    DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate,
                    cancelAction: null,
                    cancellationToken: RamphastosCancellationToken).ConfigureAwait(false);

                return isSuccessful;
            }

            // A template that already has a folder is saved in place, with no dialog and no
            // identifier changes.
            return await SaveSilentlyAsync(saveAs: false).ConfigureAwait(false);
        }

        /// <summary>
        /// The dialog supplies the folder Oid as a string. Guid.Parse throws a FormatException if
        /// that string is not a Guid.
        /// </summary>
        private Task<bool> DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate(string theName, string folderOid,
            CancellationToken ct)
        {
            return productTemplateBizService.DoesProductTemplateWithThisNameAlreadyExistInFolderAsync(
                theName, Guid.Parse(folderOid), ct);
        }

        /// <summary>
        /// A null FolderOid marks a template that was never stored in a folder. The save dialog
        /// handler assigns it on the first save.
        /// </summary>
        private bool HasNeverBeenSavedBefore()
        {
            return ProductTemplate.FolderOid == null;
        }

        private async Task EnqueueRemoteBatchCalculationAsync()
        {
            await EnqueueBatchCalculationAsync(isRemoteInsteadOfLocal: true).ConfigureAwait(false);
        }

        private async Task EnqueueLocalBatchCalculationAsync()
        {
            await EnqueueBatchCalculationAsync(isRemoteInsteadOfLocal: false).ConfigureAwait(false);
        }

        /// <summary>
        /// The warning check is started before the error check so both can proceed together. Its
        /// result is awaited only once the error check has passed.
        /// </summary>
        private async Task EnqueueBatchCalculationAsync(bool isRemoteInsteadOfLocal)
        {
            var checkForWarningsTask = productTemplateBizService.CheckForWarningsAsync(
                ProductTemplate, RamphastosCancellationToken);

            var (success, error) = batchCalculationService.CheckForErrors(ProductTemplate);
            // A failed error check shows the error text in a toast, logs it, and enqueues nothing.
            if (!success)
            {
                CreateToastr(string.Format(LiteralsResx.CannotStartBatchCalculation0, error),
                    LiteralsResx.Task, ToastrTypeEnum.Success, ToastrMessageTypeEnum.ToastError);
                log.Info("Cannot start batch calculation: " + error);
                return;
            }

            var (warnings, erroredResults, usedPriorCps) = await checkForWarningsTask.ConfigureAwait(false);
            // Every warning is toasted whether or not it blocks the calculation.
            CreateToastr(warnings);

            // With two warnings and IgnoreWarnings off, the user sees two warning toasts plus a
            // cannot-start toast, and nothing is enqueued. Turning IgnoreWarnings on lets the same
            // case proceed.
            if (warnings.Count > 0 && !IgnoreWarnings)
            {
                CreateToastr(string.Format(LiteralsResx.CannotStartBatchCalculation0,
                    LiteralsResx.WARNING), LiteralsResx.Task, ToastrTypeEnum.Success,
                    ToastrMessageTypeEnum.ToastError);
                log.Info("Cannot start batch calculation because there are warnings.");
                return;
            }

            CreateToastr(LiteralsResx.CreatingTask, LiteralsResx.Task, ToastrTypeEnum.Success,
                ToastrMessageTypeEnum.RestApi);

            var (isSuccessful, errorMessage) =
                await batchCalculationService.EnqueueBatchCalculationAsync(
                                       isRemoteInsteadOfLocal: isRemoteInsteadOfLocal, productTemplate: ProductTemplate,
                                       ct: RamphastosCancellationToken);
            // LastBatchEnqueueSuccessful is only ever set to true here, and a failed enqueue
            // leaves its previous value in place.
            if (isSuccessful)
            {
                log.Debug("Successfully saved task!");
                LastBatchEnqueueSuccessful = true;

                CreateToastr(LiteralsResx.StartingLocalBatchCalculation,
                    LiteralsResx.Task, ToastrTypeEnum.Success, ToastrMessageTypeEnum.RestApi);
            }
            else
            {
                CreateToastr(LiteralsResx.CouldNotCreateTask,
                    LiteralsResx.Task, ToastrTypeEnum.Success, ToastrMessageTypeEnum.RestApi);
                log.Debug("Could not start task!");
            }
        }

        /// <summary>
        /// The colorant sets used by the template are replaced before the warnings are toasted, so
        /// callers can read UsedColorantSets right after awaiting this method.
        /// </summary>
        public async Task CheckForWarningsAsync()
        {
            var (warnings, erroredResults, usedCps) =
                await productTemplateBizService.CheckForWarningsAsync(ProductTemplate, RamphastosCancellationToken)
                                               .ConfigureAwait(false);
            UsedColorantSets.Clear();
            UsedColorantSets.AddRange(usedCps);

            CreateToastr(warnings);
        }

        /// <summary>
        /// Each warning becomes its own toast with the text "Name: Description", titled with the
        /// editor literal. A list of three warnings produces three toasts.
        /// </summary>
        private void CreateToastr(IList<ColibriWarning> warnings)
        {
            foreach (ColibriWarning warning in warnings)
            {
                CreateToastr(warning.Name + ": " + warning.Description, LiteralsResx.ProductTemplateEditor,
                    ToastrTypeEnum.Success, ToastrMessageTypeEnum.ToastError);
            }
        }
    }
}

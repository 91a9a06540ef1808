/*
 * Manages a screen that lists absorbency definitions for one chosen colorant set and substrate
 * pair, and lets the user add, edit, save, cancel and delete them. A refresh loads every
 * definition with its colorant set and substrate previews into allAbsorbencyDefinitionModels.
 * SetFilteredCalibrations then copies the rows matching the two selected oids into
 * currentAbsorbencyDefinitionModels, which is the collection the grid is built on. Recently picked
 * colorant sets and substrates are held in two dictionaries and mirrored into user state, and
 * InitAsync restores them and the last selection after construction. The edit and the two browse
 * commands share a one-slot semaphore that Loading reports, while add, delete, save and cancel
 * reload the definitions when they finish.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.AbsorbencyDefinitionEditor.Models;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Main.Models;
using ObriLin.Core.MessageBox;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.ViewModels;

#pragma warning disable CS4014

namespace Selratia.Ui.AbsorbencyDefinitionEditor.ViewModels
{
    /// <summary>
    /// Besides the grid and the commands, the class supplies its own context menu items and
    /// detaches from the grid's selection event on Dispose.
    /// </summary>
    public class AbsorbencyDefinitionEditorMainViewModel 
        : ColibriViewModel
        , IDisposable
        , IHasContextMenu
    {
        private readonly IColibriLogger logger;
        private readonly IAbsorbencyDefinitionFactory absorbencyDefinitionFactory;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly ILibraryUiService libraryUiService;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly ISubstrateRepository substrateRepository;
        private readonly IAbsorbencyDefinitionRepository absorbencyDefinitionRepository;
        private readonly AbsorbencyDefinitionContextMenuUiService absorbencyDefinitionContextMenuUiService;
        private readonly AbsorbencyDefinitionUiModelGridOptionsProvider absorbencyDefinitionUiModelGridOptionsProvider;
        private readonly IUserState userState;
        private readonly IPropertyRepository propertyRepository;
        /// <summary>
        /// A count of one makes the semaphore a plain lock. The edit and both browse commands wait
        /// on it, so only one of them runs at a time, and Loading is true while one of them holds
        /// it.
        /// </summary>
        private const int SemaphoreCount = 1;
        /// <summary>
        /// Holds every definition from the last refresh for which both previews were found,
        /// unfiltered. It is replaced as a whole on each refresh, and SetFilteredCalibrations
        /// narrows it for the grid.
        /// </summary>
        private readonly List<AbsorbencyDefinitionUiModel> allAbsorbencyDefinitionModels = new ();
        /// <summary>
        /// This instance is handed to GetGridOptions when the grid is built. Being readonly, it is
        /// only ever cleared and refilled in place, so the grid options keep referring to the same
        /// collection that SetFilteredCalibrations updates.
        /// </summary>
        private readonly ImprovedObservableCollection<AbsorbencyDefinitionUiModel> currentAbsorbencyDefinitionModels = new ();
        /// <summary>
        /// Holds the oids selected in the grid. GridPropertyChanged overwrites it on every
        /// selection event, and a double click replaces it with the clicked oid alone.
        /// SingleSelectedAbsorbencyDefinitionOrEmpty reads it.
        /// </summary>
        private readonly List<Guid> allSelectedSubstrateCalibrationOids = new ();
        private readonly SemaphoreSlim semaphoreSlim = new (SemaphoreCount, SemaphoreCount);
        /// <summary>
        /// Recently used colorant set previews, keyed by oid. TryAdd ignores a repeated pick, and
        /// the keys are what gets written back to user state as the recent list.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IColorantSetPreview> lastColorantSets = new ();
        /// <summary>
        /// Recently used substrate previews, keyed by oid, and kept the same way as
        /// lastColorantSets.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IPreviewSubstrate> lastSubstrates = new ();

        /// <summary>
        /// Stores the services, builds the grid, attaches the ready-made edit view model and picks
        /// the title. No data is loaded here; InitAsync does that.
        /// </summary>
        public AbsorbencyDefinitionEditorMainViewModel(
            IColibriLogger logger,
            AbsorbencyDefinitionContextMenuUiService absorbencyDefinitionContextMenuUiService,
            ILibraryUiService libraryUiService,
            IDataBrowserBizService dataBrowserBizService,
            IAbsorbencyDefinitionFactory absorbencyDefinitionFactory,
            IAbsorbencyDefinitionRepository absorbencyDefinitionRepository,
            EditAbsorbencyDefinitionViewModel editAbsorbencyDefinitionViewModel,
            IColorantSetRepository colorantSetRepository,
            ISubstrateRepository substrateRepository,
            IWhiteLabelService whiteLabelService,
            AbsorbencyDefinitionUiModelGridOptionsProvider absorbencyDefinitionUiModelGridOptionsProvider,
            IUserState userState,
            IPropertyRepository propertyRepository)
        {
            this.WatchPropertyChanges = false;

            this.userState = userState;
            this.propertyRepository = propertyRepository;
            this.logger = logger;
            this.absorbencyDefinitionContextMenuUiService = absorbencyDefinitionContextMenuUiService;
            this.libraryUiService = libraryUiService;
            this.dataBrowserBizService = dataBrowserBizService;
            this.absorbencyDefinitionFactory = absorbencyDefinitionFactory;
            this.absorbencyDefinitionRepository = absorbencyDefinitionRepository;
            this.colorantSetRepository = colorantSetRepository;
            this.substrateRepository = substrateRepository;
            this.absorbencyDefinitionUiModelGridOptionsProvider = absorbencyDefinitionUiModelGridOptionsProvider;
            
            // Must come after absorbencyDefinitionUiModelGridOptionsProvider is assigned, because
            // InitGridViewModel reads it to build the grid options.
            this.InitGridViewModel();
            
            this.EditAbsorbencyDefinitionViewModel = editAbsorbencyDefinitionViewModel;

            this.ContextMenuItems = new ImprovedObservableCollection<MenuNode>();

            // Inside the global settings context the title is the substrate absorbency calibration
            // literal, prefixed below with the ColorMatch literal and " - ". Otherwise it is the
            // absorbency definitions literal alone. Every part passes through Whiten.
            var title = GlobalSettingsContext.GlobalSettingsContextActive
                ? whiteLabelService.Whiten(LiteralsResx.EditSubstrateAbsorbencyCalibration)
                : whiteLabelService.Whiten(LiteralsResx.AbsorbencyDefinitions);
            this.SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
                ? whiteLabelService.Whiten(LiteralsResx.ColorMatch) + " - " + title
                : title;
        }

        public GenericGridViewModel<AbsorbencyDefinitionUiModel> AbsorbencyDefinitionGridViewModel
        {
            get => this.absorbencyDefinitionGridViewModel;
            private set => this.SetValue(ref this.absorbencyDefinitionGridViewModel, value);
        }
        private GenericGridViewModel<AbsorbencyDefinitionUiModel> absorbencyDefinitionGridViewModel;

        public EditAbsorbencyDefinitionViewModel EditAbsorbencyDefinitionViewModel
        {
            get => this.editAbsorbencyDefinitionViewModel;
            private set => this.SetValue(ref this.editAbsorbencyDefinitionViewModel, value);
        }
        private EditAbsorbencyDefinitionViewModel editAbsorbencyDefinitionViewModel;

        /// <summary>
        /// Computed from the semaphore: CurrentCount drops from 1 to 0 while a command holds the
        /// slot. Because nothing here stores it, the commands raise its change notification by hand
        /// after taking the slot and again after releasing it.
        /// </summary>
        public bool Loading => this.semaphoreSlim.CurrentCount < 1;

        public bool IsInEditMode
        {
            get => this.isInEditMode;
            private set => this.SetValue(ref this.isInEditMode, value);
        }
        private bool isInEditMode;


        /// <summary>
        /// The ColorantSet for which to show absorbency definitions (in the current UI instance).
        /// </summary>
        [RamphastosWatchOnClient]
        public Guid SelectedColorantSetOid
        {
            get => this.selectedColorantSetOid;
            // The order matters. The field is stored first so that SetFilteredCalibrations filters
            // on the new oid. The choice is then remembered in user state for the next InitAsync,
            // and CanAdd is raised because it depends on this oid. Guid.Empty disables adding and
            // shows only rows whose colorant set oid is empty.
            set
            {
                this.SetValue(ref this.selectedColorantSetOid, value);
                SetFilteredCalibrations();
                this.userState.AbsorbencyDefinitionEditorSettings.LastColorantSetOid = value;
                this.OnPropertyChanged(nameof(CanAdd));
            }
        }
        private Guid selectedColorantSetOid;

        /// <summary>
        /// Returns a new list copied from the dictionary values on every read. Later additions do
        /// not change a copy a caller already holds, and the order is the dictionary's enumeration
        /// order, not the order of picking.
        /// </summary>
        public IReadOnlyCollection<IColorantSetPreview> LastColorantSets => new List<IColorantSetPreview>(this.lastColorantSets.Values);


        /// <summary>
        /// The Substrate for which to show absorbency definitions (in the current UI instance).
        /// </summary>
        [RamphastosWatchOnClient]
        public Guid SelectedSubstrateOid
        {
            get => this.selectedSubstrateOid;
            // Mirrors the colorant set setter: the field is stored first, then the rows are
            // refiltered, the oid is written to user state and CanAdd is raised.
            set
            {
                this.SetValue(ref this.selectedSubstrateOid, value);
                SetFilteredCalibrations();
                this.userState.AbsorbencyDefinitionEditorSettings.LastSubstrateOid = value;
                this.OnPropertyChanged(nameof(CanAdd));
            }
        }
        private Guid selectedSubstrateOid;

        /// <summary>
        /// Returns a copy of the substrate previews, just as LastColorantSets does for colorant
        /// sets.
        /// </summary>
        public IReadOnlyCollection<IPreviewSubstrate> LastSubstrates => new List<IPreviewSubstrate>(this.lastSubstrates.Values);

        public ImprovedObservableCollection<MenuNode> ContextMenuItems
        {
            get => this.contextMenuItems;
            private set => this.SetValue(ref this.contextMenuItems, value);
        }
        private ImprovedObservableCollection<MenuNode> contextMenuItems;

        /// <summary>
        /// The single selected absorbency definition of the grid, or Guid.Empty if
        /// there is none or more than one element selected.
        /// </summary>
        public Guid SingleSelectedAbsorbencyDefinitionOrEmpty
        {
            // For example, a selection of [a] returns a, while [a, b] or [] returns Guid.Empty.
            // EditAbsorbencyDefinitionAsync treats Guid.Empty as nothing to edit.
            get
            {
                if (this.allSelectedSubstrateCalibrationOids.Count != 1)
                {
                    return Guid.Empty;
                }
                return this.allSelectedSubstrateCalibrationOids.Single();
            }
        }

        /// <summary>
        /// Returns list of all selected elements in the grid.
        /// </summary>
        public IReadOnlyCollection<Guid> GetAllSelectedAbsorbencyDefinitionOids()
        {
            // Reads the grid view model's own selection, not allSelectedSubstrateCalibrationOids.
            // The two can differ after a double click has replaced the local list with a single
            // oid. Delete uses this one.
            return this.AbsorbencyDefinitionGridViewModel.AllSelectedElementOids;
        }

        public string SettingsTitle
        {
            get => this.settingsTitle;
            set => this.SetValue(ref this.settingsTitle, value);
        }
        private string settingsTitle;

        /// <summary>
        /// Returns whether adding is allowed / or has to be disabled.
        /// </summary>
        public bool CanAdd => this.SelectedColorantSetOid != Guid.Empty && this.SelectedSubstrateOid != Guid.Empty;

        public RamphastosVoidCommand AddCommand
        {
            get
            {
                // Saves a new definition for the current pair, then reloads so the new row appears
                // in the filtered grid. Unlike edit and the browse commands, it does not wait on
                // the semaphore. Any failure, including a missing colorant set or substrate
                // preview, is shown and logged, and the reload is skipped.
                return this.CreateCommand(ref this.addCommand, async () =>
                {
                    try
                    {
                        await this.AddAndSaveAbsorbencyDefinitionAsync().ConfigureAwait(false);
                        await this.RefreshAbsorbencyDefinitionsAsync().ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.AddCommand));
                    }
                });
            }
        }
        private RamphastosVoidCommand addCommand;

        public RamphastosVoidCommand EditCommand
        {
            get
            {
                return this.CreateCommand(ref this.editCommand, async () =>
                {
                    // Records whether the slot was actually taken, so that finally releases only
                    // what this run acquired. If the wait itself throws on cancellation, nothing
                    // is released.
                    var waitSuccess = false;
                    try
                    {
                        // A timeout of -1 waits without limit. Only the cancellation token ends
                        // the wait early, by throwing OperationCanceledException, which the catch
                        // below reports.
                        waitSuccess = await this.semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
                        this.OnPropertyChanged(nameof(this.Loading));

                        await this.EditAbsorbencyDefinitionAsync().ConfigureAwait(false);

                        // Reached only when loading the definition did not throw, so an exception
                        // leaves IsInEditMode unchanged.
                        this.IsInEditMode = true;
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.EditCommand));
                    }
                    finally
                    {
                        if (waitSuccess)
                        {
                            this.semaphoreSlim.Release();
                        }

                        // Raised in finally so that the view sees Loading turn false again even
                        // after a failure.
                        this.OnPropertyChanged(nameof(this.Loading));
                    }
                });
            }
        }
        private RamphastosVoidCommand editCommand;

        public RamphastosVoidCommand DeleteCommand
        {
            get
            {
                return this.CreateCommand(ref this.deleteCommand, async () =>
                {
                    try
                    {
                        // Deletes, reloads, and only then passes an empty string to the grid's
                        // UpdateAllSelectedElementsCommand. If the delete throws, the grid is not
                        // reloaded and the selection update is not made.
                        await this.DeleteAbsorbencyDefinitionAsync().ConfigureAwait(false);
                        await this.RefreshAbsorbencyDefinitionsAsync().ConfigureAwait(false);
                        this.AbsorbencyDefinitionGridViewModel.UpdateAllSelectedElementsCommand(string.Empty);
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.DeleteCommand));
                    }
                });
            }
        }
        private RamphastosVoidCommand deleteCommand;

        public RamphastosVoidCommand SaveCommand
        {
            get
            {
                return this.CreateCommand(ref this.saveCommand, async () =>
                {
                    try
                    {
                        // Edit mode ends only after both the save and the reload succeed. On
                        // failure the screen stays in edit mode, so the user can try again.
                        await this.SaveAbsorbencyDefinitionAsync().ConfigureAwait(false);
                        await this.RefreshAbsorbencyDefinitionsAsync().ConfigureAwait(false);
                        this.IsInEditMode = false; 
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.SaveCommand));
                    }
                });
            }
        }
        private RamphastosVoidCommand saveCommand;

        public RamphastosVoidCommand CancelCommand
        {
            get
            {
                return this.CreateCommand(ref this.cancelCommand, async () =>
                {
                    try
                    {
                        // Reset runs before the reload, and edit mode is left only after the
                        // reload has succeeded.
                        this.CancelAbsorbencyDefinition();
                        await this.RefreshAbsorbencyDefinitionsAsync().ConfigureAwait(false);
                        this.IsInEditMode = false; 
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.CancelCommand));
                    }
                });
            }
        }
        private RamphastosVoidCommand cancelCommand;

        public RamphastosVoidCommand BrowseColorantSetCommand
        {
            get
            {
                return this.CreateCommand(ref this.browseColorantSetCommand, async () =>
                {
                    var waitSuccess = false;
                    try
                    {
                        // The slot is held until SelectColorantSetAsync returns, so a second
                        // browse or an edit started in the meantime waits for this one.
                        // OpenColorantSetEventHandlerAsync is the callback that receives the
                        // picked element.
                        waitSuccess = await this.semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
                        this.OnPropertyChanged(nameof(this.Loading));

                        await this.libraryUiService.SelectColorantSetAsync(this, this.OpenColorantSetEventHandlerAsync, null, RamphastosCancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.BrowseColorantSetCommand));
                    }
                    finally
                    {
                        if (waitSuccess)
                        {
                            this.semaphoreSlim.Release();
                        }

                        this.OnPropertyChanged(nameof(this.Loading));
                    }
                });
            }
        }

        private RamphastosVoidCommand browseColorantSetCommand;

        public RamphastosVoidCommand BrowseSubstrateCommand
        {
            get
            {
                return this.CreateCommand(ref this.browseSubstrateCommand, async () =>
                {
                    var waitSuccess = false;
                    try
                    {
                        // Same locking as the colorant set browse. The picked substrate reaches
                        // OpenSubstrateEventHandlerAsync.
                        waitSuccess = await this.semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
                        this.OnPropertyChanged(nameof(this.Loading));

                        await this.libraryUiService.SelectSubstrateFromModalLibraryAsync(this, this.OpenSubstrateEventHandlerAsync, null, RamphastosCancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.BrowseSubstrateCommand));
                    }
                    finally
                    {
                        if (waitSuccess)
                        {
                            this.semaphoreSlim.Release();
                        }

                        this.OnPropertyChanged(nameof(this.Loading));
                    }
                });
            }
        }
        private RamphastosVoidCommand browseSubstrateCommand;

        public RamphastosVoidCommand UpdateContextMenuCommand
        {
            // The ??= returns the stored command once one exists, so CreateCommand runs only on
            // the first access.
            get { return this.updateContextMenuCommand ??= this.CreateCommand(ref this.updateContextMenuCommand, TriggerContextMenuUpdate); }
        }
        private RamphastosVoidCommand updateContextMenuCommand;

        /// <summary>
        /// Rebuilds the menu items from the context menu service and hands them to the client-side
        /// view model's renderContextMenuCallBackWithMenuItems through a dynamic call. A failure in
        /// either step is only logged and is not shown to the user.
        /// </summary>
        private void TriggerContextMenuUpdate()
        {
            try
            {
                this.InitContextMenu();
                ((dynamic)this.JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(this.ContextMenuItems);
            }
            catch (Exception e)
            {
                this.logger.Error(e);
            }
        }

        public RamphastosCommand ExecuteContextMenuCommand
        {
            get
            {
                // The ?? returns the existing command. The lambda passes on the item id string
                // that the menu sends.
                return this.executeContextMenuCommand ?? this.CreateCommand(ref this.executeContextMenuCommand, (string itemId) => this.ExecuteContextMenuCommandItem(itemId));
            }
        }
        private RamphastosCommand executeContextMenuCommand;

        public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            // Passes incoming measurements on to the edit view model, and returns null when there
            // is no edit view model.
            return this.EditAbsorbencyDefinitionViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
        }

        public void Dispose()
        {
            // Detaches the selection handler so the grid no longer calls GridPropertyChanged on
            // this instance. A failure here is logged and not rethrown.
            try
            {
                this.AbsorbencyDefinitionGridViewModel.SelectionChanged -= this.GridPropertyChanged;
            }
            catch (Exception e)
            {
                this.logger.Error("Dispose failed.", e);
            }
        }

        public async Task InitAsync(CancellationToken ct)
        {
            // Cancellation is checked only on entry. The loads below use
            // RamphastosCancellationToken, not ct.
            if (ct.IsCancellationRequested)
            {
                return;
            }

            // The recent previews are loaded before the saved oid is restored, so that
            // GetCurrentColorantSet can find it when Add runs. The setter filters a cache that is
            // still empty, and the refresh below fills it and filters again.
            await this.LoadAndAddLastColorantSetPreviewsAsync().ConfigureAwait(false);
            var settings = this.userState.AbsorbencyDefinitionEditorSettings;
            // Without saved settings, the selection falls back to Guid.Empty, which keeps CanAdd
            // false.
            this.SelectedColorantSetOid = settings?.LastColorantSetOid ?? Guid.Empty;
            
            // Same ordering for substrates: the previews come first, then the saved substrate oid.
            await this.LoadAndAddLastSubstratesAsync().ConfigureAwait(false);
            this.SelectedSubstrateOid = settings?.LastSubstrateOid ?? Guid.Empty; 
            
            await this.RefreshAbsorbencyDefinitionsAsync().ConfigureAwait(false);

            // Raised again after the refresh so the view also picks up the single selection, which
            // the setters above do not announce.
            this.OnPropertyChanged(nameof(CanAdd));
            this.OnPropertyChanged(nameof(SingleSelectedAbsorbencyDefinitionOrEmpty));
        }

        private void InitGridViewModel()
        {
            // Detaches both handlers from a previous grid before it is replaced, so the old grid
            // no longer calls in. On the first call from the constructor the property is still
            // null and this step is skipped.
            if (this.AbsorbencyDefinitionGridViewModel != null)
            {
                this.AbsorbencyDefinitionGridViewModel.SelectionChanged -= this.GridPropertyChanged;
                this.AbsorbencyDefinitionGridViewModel.DoubleClick -= this.AbsorbencyDefinitionGridViewModelOnDoubleClick;
            }
            this.AbsorbencyDefinitionGridViewModel = new GenericGridViewModel<AbsorbencyDefinitionUiModel>(this.absorbencyDefinitionUiModelGridOptionsProvider.GetGridOptions(this.currentAbsorbencyDefinitionModels));
            this.AbsorbencyDefinitionGridViewModel.SelectionChanged += this.GridPropertyChanged;
            this.AbsorbencyDefinitionGridViewModel.DoubleClick += this.AbsorbencyDefinitionGridViewModelOnDoubleClick;
        }

        /// <summary>
        /// Replaces the local selection with the clicked row alone and then runs the edit command.
        /// For example, with rows a and b selected, a double click on c leaves [c], and
        /// EditAbsorbencyDefinitionAsync loads c.
        /// </summary>
        private async Task AbsorbencyDefinitionGridViewModelOnDoubleClick(object sender, DoubleClickEventArgs eventArgs)
        {
            this.allSelectedSubstrateCalibrationOids.Clear();
            var clickedItemOid = eventArgs.ElementOid;
            this.logger.DebugFormat("double click on '{0}'", clickedItemOid);
            this.allSelectedSubstrateCalibrationOids.Add(clickedItemOid);

            await this.EditCommand.Execute().ConfigureAwait(false);
        }

        private void GridPropertyChanged(object sender, SelectionChangedEventArgs args)
        {
            // Replaces the list rather than merging into it, so the local list always mirrors the
            // latest selection event from the grid.
            this.allSelectedSubstrateCalibrationOids.Clear();
            this.allSelectedSubstrateCalibrationOids.AddRange(args.SelectedItemdOids);
            this.OnPropertyChanged(nameof(this.SingleSelectedAbsorbencyDefinitionOrEmpty));
        }

        private void InitContextMenu()
        {
            // Asks the service to build the menu for this view model and uses only its sub items
            // as the top-level entries, in a new collection.
            var contextMenu = this.absorbencyDefinitionContextMenuUiService.InitContextMenu(this);

            this.ContextMenuItems = new ImprovedObservableCollection<MenuNode>(contextMenu.SubItems.ToList());
        }

        private void ExecuteContextMenuCommandItem(string itemId)
        {
            // Because the task uses TaskScheduler.Current, the lambda starts on whatever scheduler
            // the command runs under. With OnlyOnFaulted, a cancelled token skips both the body
            // and the error report.
            try
            {
                // The context menu action is started without being awaited, so the catch below
                // only sees exceptions thrown while starting the task. Failures inside the async
                // body are handled by the continuation.
                Task.Factory.StartNew(async () =>
                {
                    // Expected failures come back as an unsuccessful result rather than an
                    // exception. Success ends quietly, and any other outcome shows the result
                    // message in a warning box with an Ok button.
                    var result = await this.absorbencyDefinitionContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this, RamphastosCancellationToken).ConfigureAwait(false);
                    if (result.Success)
                    {
                        return;
                    }

                    this.RamphastosMessageBox.Show(result.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok, null);
                }, this.RamphastosCancellationToken, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t => ShowErrorAndLogDetails(this.logger, t.Exception!.GetBaseException(), ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.ExecuteContextMenuCommandItem)), TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.AbsorbencyDefinitionEditor, nameof(this.ExecuteContextMenuCommandItem));
            }
        }

        /// <summary>
        /// The colorant set and the substrate are both looked up among the recently used previews,
        /// not in the repositories. A selected oid without a matching preview therefore ends in the
        /// exceptions below.
        /// </summary>
        private async Task AddAndSaveAbsorbencyDefinitionAsync()
        {
            // collect data from the top of the screen (selected ColorantSet, Substrate ...)
            var currentColorantSetPreview = this.GetCurrentColorantSet();
            if (currentColorantSetPreview == null)
            {
                throw new Exception("No ColorantSet available!");
            }

            var currentSubstrate = this.GetCurrentSubstrate();
            if (currentSubstrate == null)
            {
                throw new Exception("No Substrate available!");
            }

            // Joins the two names with a space. For example, substrate "Paper A" and colorant set
            // "Set 1" give the name "Paper A Set 1".
            var name = $"{currentSubstrate.Name} {currentColorantSetPreview.Name}";
            var newCalibration = this.absorbencyDefinitionFactory.Create(
                name,
                null,
                currentColorantSetPreview.Oid,
                currentSubstrate.Oid);

            // Only saves the definition; AddCommand does the reload that makes it visible.
            await this.absorbencyDefinitionRepository.SaveAsync(newCalibration, this.RamphastosCancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Loads the selected AbsorbencyDefinition and sets its values in the edit UI.
        /// </summary>
        private async Task EditAbsorbencyDefinitionAsync()
        {
            // Zero rows or several selected rows make this a logged no-op, and the edit view model
            // keeps whatever it held before.
            var singleSelectionOid = this.SingleSelectedAbsorbencyDefinitionOrEmpty;

            if (singleSelectionOid == Guid.Empty)
            {
                this.logger.Debug("No absorbency definition selection - cannot edit it.");
                return;
            }

            var calibration = await this.absorbencyDefinitionRepository.GetSingleAsync(singleSelectionOid, this.RamphastosCancellationToken).ConfigureAwait(false);

            // The loaded definition is handed to the edit view model, which shows it for editing.
            await this.EditAbsorbencyDefinitionViewModel.InitAsync(calibration).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the absorbency definitions currently selected in the UI.
        /// </summary>
        private async Task DeleteAbsorbencyDefinitionAsync()
        {
            // The filter is limited to the grid's selected oids. The matching entities are loaded,
            // and all of them are then deleted in one call that also receives the property
            // repository.
            var filter = new AbsorbencyDefinitionFilterSet();
            filter.AddPrimaryKeys(this.GetAllSelectedAbsorbencyDefinitionOids());
            var allCalibrations = await this.absorbencyDefinitionRepository.GetByFilterAsync(filter, RamphastosCancellationToken).ConfigureAwait(false);
            
            await this.absorbencyDefinitionRepository.DeleteAsync(this.propertyRepository, allCalibrations, RamphastosCancellationToken, null).ConfigureAwait(false);
        }
        
        private async Task SaveAbsorbencyDefinitionAsync()
        {
            // A null from GetEdited counts as nothing to save. SaveCommand still reloads
            // afterwards and leaves edit mode.
            var edited = this.EditAbsorbencyDefinitionViewModel.GetEdited();
            if (edited == null)
            {
                this.logger.Debug("Edited object was null. Cannot save it.");
                return;
            }

            await this.absorbencyDefinitionRepository.SaveAsync(edited, this.RamphastosCancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Resets the edited data as well as its visual representation.
        /// </summary>
        private void CancelAbsorbencyDefinition()
        {
            // Only the edit view model is reset. The reload and the end of edit mode happen in
            // CancelCommand.
            this.EditAbsorbencyDefinitionViewModel.Reset();
        }

        private async Task LoadAndAddLastColorantSetPreviewsAsync()
        {
            // Without a saved list the method returns before raising LastColorantSets, and the
            // dictionary stays as it was.
            if (this.userState.AbsorbencyDefinitionEditorSettings?.LastColorantSetOids == null)
            {
                this.logger.Debug("No last ColorantSetOids.");
                return;
            }
            // The saved oids are turned into previews and merged into the dictionary. TryAdd keeps
            // an existing entry if an oid is already present.
            var lastColorantSetPreviews = await this.colorantSetRepository.GetPreviewsAsync(this.userState.AbsorbencyDefinitionEditorSettings.LastColorantSetOids, this.RamphastosCancellationToken).ConfigureAwait(false);

            foreach (var colorantSetPreview in lastColorantSetPreviews)
            {
                this.lastColorantSets.TryAdd(colorantSetPreview.Oid, colorantSetPreview);
            }
            this.OnPropertyChanged(nameof(this.LastColorantSets));
        }

        private async Task LoadAndAddLastSubstratesAsync()
        {
            // Without a saved substrate list the method returns early, as the colorant set load
            // does.
            if (this.userState.AbsorbencyDefinitionEditorSettings?.LastSubstrateOids== null)
            {
                this.logger.Debug("No last substrates.");
                return;
            }
            // Unlike the colorant sets, substrates are fetched through GetByFilterAsync with a
            // SampleFilterSet built from the saved oids. The results are stored as
            // IPreviewSubstrate.
            var substrates = await this.substrateRepository.GetByFilterAsync(new SampleFilterSet(this.userState.AbsorbencyDefinitionEditorSettings.LastSubstrateOids), this.RamphastosCancellationToken).ConfigureAwait(false);
            foreach (var substrate in substrates)
            {
                this.lastSubstrates.TryAdd(substrate.Oid, substrate);
            }
            this.OnPropertyChanged(nameof(this.LastSubstrates));
        }

        private async Task RefreshAbsorbencyDefinitionsAsync()
        {
            // Loads every definition, not just those for the current pair, so that later selection
            // changes can refilter without another query.
            var all = await this.absorbencyDefinitionRepository.GetAllAsync(this.RamphastosCancellationToken).ConfigureAwait(false);

            // Both preview tasks are started before either one is awaited, so the two lookups run
            // concurrently. Each receives one oid per definition, so an oid shared by several
            // definitions is passed more than once.
            var getAllColorantSetPreviewsTask = this.colorantSetRepository.GetPreviewsAsync(all.Select(i => i.ColorantSetOid), this.RamphastosCancellationToken);
            var substratePreviewLoadTask = this.substrateRepository.GetPreviewsAsync(all.Select(i => i.SubstrateOid), this.RamphastosCancellationToken);
            var colorantSetPreviews = await getAllColorantSetPreviewsTask.ConfigureAwait(false);
            var substratePreviews = await substratePreviewLoadTask.ConfigureAwait(false);
            
            var viewModelList = new List<AbsorbencyDefinitionUiModel>();
            // ToDictionary throws ArgumentException if a result lists the same oid twice. That
            // failure aborts the refresh before the cache is touched.
            var colorantSetPreviewDictionary = colorantSetPreviews.ToDictionary(i => i.Oid, i => i);
            var substratePreviewDictionary = substratePreviews.ToDictionary(i => i.Oid, i => i);
            foreach (var absorbencyDefinition in all)
            {
                // A definition whose colorant set preview or substrate preview is missing is
                // logged and left out, so it never appears in the grid.
                if (!colorantSetPreviewDictionary.TryGetValue(absorbencyDefinition.ColorantSetOid, out var colorantSet) ||
                    !substratePreviewDictionary.TryGetValue(absorbencyDefinition.SubstrateOid, out var substrate))
                {
                    this.logger.ErrorFormat("Could not load ColorantSet '{0}' / Substrate '{1}' for AbsorbencyDefinition '{2}'.", absorbencyDefinition.ColorantSetOid, absorbencyDefinition.SubstrateOid, absorbencyDefinition.Oid);
                    continue;
                }
                viewModelList.Add(new AbsorbencyDefinitionUiModel(absorbencyDefinition, colorantSet, substrate));
            }

            // The cache is replaced only after every lookup has succeeded, so a failing load
            // leaves the previous rows in place.
            this.allAbsorbencyDefinitionModels.Clear();
            this.allAbsorbencyDefinitionModels.AddRange(viewModelList);
            
            this.SetFilteredCalibrations();
        }

        private void SetFilteredCalibrations()
        {
            // Keeps only the rows whose colorant set and substrate both match the selection
            // exactly. For example, with (C1, S1) selected and definitions on (C1, S1), (C1, S2)
            // and (C2, S1), only the first row remains. The setters call this even before the
            // first refresh, when the result is empty.
            this.currentAbsorbencyDefinitionModels.Clear();
            this.currentAbsorbencyDefinitionModels.AddRange(this.allAbsorbencyDefinitionModels.Where(i => i.ColorantSetOid == this.SelectedColorantSetOid && i.SubstrateOid == this.SelectedSubstrateOid));
        }
        
        private IColorantSetPreview GetCurrentColorantSet()
        {
            // Scans the recent previews and returns null when the selected oid is not among them,
            // which makes Add throw.
            return this.lastColorantSets.Values.FirstOrDefault(i => i.Oid == this.SelectedColorantSetOid);
        }

        private IPreviewSubstrate GetCurrentSubstrate()
        {
            // Returns null when the selected substrate is not among the recent previews.
            return this.lastSubstrates.Values.FirstOrDefault(i => i.Oid == this.SelectedSubstrateOid);
        }

        private async Task OpenColorantSetEventHandlerAsync(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
        {
            // Only the first picked element is used; any others are ignored.
            var element = elementSelectedEventArgsGeneric.Elements.FirstOrDefault();
            var loadElementForNavigation =
                await this.dataBrowserBizService.LoadElementForNavigationAsync(element, this.RamphastosCancellationToken).ConfigureAwait(false);
            // The element is accepted only if it loads as a colorant set preview. It then joins
            // the recent list, and selecting it refilters the grid and stores it as the last
            // colorant set. Otherwise an error is logged with the element oid, or with null when
            // nothing was picked, and the selection stays as it was.
            if (loadElementForNavigation is IColorantSetPreview preview)
            {
                this.lastColorantSets.TryAdd(preview.Oid, preview);

                // The dictionary is updated first, so the key list written to user state already
                // contains the new oid.
                this.userState.AbsorbencyDefinitionEditorSettings.LastColorantSetOids =
                    new List<Guid>(this.lastColorantSets.Keys);
                this.SelectedColorantSetOid = preview.Oid;
            }
            else
            {
                this.logger.ErrorFormat("Could not load {0} '{1}'.", nameof(ColorantSet), element?.Oid);
            }

            // Raised on both branches. On success the SelectedColorantSetOid setter has already
            // raised CanAdd once.
            this.OnPropertyChanged(nameof(this.LastColorantSets));
            this.OnPropertyChanged(nameof(CanAdd));
        }

        /// <summary>
        /// Follows the same flow as the colorant set handler, but for substrates, and it receives
        /// the non-generic ElementSelectedEventArgs.
        /// </summary>
        private async Task OpenSubstrateEventHandlerAsync(object sender, ElementSelectedEventArgs elementSelectedEventArgsGeneric)
        {
            var element = elementSelectedEventArgsGeneric.Elements.FirstOrDefault();
            var loadElementForNavigation =
                await this.dataBrowserBizService.LoadElementForNavigationAsync(element, this.RamphastosCancellationToken).ConfigureAwait(false);
            if (loadElementForNavigation is IPreviewSubstrate preview)
            {
                // Added before the key list is copied to user state, so the saved recent
                // substrates include this one.
                this.lastSubstrates.TryAdd(preview.Oid, preview);

                this.userState.AbsorbencyDefinitionEditorSettings.LastSubstrateOids =
                    new List<Guid>(this.lastSubstrates.Keys);
                this.SelectedSubstrateOid = preview.Oid;
            }
            else
            {
                this.logger.ErrorFormat("Could not load {0} '{1}'.", nameof(Substrate), element?.Oid);
            }

            // Raised on both branches, as in the colorant set handler.
            this.OnPropertyChanged(nameof(this.LastSubstrates));
            this.OnPropertyChanged(nameof(CanAdd));
        }
    }
}

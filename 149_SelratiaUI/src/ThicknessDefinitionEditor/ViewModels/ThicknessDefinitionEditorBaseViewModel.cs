/*
 * Runs an editor for thickness definitions grouped by colorant set. It loads the ink-industry
 * colorant set previews and the anilox rollers, picks a colorant set (remembered in the user
 * state), and fills the grid with that set's thickness definitions. Grid selection events keep
 * CurrentThicknessDefinitionOid and AllSelectedThicknessDefinitionsOids current, and the add,
 * edit, calibrate, delete and context-menu actions read those values. Edit and calibrate open
 * modal dialogs whose save callback stamps the entity, writes it back and reloads the list.
 * InitAsync must run after construction to fill the lookups, and any non-empty colorant set choice
 * starts a background reload that a semaphore serializes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.MessageBox;
using Selratia.Ui.Commands;
using Selratia.Framework.Extensions;
using Selratia.Ui.Main.Models;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.ThicknessDefinitionEditor.ViewModels;

/// <summary>
/// Doubles as the grid host and the context-menu target; the context-menu service and the edit
/// command both receive this instance and work on its current selection.
/// </summary>
public class ThicknessDefinitionEditorBaseViewModel : ColibriViewModel, IDisposable, IHasContextMenu
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IThicknessDefinitionFactory thicknessDefinitionFactory;
    private readonly IColorantSetPreviewCache colorantSetPreviewCache;
    private readonly IThicknessDefinitionRepository thicknessDefinitionRepository;
    private readonly IAniloxRollerRepository aniloxRollerRepository;
    private readonly IObjectFactory objectFactory;
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly ThicknessDefinitionContextMenuUiService thicknessDefinitionContextMenuUiService;
    private readonly IColorantSetWithCalibrationSamplesCache colorantSetWithCalibrationSamplesCache;
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly EditThicknessDefinitionCommand editThicknessDefinitionCommand;
    private readonly ThicknessDefinitionGridOptionsProvider thicknessDefinitionGridOptionsProvider;
    
    /// <summary>
    /// Recreated by InitGridViewModel; DisposeGridViewModel unhooks its events before it is
    /// replaced or dropped.
    /// </summary>
    private GenericGridViewModel<ThicknessDefinition> gridViewModel;
    /// <summary>
    /// Ink-industry colorant set previews sorted by name, replaced on each LoadColorantSetsAsync
    /// and handed to every new detail dialog.
    /// </summary>
    private readonly List<IColorantSetPreview> allColorantSets = new();
    /// <summary>
    /// Cached roller list for the detail dialog; it is only replaced after a successful repository
    /// read, so a failed reload keeps the previous rollers.
    /// </summary>
    private readonly List<AniloxRoller> allAniloxRollers = new();

    private List<IColorantSetPreview> colorantSetPreviews;
    private Guid currentColorantSetOid;
    /// <summary>
    /// The grid options are built over this collection, so loads clear and refill it in place
    /// instead of assigning a new instance.
    /// </summary>
    private ImprovedObservableCollection<ThicknessDefinition> thicknessDefinitions = new();
    /// <summary>
    /// Mirrors the grid's whole selection, which can span several rows; DeleteAsync works on a copy
    /// of it.
    /// </summary>
    internal readonly List<Guid> AllSelectedThicknessDefinitionsOids = new();
    /// <summary>
    /// Single-row target for loading, editing and calibrating; Guid.Empty means no row or several
    /// rows are selected.
    /// </summary>
    private Guid currentThicknessDefinitionOid;

    private bool loading;
    private bool loadingColorantSets;
    private bool loadingAniloxRollers;
    private bool loadingThicknessDefinitions;
    /// <summary>
    /// One permit, so overlapping reloads (colorant set changes, saves, deletes) run one after
    /// another instead of clearing and refilling the collection at the same time.
    /// </summary>
    private readonly SemaphoreSlim thicknessDefinitionsLoadLock = new(1, 1);
    private bool loadingSingleThicknessDefinition;
    private bool savingSingleThicknessDefinition;
    private string settingsTitle = string.Empty;

    private RamphastosVoidCommand addCommand;
    private RamphastosVoidCommand deleteCommand;
    private RamphastosVoidCommand confirmDeleteCommand;
    private RamphastosVoidCommand updateContextMenuCommand;
    private RamphastosCommand executeContextMenuCommand;
    private ImprovedObservableCollection<MenuNode> contextMenuItems;

    public ThicknessDefinitionEditorBaseViewModel(
        IColibriLoggerSingleton logger,
        IThicknessDefinitionRepository thicknessDefinitionRepository,
        IColorantSetPreviewCache colorantSetPreviewCache,
        IAniloxRollerRepository aniloxRollerRepository,
        IObjectFactory objectFactory,
        IDateTimeAdapter dateTimeAdapter,
        IThicknessDefinitionFactory thicknessDefinitionFactory,
        ThicknessDefinitionContextMenuUiService thicknessDefinitionContextMenuUiService,
        IColorantSetWithCalibrationSamplesCache colorantSetWithCalibrationSamplesCache,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        EditThicknessDefinitionCommand editThicknessDefinitionCommand,
        IWhiteLabelService whiteLabelService,
        ThicknessDefinitionGridOptionsProvider thicknessDefinitionGridOptionsProvider)
    {
        WatchPropertyChanges = false;
        this.logger = logger;
        this.thicknessDefinitionRepository = thicknessDefinitionRepository;
        this.colorantSetPreviewCache = colorantSetPreviewCache;
        this.aniloxRollerRepository = aniloxRollerRepository;
        this.objectFactory = objectFactory;
        this.dateTimeAdapter = dateTimeAdapter;
        this.thicknessDefinitionFactory = thicknessDefinitionFactory;
        this.thicknessDefinitionContextMenuUiService = thicknessDefinitionContextMenuUiService;
        this.colorantSetWithCalibrationSamplesCache = colorantSetWithCalibrationSamplesCache;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.editThicknessDefinitionCommand = editThicknessDefinitionCommand;
        this.thicknessDefinitionGridOptionsProvider = thicknessDefinitionGridOptionsProvider;

        // The grid is built here over the field-initialized collection, and the next line assigns
        // a new one; InitAsync calls InitGridViewModel again so the grid binds to the collection
        // that loads actually fill.
        InitGridViewModel();
        ThicknessDefinitions = new ImprovedObservableCollection<ThicknessDefinition>();
        ColorantSetPreviews = [];

        // These two start as true so Loading reports busy until InitAsync's loaders have finished
        // and cleared them.
        LoadingAniloxRollers = true;
        LoadingColorantSets = true;
        LoadingThicknessDefinitions = false;
        SavingSingleThicknessDefinition = false;
        LoadingSingleThicknessDefinition = false;

        // In the global settings context the name comes from the EditThicknessDefinitions literal
        // and is prefixed with ColorMatch, giving "ColorMatch - EditThicknessDefinitions";
        // otherwise the title is just the ThicknessDefinition literal.
        var entityName = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.EditThicknessDefinitions)
            : whiteLabelService.Whiten(LiteralsResx.ThicknessDefinition);

        SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
            ? $"{whiteLabelService.Whiten(LiteralsResx.ColorMatch)} - {entityName}"
            : entityName;
    }

    public GenericGridViewModel<ThicknessDefinition> GridViewModel
    {
        get => gridViewModel;
        private set => SetValue(ref gridViewModel, value);
    }

    /// <summary>
    /// Looks through Root's modal stack for the first dialog hosting a detail view model; returns
    /// null when Root has no modal stack, the stack is empty or no such dialog is open.
    /// </summary>
    public ThicknessDefinitionEditorDetailViewModel TryGetDetailViewModel()
    {
        return (Root as IModalStackProvider)?.ModalStackViewModel?.ModalViewModels?.Select(i => i as ModalViewModel)
            .FirstOrDefault(i => i?.ModalDialogViewModel is ThicknessDefinitionEditorDetailViewModel)?.ModalDialogViewModel as
            ThicknessDefinitionEditorDetailViewModel;
    }
    
    /// <summary>
    /// Same lookup as TryGetDetailViewModel, but for an open calibration dialog.
    /// </summary>
    public ThicknessDefinitionEditorCalibrationViewModel TryGetCalibrationViewModel()
    {
        return (Root as IModalStackProvider)?.ModalStackViewModel?.ModalViewModels?.Select(i => i as ModalViewModel)
            .FirstOrDefault(i => i?.ModalDialogViewModel is ThicknessDefinitionEditorCalibrationViewModel)?.ModalDialogViewModel as
            ThicknessDefinitionEditorCalibrationViewModel;
    }

    public List<IColorantSetPreview> ColorantSetPreviews
    {
        get => colorantSetPreviews;
        private set => SetValue(ref colorantSetPreviews, value);
    }
    
    /// <summary>
    /// False for both a null list and an empty one.
    /// </summary>
    public bool HasColorantSetPreviews => colorantSetPreviews is { Count: > 0 };

    [RamphastosWatchOnClient]
    public Guid CurrentColorantSetOid
    {
        get => currentColorantSetOid;
        // The choice is written into the user-state settings before the empty check, so clearing
        // the selection also clears the remembered colorant set.
        set
        {
            SetValue(ref currentColorantSetOid, value);

            var thicknessDefinitionEditorSettings = objectFactory.Create<IUserState>()?.ThicknessDefinitionEditorSettings as ThicknessDefinitionEditorSettings;

            if (thicknessDefinitionEditorSettings != null)
            {
                thicknessDefinitionEditorSettings.LastSelectedColorantSetOid = value;
            }

            if (currentColorantSetOid == Guid.Empty)
            {
                return;
            }

            // Fire-and-forget reload on the thread pool; LoadThicknessDefinitionsAsync catches and
            // shows its own errors, and the setter returns before the grid is refilled.
            Task.Run(LoadThicknessDefinitionsAsync);
        }
    }
    
    /// <summary>
    /// The grid is bound to this collection instance, so callers should change its contents rather
    /// than assign a new collection.
    /// </summary>
    private ImprovedObservableCollection<ThicknessDefinition> ThicknessDefinitions
    {
        get => thicknessDefinitions;
        set => SetValue(ref thicknessDefinitions, value);
    }
    
    [RamphastosWatchOnClient]
    public Guid CurrentThicknessDefinitionOid
    {
        get => currentThicknessDefinitionOid;
        set => SetValue(ref currentThicknessDefinitionOid, value);
    }
    
    public bool Loading
    {
        // Computed from all the busy flags, which is why each flag's setter also raises a change
        // for Loading.
        get => loading || LoadingColorantSets || LoadingThicknessDefinitions || LoadingSingleThicknessDefinition || SavingSingleThicknessDefinition || LoadingAniloxRollers;
        private set => SetValue(ref loading, value);
    }

    public bool LoadingColorantSets
    {
        get => loadingColorantSets;
        private set
        {
            SetValue(ref loadingColorantSets, value);
            OnPropertyChanged(nameof(Loading));
        }
    }
    
    
    public bool LoadingAniloxRollers
    {
        get => loadingAniloxRollers;
        private set
        {
            SetValue(ref loadingAniloxRollers, value);
            OnPropertyChanged(nameof(Loading));
        }
    }

    public bool LoadingThicknessDefinitions
    {
        get => loadingThicknessDefinitions;
        private set
        {
            SetValue(ref loadingThicknessDefinitions, value);
            OnPropertyChanged(nameof(Loading));
        }
    }

    public bool LoadingSingleThicknessDefinition
    {
        get => loadingSingleThicknessDefinition;
        private set
        {
            SetValue(ref loadingSingleThicknessDefinition, value);
            OnPropertyChanged(nameof(Loading));
        }
    }

    public bool SavingSingleThicknessDefinition
    {
        get => savingSingleThicknessDefinition;
        private set
        {
            SetValue(ref savingSingleThicknessDefinition, value);
            OnPropertyChanged(nameof(Loading));
        }
    }
    
    public string SettingsTitle
    {
        get => settingsTitle;
        set => SetValue(ref settingsTitle, value);
    }

    public RamphastosVoidCommand AddCommand
    {
        // Created lazily on first access; failures in the add-then-edit flow are shown and logged
        // instead of reaching the command infrastructure.
        get => addCommand ??= CreateCommand(ref addCommand, async () =>
        {
            try
            {
                await AddAndEditAsync().ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(logger, exception, ColibriModuleEnum.UiAvalonia, nameof(AddCommand));
            }
        }, nameof(AddCommand));
    }

    public RamphastosVoidCommand DeleteCommand
    {
        get => deleteCommand ??= CreateCommand(ref deleteCommand, async () =>
        {
            try
            {
                await DeleteAsync().ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(logger, exception, ColibriModuleEnum.UiAvalonia, nameof(DeleteCommand));
            }
        }, nameof(DeleteCommand));
    }

    /// <summary>
    /// Only shows the yes/no question; the deletion itself runs later from DeleteQuestionCallback.
    /// </summary>
    public RamphastosVoidCommand ConfirmDeleteCommand => confirmDeleteCommand ??= CreateCommand(ref confirmDeleteCommand, () =>
    {
        try
        {
            ConfirmDelete();
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModuleEnum.UiAvalonia, nameof(ConfirmDeleteCommand));
        }
    }, nameof(ConfirmDeleteCommand));

    /// <summary>
    /// Order matters: loading the colorant sets preselects one, and that starts the definition
    /// reload through CurrentColorantSetOid; the rollers are loaded next so EditAsync can pass them
    /// to the detail dialog.
    /// </summary>
    public async Task InitAsync()
    {
        InitGridViewModel();
        await LoadColorantSetsAsync().ConfigureAwait(false);
        await LoadAniloxRollersAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Null when nothing matches, for example when the oid is Guid.Empty or names a set that was
    /// filtered out as non-ink-industry.
    /// </summary>
    public IColorantSetPreview GetSelectedColorantSetPreview()
    {
        return ColorantSetPreviews?.FirstOrDefault(i => i.Oid == CurrentColorantSetOid);
    }

    /// <summary>
    /// Save callback of the edit dialog; returns false without saving when the dialog holds no
    /// entity. The helper already reloads, so the list is loaded twice, one load after the other
    /// because of the semaphore.
    /// </summary>
    public async Task<bool> SaveEditedAsync(ThicknessDefinitionEditorDetailViewModel detailViewModel)
    {
        var thicknessDefinition = detailViewModel?.GetThicknessDefinition();

        if (thicknessDefinition == null)
        {
            logger.Warn($"No DetailViewModel.{nameof(ThicknessDefinition)} to be saved.");
            return false;
        }

        await SaveAndCloseCalibrationAsync(thicknessDefinition).ConfigureAwait(true);
        await LoadThicknessDefinitionsAsync().ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Save callback of the calibration dialog; it reads the entity straight from the calibration
    /// view model rather than rebuilding it.
    /// </summary>
    public async Task<bool> SaveCalibrationAsync(ThicknessDefinitionEditorCalibrationViewModel calibrationViewModel)
    {
        var thicknessDefinition = calibrationViewModel?.ThicknessDefinition;

        if (thicknessDefinition == null)
        {
            logger.Warn($"No DetailViewModel.{nameof(ThicknessDefinition)} to be saved.");
            return false;
        }

        await SaveAndCloseDetailAsync(thicknessDefinition).ConfigureAwait(true);
        await LoadThicknessDefinitionsAsync().ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// The new definition is saved first so that EditAsync, which loads by
    /// CurrentThicknessDefinitionOid, can read it back from the repository.
    /// </summary>
    private async Task AddAndEditAsync()
    {
        if (!await AddNewThicknessDefinitionAsync().ConfigureAwait(false))
        {
            return;
        }

        if (!await EditAsync().ConfigureAwait(false))
        {
            logger.Error("Edit failed!");
            RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
        }
    }


    private async Task LoadColorantSetsAsync()
    {
        try
        {
            LoadingColorantSets = true;

            var colorantSetsFilteredAndOrdered = new List<IColorantSetPreview>();

            // The previews are sorted by name and then reduced to ink-industry sets; the filter
            // keeps that order.
            foreach (var colorantSet in (await colorantSetPreviewCache.GetAllAccessibleColorantSetPreviewsAsync(RamphastosCancellationToken).ConfigureAwait(false))
                     .OrderBy(cs => cs.Name)
                     .Where(cs => cs.IsInkIndustry()))
            {
                colorantSetsFilteredAndOrdered.Add(colorantSet);
            }

            allColorantSets.Clear();
            allColorantSets.AddRange(colorantSetsFilteredAndOrdered);

            // The existing list is refilled in place, so the property keeps the same instance and
            // no change is raised for ColorantSetPreviews itself.
            if (ColorantSetPreviews != null)
            {
                ColorantSetPreviews.Clear();
                ColorantSetPreviews.AddRange(allColorantSets);
            }

            // Preselecting sets CurrentColorantSetOid, which in turn starts the thickness
            // definition reload.
            PreSelectColorantSet();
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.UiAvalonia, nameof(LoadColorantSetsAsync));
        }
        finally
        {
            LoadingColorantSets = false;
            // Blocks the current thread for half a second, then raises the change a second time
            // for the flag that was already cleared.
            Thread.Sleep(500);
            OnPropertyChanged(nameof(LoadingColorantSets));
        }
    }

    private async Task LoadAniloxRollersAsync()
    {
        LoadingAniloxRollers = true;

        try
        {
            // The list is cleared only after this read succeeds, so on an exception the earlier
            // rollers remain.
            var aniloxRollers = await aniloxRollerRepository.GetAllAsync(RamphastosCancellationToken).ConfigureAwait(false);

            allAniloxRollers.Clear();
            allAniloxRollers.AddRange(aniloxRollers);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.UiAvalonia, nameof(LoadAniloxRollersAsync));
        }
        finally
        {
            LoadingAniloxRollers = false;
            Thread.Sleep(500);
            OnPropertyChanged(nameof(LoadingAniloxRollers));
        }
    }

    /// <summary>
    /// Reuses the remembered colorant set, or falls back to the first preview and stores that
    /// choice. For example, with nothing stored and previews [A, B], A is selected and written
    /// back. A stored oid that is no longer in the list is still assigned, and the reload then logs
    /// that no colorant set is selected.
    /// </summary>
    private void PreSelectColorantSet()
    {
        if (!HasColorantSetPreviews)
        {
            return;
        }

        var thicknessDefinitionEditorSettings = objectFactory.Create<IUserState>()?.ThicknessDefinitionEditorSettings as ThicknessDefinitionEditorSettings;

        var lastSelectedColorantSet = thicknessDefinitionEditorSettings?.LastSelectedColorantSetOid ?? Guid.Empty;

        if (lastSelectedColorantSet == Guid.Empty)
        {
            lastSelectedColorantSet = ColorantSetPreviews[0].Oid;

            if (thicknessDefinitionEditorSettings != null)
            {
                thicknessDefinitionEditorSettings.LastSelectedColorantSetOid = lastSelectedColorantSet;
            }
        }

        CurrentColorantSetOid = lastSelectedColorantSet;
    }

    private async Task LoadThicknessDefinitionsAsync()
    {
        // Waits without a timeout or cancellation token; the finally block releases the lock on
        // every path, including the early return below.
        await thicknessDefinitionsLoadLock.WaitAsync().ConfigureAwait(false);
        try
        {
            LoadingThicknessDefinitions = true;
            var colorantSetPreview = GetSelectedColorantSetPreview();

            // Both checks are needed: a non-empty oid may still name a set that is not among the
            // loaded previews.
            if (CurrentColorantSetOid == Guid.Empty || colorantSetPreview == null)
            {
                logger.Warn("No ColorantSet selected.");
                return;
            }

            // The current oid and the grid selections are cleared before the rows are removed, so
            // no selection points at a row that is gone.
            CurrentThicknessDefinitionOid = Guid.Empty;
            GridViewModel?.UpdateViewWithSelections(null,
                new List<ThicknessDefinition>());
            ThicknessDefinitions.Clear();

            // Restricts the query to definitions whose colorant set key equals the selected set.
            var colorantSetFilterSet = new ThicknessDefinitionFilterSet();
            colorantSetFilterSet.AddColorantSetKeys(CurrentColorantSetOid);

            var thicknessDefinitions = await thicknessDefinitionRepository.GetByFilterAsync(colorantSetFilterSet, RamphastosCancellationToken).ConfigureAwait(false);

            ThicknessDefinitions.AddRange(thicknessDefinitions);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.UiAvalonia, nameof(LoadThicknessDefinitionsAsync));
        }
        finally
        {
            LoadingThicknessDefinitions = false;
            Thread.Sleep(500);
            OnPropertyChanged(nameof(LoadingThicknessDefinitions));
            thicknessDefinitionsLoadLock.Release();
        }
    }

    /// <summary>
    /// Loads by CurrentThicknessDefinitionOid, so a caller must set it first through grid selection
    /// or AddNewThicknessDefinitionAsync. On an exception the error is shown and null is returned.
    /// </summary>
    private async Task<ThicknessDefinition> LoadSingleThicknessDefinitionAsync()
    {
        LoadingSingleThicknessDefinition = true;
        ThicknessDefinition loaded = null;

        try
        {
            loaded = await thicknessDefinitionRepository.GetSingleAsync(CurrentThicknessDefinitionOid, RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.UiAvalonia, nameof(LoadSingleThicknessDefinitionAsync));
        }

        LoadingSingleThicknessDefinition = false;
        return loaded;
    }

    /// <summary>
    /// Returns false for a null entity so EditAsync can report that the edit could not start;
    /// otherwise it seeds the dialog with the loaded definition.
    /// </summary>
    private bool SetEditingThicknessDefinition(ThicknessDefinitionEditorDetailViewModel detailViewModel, ThicknessDefinition thicknessDefinition)
    {
        if (thicknessDefinition == null)
        {
            logger.Error("Cannot edit 'null' as thickness definition.");
            return false;
        }

        detailViewModel.Init(thicknessDefinition);
        return true;
    }

    /// <summary>
    /// Reads the entity's colorant set from two caches, one with calibration samples and one
    /// without, and passes both to the dialog. LoadingColorantSets keeps the editor busy while this
    /// runs.
    /// </summary>
    private async Task<bool> SetCalibratingThicknessDefinitionAsync(ThicknessDefinitionEditorCalibrationViewModel calibrationViewModel, ThicknessDefinition thicknessDefinition)
    {
        if (thicknessDefinition == null)
        {
            return false;
        }

        LoadingColorantSets = true;

        var colorantSetWithCalibrationSamples = await colorantSetWithCalibrationSamplesCache.GetColorantSetByOidAsync(thicknessDefinition.ColorantSetOid, RamphastosCancellationToken).ConfigureAwait(false);
        var colorantSetWithoutCalibrationSamples = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(thicknessDefinition.ColorantSetOid, RamphastosCancellationToken).ConfigureAwait(false);


        await calibrationViewModel.SetDataAsync(thicknessDefinition, colorantSetWithCalibrationSamples, colorantSetWithoutCalibrationSamples).ConfigureAwait(false);
        LoadingColorantSets = false;
        return true;
    }


    private async Task<bool> AddNewThicknessDefinitionAsync()
    {
        var colorantSetPreview = GetSelectedColorantSetPreview();

        if (colorantSetPreview == null)
        {
            logger.Error("Could not find selected ColorantSet!");
            return false;
        }

        // The default name is numbered from the current row count; with three definitions loaded
        // the new one is called "Name_4".
        var newThicknessDefinition = thicknessDefinitionFactory.Create("Name_" + (ThicknessDefinitions.Count + 1), colorantSetPreview);

        // SaveAsync shows and logs its own failures, so this method still records the new oid and
        // returns true after a failed save.
        await SaveAsync(newThicknessDefinition).ConfigureAwait(false);
        CurrentThicknessDefinitionOid = newThicknessDefinition.Oid;
        return true;
    }

    /// <summary>
    /// Unhooking the grid events is the only cleanup done here.
    /// </summary>
    public void Dispose()
    {
        DisposeGridViewModel();
    }

    /// <summary>
    /// Removing the handlers stops a dropped grid from calling back into this view model.
    /// </summary>
    private void DisposeGridViewModel()
    {
        if (GridViewModel == null)
        {
            return;
        }

        try
        {
            GridViewModel.SelectionChanged -= GridPropertyChanged;
            GridViewModel.DoubleClick -= OnDoubleClick;
            GridViewModel = null;
        }
        catch (Exception e)
        {
            logger.Error($"{nameof(DisposeGridViewModel)} failed.", e);
        }
    }

    private void InitGridViewModel()
    {
        // Disposing first stops handlers being attached twice when InitAsync recreates the grid.
        DisposeGridViewModel();

        GridViewModel = new GenericGridViewModel<ThicknessDefinition>(thicknessDefinitionGridOptionsProvider.GetGridOptions(ThicknessDefinitions));

        GridViewModel.SelectionChanged += GridPropertyChanged;
        GridViewModel.DoubleClick += OnDoubleClick;
    }

    /// <summary>
    /// Every selection change is mirrored into the oid list. If nothing is selected, the current
    /// oid is left as it was. If several rows are selected it becomes Guid.Empty, so two selected
    /// rows give a two-entry list and no single target.
    /// </summary>
    private void GridPropertyChanged(object sender, SelectionChangedEventArgs args)
    {
        AllSelectedThicknessDefinitionsOids.Clear();
        AllSelectedThicknessDefinitionsOids.AddRange(args.SelectedItemdOids);

        if (GridViewModel == null || GridViewModel.FirstSelectedElementOid == Guid.Empty)
        {
            return;
        }

        if (AllSelectedThicknessDefinitionsOids.Count > 1)
        {
            CurrentThicknessDefinitionOid = Guid.Empty;
            logger.Debug("More than one thickness definition selected.");
            return;
        }

        CurrentThicknessDefinitionOid = GridViewModel.FirstSelectedElementOid;
        logger.Debug("Selected CurrentThicknessDefinitionOid: " + CurrentThicknessDefinitionOid);
    }

    /// <summary>
    /// The edit command receives this view model and reads the current selection from it.
    /// </summary>
    private async Task OnDoubleClick(object sender, DoubleClickEventArgs eventArgs)
    {
        await editThicknessDefinitionCommand.ExecuteAsync(new(this), RamphastosCancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns nothing; a failed save is shown and logged and leaves rows at 0, which is logged the
    /// same way as a save that changed nothing.
    /// </summary>
    private async Task SaveAsync(ThicknessDefinition toBeSaved)
    {
        SavingSingleThicknessDefinition = true;
        int rows = 0;

        try
        {
            // The AniloxRoller reference is cleared on the caller's instance before the save, so
            // that object no longer carries its roller afterwards.
            toBeSaved.AniloxRoller = null;

            rows = await thicknessDefinitionRepository.SaveAsync(toBeSaved, RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModuleEnum.UiAvalonia, nameof(SaveAsync));
        }

        SavingSingleThicknessDefinition = false;

        if (rows == 0)
        {
            logger.DebugFormat("Nothing saved.");
            return;
        }

        logger.DebugFormat("Save affected {0} row(s).", rows);
    }

    private async Task SaveAndCloseCalibrationAsync(ThicknessDefinition thicknessDefinition)
    {
        await SaveChangesAsync(thicknessDefinition).ConfigureAwait(false);
        await LoadThicknessDefinitionsAsync().ConfigureAwait(false);
    }
    
    private async Task SaveAndCloseDetailAsync(ThicknessDefinition thicknessDefinition)
    {
        await SaveChangesAsync(thicknessDefinition).ConfigureAwait(false);
        await LoadThicknessDefinitionsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Stamps the modification time in UTC and the current user's id before the shared save.
    /// </summary>
    private async Task SaveChangesAsync(ThicknessDefinition thicknessDefinition)
    {
        thicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
        thicknessDefinition.ColibriUser = objectFactory.Create<IUserState>().GetUserId();

        await SaveAsync(thicknessDefinition).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds a fresh dialog each time and fills it with the cached colorant sets and rollers. The
    /// dialog is pushed even when loading failed, and the return value reports whether it was
    /// seeded with an entity.
    /// </summary>
    public async Task<bool> EditAsync()
    {
        var detailViewModel = objectFactory.Create<ThicknessDefinitionEditorDetailViewModel>();
        detailViewModel.SetColorantSetPreview(allColorantSets);
        detailViewModel.SetAniloxRollers(allAniloxRollers);

        var thicknessDefinition = await LoadSingleThicknessDefinitionAsync().ConfigureAwait(false);
        var done = SetEditingThicknessDefinition(detailViewModel, thicknessDefinition);

        // Save runs SaveEditedAsync; cancel just completes with true and saves nothing.
        PushModalDialog(LiteralsResx.ThicknessDefinition, detailViewModel, LiteralsResx.SAVE, LiteralsResx.CANCEL, () => SaveEditedAsync(detailViewModel),
            async () => await Task.FromResult(true), ModalDialogSize.Medium);

        return done;
    }
    
    /// <summary>
    /// Like EditAsync, but opens the calibration dialog, and its seeding step also reads both
    /// colorant set caches.
    /// </summary>
    public async Task<bool> CalibrateAsync()
    {
        var calibrationViewModel = objectFactory.Create<ThicknessDefinitionEditorCalibrationViewModel>();

        var thicknessDefinition = await LoadSingleThicknessDefinitionAsync().ConfigureAwait(false);
        var done = await SetCalibratingThicknessDefinitionAsync(calibrationViewModel, thicknessDefinition).ConfigureAwait(false);

        PushModalDialog(LiteralsResx.ThicknessCalibration, calibrationViewModel, LiteralsResx.SAVE, LiteralsResx.CANCEL, () => SaveCalibrationAsync(calibrationViewModel),
            async () => await Task.FromResult(true), ModalDialogSize.Medium);

        return done;
    }

    public void ConfirmDelete()
    {
        RamphastosMessageBox.Show(
            LiteralsResx.DoYouReallyWantDeleteThicknessDefinition,
            string.Empty,
            MessageBoxButtons.YesNo,
            DeleteQuestionCallback);
    }

    /// <summary>
    /// Any answer other than Yes does nothing. The delete command runs on the thread pool so the
    /// message box callback returns at once.
    /// </summary>
    private void DeleteQuestionCallback(MessageBoxButton button)
    {
        if (button != MessageBoxButton.Yes)
        {
            return;
        }

        Task.Run(DeleteCommand.Execute);
    }

    private async Task DeleteAsync()
    {
        // A copy is taken so selection changes made while the awaits below are pending cannot
        // alter the set being deleted.
        var oids = new List<Guid>(AllSelectedThicknessDefinitionsOids);

        var filter = new ThicknessDefinitionFilterSet();
        filter.AddPrimaryKeys(oids);
        // The entities are fetched by primary key because the repository's delete works on entity
        // objects rather than on oids.
        var thicknessDefinitions = await thicknessDefinitionRepository.GetByFilterAsync(filter, RamphastosCancellationToken).ConfigureAwait(false);

        if (await thicknessDefinitionRepository.DeleteAsync(thicknessDefinitions, RamphastosCancellationToken, new Progress<ProgressInformation>()).ConfigureAwait(false))
        {
            // The log names CurrentThicknessDefinitionOid, which is Guid.Empty when several rows
            // were deleted together.
            logger.DebugFormat("Successfully deleted thickness definition ({0}).", CurrentThicknessDefinitionOid);
        }
        else
        {
            logger.ErrorFormat("Could not delete thickness definition ({0}).", CurrentThicknessDefinitionOid);
        }

        // The current oid is cleared before the reload, which clears it again and refills the grid
        // without the deleted rows.
        CurrentThicknessDefinitionOid = Guid.Empty;
        await LoadThicknessDefinitionsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Rebuilds the menu for the current state of this view model and keeps only the top-level
    /// node's children.
    /// </summary>
    private void InitContextMenu()
    {
        var menu = thicknessDefinitionContextMenuUiService.InitContextMenu(this);

        ContextMenuItems = new ImprovedObservableCollection<MenuNode>(menu.SubItems.ToList());
    }

    public RamphastosVoidCommand UpdateContextMenuCommand => updateContextMenuCommand ??= CreateCommand(ref updateContextMenuCommand, () =>
    {
        TriggerContextMenuUpdate();
    }, nameof(UpdateContextMenuCommand));

    /// <summary>
    /// Rebuilds the items and sends them to the client through a dynamic call on the JavaScript
    /// view model; any failure there is only logged.
    /// </summary>
    private void TriggerContextMenuUpdate()
    {
        try
        {
            InitContextMenu();

            ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
        }
        catch (Exception exception)
        {
            logger.Error(exception);
        }
    }

    public RamphastosCommand ExecuteContextMenuCommand => executeContextMenuCommand ??= CreateCommand<string>(ref executeContextMenuCommand, itemId =>
    {
        ExecuteContextMenuCommandItem(itemId);
    }, nameof(ExecuteContextMenuCommand));

    private void ExecuteContextMenuCommandItem(string itemId)
    {
        try
        {
            // Run in a separate task to free thread
            _ = Task.Factory.StartNew(async () =>
            {
                // Runs the chosen menu item against this view model; a result that is not a
                // success is shown as a warning with its message.
                var result = await thicknessDefinitionContextMenuUiService
                    .ExecuteContextMenuCommandsAsync(itemId, this, RamphastosMessageBox, RamphastosCancellationToken).ConfigureAwait(false);

                if (result.Success)
                {
                    return;
                }

                RamphastosMessageBox.Show(result.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok);
            }, RamphastosCancellationToken, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t =>
                ShowErrorAndLogDetails(logger, t.Exception!.GetBaseException(), ColibriModuleEnum.UiAvalonia, nameof(ExecuteContextMenuCommandItem)),
                TaskContinuationOptions.OnlyOnFaulted);
        }
        catch (Exception exception)
        {
            // Catches only failures raised while scheduling; errors in the started work go through
            // the OnlyOnFaulted continuation instead.
            ShowErrorAndLogDetails(logger, exception, ColibriModuleEnum.UiAvalonia, nameof(ExecuteContextMenuCommandItem));
        }
    }

    /// <summary>
    /// Replaced as a whole on each rebuild, so the setter raises one change for the new menu.
    /// </summary>
    public ImprovedObservableCollection<MenuNode> ContextMenuItems
    {
        get => contextMenuItems;
        private set => SetValue(ref contextMenuItems, value);
    }
}

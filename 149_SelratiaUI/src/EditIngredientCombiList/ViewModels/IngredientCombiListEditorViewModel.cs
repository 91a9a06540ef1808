/*
 * Backs an editor screen for ingredient combination lists, which can be filtered by colorant set
 * and then added, edited, cloned, pasted from the clipboard or deleted. InitAsync builds the grid
 * first and then loads the colorant sets. Selecting the first set (the "-" entry) sets
 * CurrentColorantSetOid, whose setter starts a background reload of the grid rows. The rows come
 * from repository entities held in a name-sorted list, and each is turned into a preview that
 * carries its colorant set name. Grid selection drives CurrentIngredientCombiListOid, which the
 * edit, clone and context-menu actions read. Commands and context-menu items wrap these actions
 * and report failures through toasts, message boxes and the logger.
 */
using System.Collections.Concurrent;
using Selratia.Biz;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Commands;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Views;

namespace Selratia.Ui.EditIngredientCombiList.ViewModels;

public class IngredientCombiListEditorViewModel
    : ColibriViewModel,
        IHasContextMenu,
        IDisposable
{
    #region Fields

    private readonly IObjectFactory objectFactory;
    private readonly IColibriLogger logger;
    private readonly IIngredientCombiListService ingredientCombiListService;
    private readonly IIngredientCombiListRepository ingredientCombiListRepository;
    private readonly IColorantSetPreviewCache colorantSetPreviewCache;
    private readonly IngredientCombiListContextMenuUiService ingredientCombiListContextMenuUiService;
    private readonly IColorantSetWithCalibrationSamplesCache colorantSetWithCalibrationSamplesCache;
    private readonly IngredientCombiListGridOptionsProvider ingredientCombiListGridOptionsProvider;
    /// <summary>
    /// Accessible colorant sets sorted by name, without the "-" entry. Used to look up each list's
    /// colorant set name for its preview, and handed to every detail view model.
    /// </summary>
    private readonly List<IColorantSetPreview> allColorantSets = [];
    /// <summary>
    /// Entities for the current filter, sorted by name. Its Count sets the default name of a new
    /// list.
    /// </summary>
    private readonly ImprovedObservableCollection<IngredientCombiList> ingredientCombiListCollection;
    private GenericGridViewModel<IngredientCombiListPreview> ingredientCombiListGridViewModel;
    private bool loading;
    private ImprovedObservableCollection<MenuNode> contextMenuItems;
    private bool showUnsavedChangesModal;
    /// <summary>
    /// Guid.Empty means no single list is selected, either because nothing is selected or because
    /// more than one row is selected.
    /// </summary>
    private Guid currentIngredientCombiListOid = Guid.Empty;
    private ImprovedObservableCollection<IColorantSetPreview> colorantSetPreviews;
    /// <summary>
    /// Starts as Guid.Empty, which already equals DummyColorantSetOid, so before any selection the
    /// state reads as the "-" entry.
    /// </summary>
    private Guid currentColorantSetOid = Guid.Empty;
    /// <summary>
    /// Filled in place by the loading code, never reassigned after construction, so it stays the
    /// same instance that was passed to GetGridOptions.
    /// </summary>
    private ImprovedObservableCollection<IngredientCombiListPreview> ingredientCombiListPreviewCollection;
    private string settingsTitle;

    #endregion

    #region Construct / Destruct

    public IngredientCombiListEditorViewModel(
        IColibriLogger logger,
        IColorantSetPreviewCache colorantSetPreviewCache,
        IIngredientCombiListService ingredientCombiListService,
        IIngredientCombiListRepository ingredientCombiListRepository,
        IngredientCombiListContextMenuUiService ingredientCombiListContextMenuUiService,
        IColorantSetWithCalibrationSamplesCache colorantSetWithCalibrationSamplesCache,
        IObjectFactory objectFactory,
        IWhiteLabelService whiteLabelService,
        IngredientCombiListGridOptionsProvider ingredientCombiListGridOptionsProvider)
        : base()
    {
        // The title is the edit-list literal, prefixed by the ColorMatch literal and " - ", when
        // the global settings context is active. Otherwise it is the exclude-list literal alone.
        // Both parts pass through the white-label service.
        WatchPropertyChanges = true;
        this.logger = logger;
        this.colorantSetPreviewCache = colorantSetPreviewCache;
        this.ingredientCombiListService = ingredientCombiListService;
        this.ingredientCombiListRepository = ingredientCombiListRepository;
        this.ingredientCombiListContextMenuUiService = ingredientCombiListContextMenuUiService;
        this.colorantSetWithCalibrationSamplesCache = colorantSetWithCalibrationSamplesCache;
        this.objectFactory = objectFactory;
        this.ingredientCombiListGridOptionsProvider = ingredientCombiListGridOptionsProvider;
        ColorantSetPreviews = [];
        ingredientCombiListCollection = [];
        IngredientCombiListPreviewCollection = [];
        ContextMenuItems = [];
        Loading = false;
        ShowUnsavedChangesModal = false;
        var ingredientCombiListTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.EditIngredientCombiList) : whiteLabelService.Whiten(LiteralsResx.IngredientCombiListTypeExcludeList);
        SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorMatch) + " - " + ingredientCombiListTitle : ingredientCombiListTitle;
    }

    #endregion

    #region Init

    /// <summary>
    /// Order matters here. Loading the colorant sets selects the first one, and that starts a
    /// reload which calls UpdateViewWithSelections on the grid view model, so the grid must already
    /// exist.
    /// </summary>
    public async Task InitAsync()
    {
        InitIngredientCombiListGridViewModel();
        await LoadColorantSetsAsync().ConfigureAwait(false);
    }

    #endregion

    #region Properties

    public GenericGridViewModel<IngredientCombiListPreview> IngredientCombiListGridViewModel
    {
        get => ingredientCombiListGridViewModel;
        private set => SetValue(ref ingredientCombiListGridViewModel, value);
    }

    /// <summary>
    /// Declared with new, so it hides the inherited Loading member; code that reaches this type
    /// through its base type sees the base member instead.
    /// </summary>
    public new bool Loading
    {
        get => loading;
        internal set => SetValue(ref loading, value);
    }

    public ImprovedObservableCollection<MenuNode> ContextMenuItems
    {
        get => contextMenuItems;
        private set => SetValue(ref contextMenuItems, value);
    }

    public bool ShowUnsavedChangesModal
    {
        get => showUnsavedChangesModal;
        set => SetValue(ref showUnsavedChangesModal, value);
    }

    public Guid CurrentIngredientCombiListOid
    {
        get => currentIngredientCombiListOid;
        set => SetValue(ref currentIngredientCombiListOid, value);
    }

    public ImprovedObservableCollection<IColorantSetPreview> ColorantSetPreviews
    {
        get => colorantSetPreviews;
        private set => SetValue(ref colorantSetPreviews, value);
    }

    /// <summary>
    /// Setting a value starts a reload of the grid on a background task and returns without
    /// waiting for it. Choosing the "-" entry (Guid.Empty) also starts a load, which shows the lists
    /// of every colorant set.
    /// </summary>
    public Guid CurrentColorantSetOid
    {
        get => currentColorantSetOid;
        set
        {
            // The reload below runs even when the value is unchanged. It does not depend on
            // whether SetValue reported a change.
            SetValue(ref currentColorantSetOid, value);

            Task.Run(LoadIngredientCombiListCollectionAsync).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Guid.Empty identifies the "-" entry that LoadColorantSetsAsync puts at index 0 of
    /// ColorantSetPreviews.
    /// </summary>
    public Guid DummyColorantSetOid => Guid.Empty;

    private ImprovedObservableCollection<IngredientCombiListPreview> IngredientCombiListPreviewCollection
    {
        get => ingredientCombiListPreviewCollection;
        set => SetValue(ref ingredientCombiListPreviewCollection, value);
    }

    public string SettingsTitle
    {
        get => settingsTitle;
        set => SetValue(ref settingsTitle, value);
    }

    #endregion

    #region RamphastosCommands

    #region AddCommand

    private RamphastosVoidCommand addCommand;

    public RamphastosVoidCommand AddCommand
    {
        get
        {
            return addCommand ?? CreateCommand(ref addCommand,
                async () =>
                {
                    try
                    {
                        // Loading is turned off again at the end of AddAsync. If AddAsync throws
                        // first, the catch below does not reset it.
                        Loading = true;
                        await AddAsync()
                            .ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        ShowErrorAndLogDetails(logger, exception,
                            ColibriModuleEnum.IngredientCombi, nameof(AddCommand));
                    }
                });
        }
    }

    #endregion

    #region DeleteCommand

    private RamphastosVoidCommand deleteCommand;

    public RamphastosVoidCommand DeleteCommand
    {
        get
        {
            return deleteCommand ?? CreateCommand(ref deleteCommand,
                async () =>
                {
                    try
                    {
                        // DeleteCommand does no confirmation of its own. ConfirmDelete asks first
                        // and runs this command only after Yes.
                        await DeleteAsync()
                            .ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        ShowErrorAndLogDetails(logger, exception,
                            ColibriModuleEnum.IngredientCombi, nameof(DeleteCommand));
                    }
                });
        }
    }

    #endregion

    #region ConfirmDeleteCommand

    private RamphastosVoidCommand confirmDeleteCommand;

    public RamphastosVoidCommand ConfirmDeleteCommand
    {
        get
        {
            return confirmDeleteCommand ?? CreateCommand(ref confirmDeleteCommand,
                () =>
                {
                    try
                    {
                        ConfirmDelete();
                    }
                    catch (Exception exception)
                    {
                        ShowErrorAndLogDetails(logger, exception,
                            ColibriModuleEnum.IngredientCombi, nameof(ConfirmDeleteCommand));
                    }
                });
        }
    }

    #endregion

    #region UpdateContextMenuCommand

    private RamphastosVoidCommand updateContextMenuCommand;

    public RamphastosVoidCommand UpdateContextMenuCommand
    {
        get
        {
            return updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand,
                () =>
                {
                    TriggerContextMenu();
                }, nameof(UpdateContextMenuCommand));
        }
    }

    #endregion

    #region ExecuteContextMenuCommand

    private RamphastosCommand executeContextMenuCommand;

    public RamphastosCommand ExecuteContextMenuCommand
    {
        get
        {
            return executeContextMenuCommand ?? CreateCommand(ref executeContextMenuCommand,
                (string itemId) =>
                {
                    ExecuteContextMenuCommandItem(itemId);
                }, nameof(ExecuteContextMenuCommand));
        }
    }

    #endregion

    #endregion

    #region IDisposable

    /// <summary>
    /// Detaches the selection handler so the grid view model no longer calls back into this
    /// instance after disposal.
    /// </summary>
    public void Dispose()
    {
        if (IngredientCombiListGridViewModel is not null)
        {
            IngredientCombiListGridViewModel.SelectionChanged -= IngredientCombiListGridViewModelOnSelectionChanged;
        }
    }

    #endregion

    #region ContextMenu

    private void InitContextMenu()
    {
        // The menu is rebuilt each time it is shown, so its items reflect the current selection
        // and state of this view model.
        var menuStructure = ingredientCombiListContextMenuUiService.InitContextMenu(this, RamphastosMessageBox);
        ContextMenuItems = new ImprovedObservableCollection<MenuNode>(menuStructure.SubItems.ToList());
    }

    /// <summary>
    /// StartNew with an async lambda returns a Task&lt;Task&gt;. Unwrap yields the inner task, so
    /// faults from the awaited service call reach the OnlyOnFaulted continuation. The outer
    /// try/catch only covers exceptions thrown while scheduling.
    /// </summary>
    private void ExecuteContextMenuCommandItem(string itemId)
    {
        try
        {
            Task.Factory.StartNew(async () =>
            {
                var result = await ingredientCombiListContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this, RamphastosMessageBox, RamphastosCancellationToken)
                    .ConfigureAwait(false);

                // A failed result is shown as a warning with the service's message. Only an
                // exception leads to the generic error box and a log entry.
                if (!result.Success)
                {
                    RamphastosMessageBox.Show(result.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok);
                }

            }, RamphastosCancellationToken, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t =>
            {
                RamphastosMessageBox.Show(LiteralsResx.ERROR, string.Empty, MessageBoxButtons.Ok);
                logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        catch (Exception e)
        {
            RamphastosMessageBox.Show(LiteralsResx.ERROR, string.Empty, MessageBoxButtons.Ok);
            logger.Error("Error while executing ExecuteContextMenuCommand command", e);
        }
    }

    #endregion

    #region init IngredientCombiListGridViewModel

    /// <summary>
    /// Removes the handler from any previous grid view model before replacing it, so a repeated
    /// call does not leave a second subscription behind.
    /// </summary>
    private void InitIngredientCombiListGridViewModel()
    {
        if (IngredientCombiListGridViewModel is not null)
        {
            IngredientCombiListGridViewModel.SelectionChanged -= IngredientCombiListGridViewModelOnSelectionChanged;
        }

        // The grid options get the preview collection instance that the loading code later clears
        // and refills.
        IngredientCombiListGridViewModel = new GenericGridViewModel<IngredientCombiListPreview>(ingredientCombiListGridOptionsProvider.GetGridOptions(ingredientCombiListPreviewCollection));
        IngredientCombiListGridViewModel.SelectionChanged += IngredientCombiListGridViewModelOnSelectionChanged;
    }

    #endregion

    #region loading

    /// <summary>
    /// Rebuilds the grid for the selected colorant set. It clears the current list oid and the grid
    /// selection first, then queries either all lists (for "-") or those filtered to the one set.
    /// It sorts the results by name and rebuilds the previews.
    /// </summary>
    private async Task LoadIngredientCombiListCollectionAsync()
    {
        Loading = true;

        try
        {
            CurrentIngredientCombiListOid = Guid.Empty;
            // Clearing the selection here means every reload, including the ones that follow a
            // delete, leaves nothing selected.
            IngredientCombiListGridViewModel.UpdateViewWithSelections(null, new List<IngredientCombiListPreview>());

            IList<IngredientCombiList> ingredientCombiLists;

            if (IsDummyColorantSetSelected())
            {
                ingredientCombiLists = await ingredientCombiListRepository.GetAllAsync(RamphastosCancellationToken)
                    .ConfigureAwait(false);
            }
            else
            {
                var ingredientCombiListFilters = new
                    IngredientCombiListFilterSet();
                ingredientCombiListFilters.AddColorantSetOids(CurrentColorantSetOid);
                ingredientCombiLists = await ingredientCombiListRepository.GetByFilterAsync(ingredientCombiListFilters, RamphastosCancellationToken)
                    .ConfigureAwait(false);
            }

            // Clear and AddRange keep the same collection instances rather than assigning new
            // ones.
            ingredientCombiListCollection.Clear();
            ingredientCombiListCollection.AddRange(ingredientCombiLists.OrderBy(i => i.Name).ToList());

            IngredientCombiListPreviewCollection.Clear();
            // Lists whose colorant set is not among the accessible sets are left out. So with "-"
            // selected, GetAllAsync may return more lists than the grid shows.
            IngredientCombiListPreviewCollection.AddRange(CreateCombiListPreviews());
        }
        catch (Exception e)
        {
            logger.Error(e);
            CreateToastr(e.Message, LiteralsResx.ColorMatch,
                ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
        }

        // Reached after success and after a caught failure alike, because the catch handles every
        // exception.
        Loading = false;
    }

    /// <summary>
    /// Fills allColorantSets with the accessible sets sorted by name, then fills
    /// ColorantSetPreviews with the same sets behind a leading "-" entry, and selects index 0.
    /// </summary>
    private async Task LoadColorantSetsAsync()
    {
        try
        {
            Loading = true;

            IList<IColorantSetPreview> filteredAndOrderedColorantSets = new List<IColorantSetPreview>();

            var colorantSetPreviews = await colorantSetPreviewCache.GetAllAccessibleColorantSetPreviewsAsync(RamphastosCancellationToken)
                .ConfigureAwait(false);

            foreach (var colorantSetPreview in colorantSetPreviews
                .OrderBy(cs => cs.Name))
            {
                filteredAndOrderedColorantSets.Add(colorantSetPreview);
            }

            allColorantSets.Clear();
            allColorantSets.AddRange(filteredAndOrderedColorantSets);

            ColorantSetPreviews.Clear();

            // A ColorantSet entity is used as the "-" preview, with Guid.Empty as its oid. It only
            // goes into ColorantSetPreviews, never into allColorantSets, so no list preview ever
            // gets "-" as its colorant set name.
            var dummy = new ColorantSet
            {
                Name = "-",
                Oid = DummyColorantSetOid
            };

            ColorantSetPreviews.Add(dummy);
            ColorantSetPreviews.AddRange(allColorantSets);

            // Index 0 is always the "-" entry at this point, so the first load shows the lists of
            // every accessible colorant set.
            SelectFirstColorantSet();
        }
        catch (Exception e)
        {
            logger.Error(e);
            CreateToastr(e.Message, LiteralsResx.ColorMatch,
                ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
        }
        finally
        {
            Loading = false;
        }
    }

    private void SelectFirstColorantSet()
    {
        if (ColorantSetPreviews.Count > 0)
        {
            CurrentColorantSetOid = ColorantSetPreviews[0].Oid;
        }
    }

    #endregion

    #region events: ingredientCombiListGridViewModelOnSelectionChanged

    private void IngredientCombiListGridViewModelOnSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        try
        {
            // Two or more selected rows give Guid.Empty. Edit and clone then find no single list
            // and show the no-element toast.
            CurrentIngredientCombiListOid = IngredientCombiListGridViewModel.AllSelectedElementOids.Count > 1 ? Guid.Empty : IngredientCombiListGridViewModel.FirstSelectedElementOid;
        }
        catch (Exception exception)
        {
            logger.Error(nameof(IngredientCombiListGridViewModelOnSelectionChanged), exception);
        }
    }

    #endregion

    #region triggers

    /// <summary>
    /// The menu items are handed to the JavaScript view model through a dynamic call. The member
    /// name is resolved only at run time, so a missing member shows up as a runtime binder
    /// exception.
    /// </summary>
    private void TriggerContextMenu()
    {
        InitContextMenu();
        ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
    }

    #endregion

    #region CRUD

    /// <summary>
    /// Creates a new exclude list in memory and opens it in the detail dialog. Nothing is saved
    /// until the dialog's Save callback runs. Cancel returns true without saving.
    /// </summary>
    private async Task AddAsync()
    {
        await Task.Delay(0);
        // With "-" selected, element 0 of ColorantSetPreviews is the "-" entry itself, so the
        // colorant set oid passed is Guid.Empty. The default name counts the loaded lists; for
        // example, 3 loaded gives "Name_4".
        var ingredientCombiList = ingredientCombiListService
            .CreateExcludeList(IsDummyColorantSetSelected()
            ? ColorantSetPreviews.ElementAt(0).Oid
            : CurrentColorantSetOid
            , "Name_" + (ingredientCombiListCollection.Count + 1));

        CurrentIngredientCombiListOid = ingredientCombiList.Oid;

        var ingredientCombiListDetailViewModel = objectFactory.Create<IngredientCombiListDetailViewModel>();
        ingredientCombiListDetailViewModel.SetColorantSetPreview(allColorantSets);
        // The last argument tells the detail view model that "-" was selected when the list was
        // created.
        ingredientCombiListDetailViewModel.Init(ingredientCombiList, true, IsDummyColorantSetSelected());

        PushModalDialog(LiteralsResx.AddEditExcludedIngredientCombination, ingredientCombiListDetailViewModel,
            LiteralsResx.SAVE, LiteralsResx.CANCEL, async () =>
            {
                // Save stamps the modification time, saves, and reloads the whole grid. The reload
                // then clears the current oid and the selection.
                await SaveAndCloseModalDialogAsync(ingredientCombiListDetailViewModel.IngredientCombiList);
                return true;
            },
            async () =>
            {
                return true;
            }, ModalDialogSize.Medium);

        // Runs right after the dialog is pushed, not when it closes. AddCommand set Loading to
        // true.
        Loading = false;
    }

    public async Task EditAsync()
    {
        // Reads the list for CurrentIngredientCombiListOid. A null result means either the
        // repository found nothing or an exception was caught and already toasted.
        var ingredientCombiList = await LoadSelectedIngredientCombiListAsync()
            .ConfigureAwait(false);

        if (ingredientCombiList is null)
        {
            CreateToastr(LiteralsResx.NoElementSelected, LiteralsResx.ColorMatch,
                ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
            logger.Error(LiteralsResx.NoElementSelected);
            Loading = false;
            return;
        }

        var ingredientCombiListDetailViewModel = objectFactory.Create<IngredientCombiListDetailViewModel>();
        ingredientCombiListDetailViewModel.SetColorantSetPreview(allColorantSets);
        // Both flags are false here, in contrast to AddAsync, which passes true for a new list.
        ingredientCombiListDetailViewModel.Init(ingredientCombiList, false, false);

        PushModalDialog(LiteralsResx.AddEditExcludedIngredientCombination, ingredientCombiListDetailViewModel,
            LiteralsResx.SAVE, LiteralsResx.CANCEL, async () =>
            {
                await SaveAndCloseModalDialogAsync(ingredientCombiListDetailViewModel.IngredientCombiList);
                return true;
            },
            async () =>
            {
                return true;
            }, ModalDialogSize.Medium);

        Loading = false;
    }

    /// <summary>
    /// Saves a deep copy of the selected list with "_" and the COPY literal appended to its name.
    /// The copy is then put at the top of the grid and selected without reloading.
    /// </summary>
    public async Task CloneAsync()
    {
        var original = await LoadSelectedIngredientCombiListAsync()
            .ConfigureAwait(false);

        if (original is null)
        {
            CreateToastr(LiteralsResx.NoElementSelected, LiteralsResx.ColorMatch,
                ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
            logger.Error(LiteralsResx.NoElementSelected);
            Loading = false;
            return;
        }

        var newList = original.DeepClone<IngredientCombiList>();
        newList.Name = newList.Name + "_" + LiteralsResx.COPY;
        newList.ModificationDate = DateTime.UtcNow;

        await SaveAsync(newList)
            .ConfigureAwait(false);

        // Placed directly into the grid instead of being reloaded, so the copy appears at row 0
        // rather than in name order.
        AddNewElementAndUpdateSelection(newList);

        Loading = false;
    }

    /// <summary>
    /// Makes the list current, inserts its preview at row 0, and selects that row alone.
    /// </summary>
    private void AddNewElementAndUpdateSelection(IngredientCombiList newList)
    {
        CurrentIngredientCombiListOid = newList.Oid;
        var ingredientCombiListPreview = GetIngredientCombiListForPreview(newList);
        IngredientCombiListGridViewModel.AddData(ingredientCombiListPreview, 0);
        IngredientCombiListGridViewModel.UpdateViewWithSelections(null, [ingredientCombiListPreview]);
    }

    public void ConfirmDelete()
    {
        // The message shows how many rows are selected. DeleteQuestionCallback receives the button
        // the user chose.
        RamphastosMessageBox.Show(string.Format(LiteralsResx.DoYouReallyWantDelete0Items, IngredientCombiListGridViewModel.AllSelectedElementOids.Count), string.Empty,
                                MessageBoxButtons.YesNo, DeleteQuestionCallback);
    }

    private void DeleteQuestionCallback(MessageBoxButton button)
    {
        if (button != MessageBoxButton.Yes)
        {
            return;
        }

        // Runs the delete command on a thread-pool task instead of inside the message box
        // callback. Any button other than Yes leaves everything untouched.
        Task.Run(DeleteCommand.Execute);
    }

    private async Task DeleteAsync()
    {
        // Copies the oids before the loop because each successful delete reloads the grid, and
        // that reload clears the selection. For example, with 3 rows selected, all 3 oids are
        // still tried, and up to 3 reloads happen.
        var selected = new List<Guid>(IngredientCombiListGridViewModel.AllSelectedElementOids);

        foreach (var elementOid in selected)
        {
            // The oids are deleted one at a time. A failed delete gets its own toast and log
            // entry, and the loop goes on with the next oid.
            var success = await ingredientCombiListRepository.DeleteAsync(elementOid, RamphastosCancellationToken)
                .ConfigureAwait(false);

            if (success)
            {
                CreateToastr(LiteralsResx.SuccessfullyDeletedIngredientCombiList, LiteralsResx.ColorMatch,
                    ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastInfo);
                logger.DebugFormat("{0} ({1}).", LiteralsResx.SuccessfullyDeletedIngredientCombiList, elementOid);
                await LoadIngredientCombiListCollectionAsync()
                    .ConfigureAwait(false);
            }
            else
            {
                CreateToastr(LiteralsResx.CouldNotDeleteIngredientCombiList, LiteralsResx.ColorMatch,
                    ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
                logger.ErrorFormat("{0} ({1}).", LiteralsResx.CouldNotDeleteIngredientCombiList, elementOid);
            }
        }
    }

    /// <summary>
    /// Imports a clipboard model as a new list. A null model stops with the "Error:2" toast, and a
    /// colorant set that cannot be found stops with the "Error:3" toast. Otherwise the list is
    /// saved, inserted at the top of the grid and selected.
    /// </summary>
    public async Task PasteAndOverwriteFromClipboardAsync(
        bool overwrite,
        IngredientCombiListDataTransferModel combiListModel)
    {
        Loading = true;

        // Waits before doing any work so the loading animation gets shown. Every early return
        // below resets Loading.
        await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken)
            .ConfigureAwait(false);

        if (combiListModel is null)
        {
            CreateToastr(LiteralsResx.CouldNotImportIngredientCombiList + " Error:2", LiteralsResx.ColorMatch, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
            Loading = false;
            return;
        }

        // Looks up the colorant set from the calibration-samples cache. It must exist before the
        // model can be turned into an entity.
        var colorantSetDTM = await colorantSetWithCalibrationSamplesCache.GetColorantSetByOidAsync(combiListModel.ColorantSetOid, RamphastosCancellationToken)
                .ConfigureAwait(false);

        if (colorantSetDTM is null)
        {
            CreateToastr(LiteralsResx.CouldNotImportIngredientCombiList + " Error:3", LiteralsResx.ColorMatch, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
            Loading = false;
            return;
        }

        var ingredientCombiList = ingredientCombiListService.FromImportExportModel(combiListModel, colorantSetDTM);

        // With overwrite, the imported oid becomes current and the list with that oid is deleted
        // before saving. Without it, an existing list with the same oid stops the import with only a log
        // entry and no toast.
        if (overwrite)
        {
            CurrentIngredientCombiListOid = ingredientCombiList.Oid;

            var deleted = await ingredientCombiListRepository.DeleteAsync(ingredientCombiList.Oid, RamphastosCancellationToken)
                .ConfigureAwait(false);

            // The grid is reloaded only when a list was actually deleted. The reload resets
            // CurrentIngredientCombiListOid, and AddNewElementAndUpdateSelection sets it again
            // after the save.
            if (deleted)
            {
                await LoadIngredientCombiListCollectionAsync()
                    .ConfigureAwait(false);
            }
        }
        else
        {
            var ingredientCombiListForOid = await ingredientCombiListRepository.GetSingleAsync(combiListModel.Oid, RamphastosCancellationToken)
                .ConfigureAwait(false);

            if (ingredientCombiListForOid is not null)
            {
                logger.Error("Error while executing PasteAndOverwriteFromClipboardAsync, combi list already exists");
                Loading = false;
                return;
            }
        }

        ingredientCombiList.ModificationDate = DateTime.UtcNow;

        await SaveAsync(ingredientCombiList)
            .ConfigureAwait(false);

        AddNewElementAndUpdateSelection(ingredientCombiList);

        Loading = false;
    }

    /// <summary>
    /// Exceptions are logged and toasted here and turned into null, so callers handle a repository
    /// failure the same way as no selection.
    /// </summary>
    private async Task<IngredientCombiList> LoadSelectedIngredientCombiListAsync()
    {
        IngredientCombiList loaded = null;

        try
        {
            loaded = await ingredientCombiListRepository.GetSingleAsync(CurrentIngredientCombiListOid, RamphastosCancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            logger.Error(e);
            CreateToastr(e.Message, LiteralsResx.ColorMatch,
                ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
        }

        return loaded;
    }

    /// <summary>
    /// Used by the Save callbacks of both the add and the edit dialog. It stamps the time, saves,
    /// and then reloads the grid so the saved list appears in name order.
    /// </summary>
    private async Task SaveAndCloseModalDialogAsync(IngredientCombiList ingredientCombiList)
    {
        ingredientCombiList.ModificationDate = DateTime.UtcNow;
        await SaveAsync(ingredientCombiList)
            .ConfigureAwait(false);
        await LoadIngredientCombiListCollectionAsync()
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Reports its outcome only through toasts and the log. Callers cannot tell whether it
    /// succeeded, and Loading is false whenever it returns.
    /// </summary>
    private async Task SaveAsync(IngredientCombiList ingredientCombiList)
    {
        Loading = true;

        try
        {
            // The repository's return value is discarded. Only an exception counts as failure
            // here.
            _ = await ingredientCombiListRepository.SaveAsync(ingredientCombiList, RamphastosCancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            logger.Error(e);
            CreateToastr(e.Message, LiteralsResx.ColorMatch,
                ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
            Loading = false;
            return;
        }

        Loading = false;
        CreateToastr(LiteralsResx.SuccessfullySavedIngredientCombinationList, LiteralsResx.ColorMatch,
            ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastInfo);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// True exactly when the "-" entry is selected, because its oid and DummyColorantSetOid are
    /// both Guid.Empty.
    /// </summary>
    private bool IsDummyColorantSetSelected()
    {
        return CurrentColorantSetOid == DummyColorantSetOid;
    }

    /// <summary>
    /// Builds previews in the name order of ingredientCombiListCollection, leaving out lists for
    /// which no preview could be made.
    /// </summary>
    private ImprovedObservableCollection<IngredientCombiListPreview> CreateCombiListPreviews()
    {
        var ingredientCombiListPreviews = new ImprovedObservableCollection<IngredientCombiListPreview>();

        foreach (var ingredientCombiList in ingredientCombiListCollection)
        {
            var ingredientCombiListForPreview = GetIngredientCombiListForPreview(ingredientCombiList);

            if (ingredientCombiListForPreview is not null)
            {
                ingredientCombiListPreviews.Add(ingredientCombiListForPreview);
            }
        }

        return ingredientCombiListPreviews;
    }

    /// <summary>
    /// Returns null when the list's colorant set oid matches no accessible set. That includes a
    /// list stored with Guid.Empty, since allColorantSets never holds the "-" entry.
    /// </summary>
    private IngredientCombiListPreview GetIngredientCombiListForPreview(
        IngredientCombiList ingredientCombiList)
    {
        // A linear search over allColorantSets, run once per list; the first set with a matching
        // oid gives the name.
        var colorantSet = allColorantSets.FirstOrDefault(c => c.Oid == ingredientCombiList.ColorantSetOid);

        if (colorantSet is not null)
        {
            var colorantSetName = colorantSet.Name;
            return ingredientCombiListService.CreateIngredientCombiListPreview(ingredientCombiList, colorantSetName);
        }

        return null;
    }

    #endregion
}

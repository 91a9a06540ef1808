/*
 * Coordinates the library screen by composing injected navigation, data, preview and
 * advanced-search child view models and routing events between them. Navigation search events
 * switch the data view between a loading state, results and a no-results message. Folder selection
 * loads the folder into the data view and then retargets the advanced-search panel to that
 * folder's type. The constructor wires the child links, and InitAsync must then run to set modal
 * mode and attach the folder and loading handlers. Opened elements go to the modal-select handler
 * if one is attached, otherwise to OpenElement, and Dispose detaches all handlers before releasing
 * the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Data.ViewModels;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.Data;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch;
using Selratia.Ui.Modal;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels;

[RamphastosRouting(Route)]
public class LibraryViewModel : ColibriViewModel,
    IDisposable,
    IModalSelectDialogViewModel,
    IModalDialogViewModel,
    IHasOpenElementEvent,
    IRouting,
    IWindowName
{
    /// <summary>
    /// Builds the routing path from the same Route constant that the routing attribute uses.
    /// </summary>
    public static string BuildRoute() => ColibriRoutes.BuildRoute(LibraryViewModel.Route);

    public string GetRoute() => LibraryViewModel.BuildRoute();

    public string TryGetName() => LiteralsResx.Library;

    /// <summary>
    /// Raised for opened elements only when no OnSelectElementModal handler is attached; see
    /// OnOpenElement.
    /// </summary>
    public event OpenElementEventHandlerAsync? OpenElement;

    /// <summary>
    /// When attached, this takes precedence over OpenElement, and OpenElement is then not raised.
    /// </summary>
    public event OpenElementEventHandlerAsync? OnSelectElementModal;

    private readonly IObjectFactory objectFactory;
    public const string Route = "library";
    private readonly IColibriLoggerSingleton log;

    private bool isDetailViewVisible;

    private bool modalModeActive = false;

    private bool showNamingTextBoxForSaveAs;

    private string nameForSaveAs;

    private bool showSpecificAdvancedSearch;

    private bool showSpecificAdvancedSearchCheckBox;

    private LibraryNavigationViewModel libraryNavigationViewModel;
    private DataViewModel dataViewModel;
    private PreviewViewModel previewViewModel;
    private SpecificAdvancedSearchBaseViewModel specificAdvancedSearchBaseViewModel;

    public Func<string> LinkBuilder;

    /// <summary>
    /// Applies a module and allowed folder types to the folder navigation. The advanced-search
    /// panel is retargeted only when exactly one folder type is given; with null, none or several
    /// types it is left as it was. Errors are logged and not rethrown, so callers cannot tell
    /// whether the update happened.
    /// </summary>
    public async Task SetColibriModuleAndFolderTypesAsync(ColibriModule newColibriModule, IReadOnlyCollection<FolderType>? newAllowedFolderTypes = null)
    {
        try
        {
            if (newAllowedFolderTypes?.Count == 1)
            {
                await this.UpdateSpecificAdvancedSearchAsync(newAllowedFolderTypes.First());
            }

            // The browse view model may be absent, in which case the folder restrictions are
            // skipped.
            if (this.LibraryNavigationViewModel.LibraryBrowseViewModel != null)
            {
                await this.LibraryNavigationViewModel.LibraryBrowseViewModel.LibraryFolderNavigationViewModel
                    .SetAllowedFolderTypesAsync(newColibriModule, newAllowedFolderTypes).ConfigureAwait(false);
            }
        }
        catch (Exception e)
        {
            this.log.Error(e);
        }
    }

    [RamphastosWatchOnClient]
    public bool IsDetailViewVisible
    {
        get => this.isDetailViewVisible;
        set => this.SetValue(ref this.isDetailViewVisible, value);
    }

    /// <summary>
    /// Set only in InternalInitAsync, so it stays false until the instance has been initialized.
    /// </summary>
    public bool ModalModeActive
    {
        get => this.modalModeActive;
        private set
        {
            this.SetValue(ref this.modalModeActive, value);
        }
    }

    [RamphastosWatchOnClient]
    public bool ShowNamingTextBoxForSaveAs
    {
        get => this.showNamingTextBoxForSaveAs;
        set => this.SetValue(ref this.showNamingTextBoxForSaveAs, value);
    }

    [RamphastosWatchOnClient]
    public string NameForSaveAs
    {
        get => this.nameForSaveAs;
        set => this.SetValue(ref this.nameForSaveAs, value);
    }

    [RamphastosWatchOnClient]
    public bool ShowSpecificAdvancedSearch
    {
        get => this.showSpecificAdvancedSearch;
        set => this.SetValue(ref this.showSpecificAdvancedSearch, value);
    }

    /// <summary>
    /// Private setter: only UpdateSpecificAdvancedSearchAsync changes this, based on whether the
    /// panel has anything to show.
    /// </summary>
    [RamphastosWatchOnClient]
    public bool ShowSpecificAdvancedSearchCheckBox
    {
        get => this.showSpecificAdvancedSearchCheckBox;
        private set => this.SetValue(ref this.showSpecificAdvancedSearchCheckBox, value);
    }

    public LibraryNavigationViewModel LibraryNavigationViewModel
    {
        get => this.libraryNavigationViewModel;
        private set => this.SetValue(ref this.libraryNavigationViewModel, value);
    }

    public DataViewModel DataViewModel
    {
        get => this.dataViewModel;
        private set => this.SetValue(ref this.dataViewModel, value);
    }

    public PreviewViewModel PreviewViewModel
    {
        get => this.previewViewModel;
        private set => this.SetValue(ref this.previewViewModel, value);
    }

    public SpecificAdvancedSearchBaseViewModel SpecificAdvancedSearchBaseViewModel
    {
        get => this.specificAdvancedSearchBaseViewModel;
        private set => this.SetValue(ref this.specificAdvancedSearchBaseViewModel, value);
    }

    /// <summary>
    /// Stores the injected children and subscribes to their events. Any exception is logged and
    /// swallowed, so the instance can be returned only partly wired.
    /// </summary>
    public LibraryViewModel(IColibriLoggerSingleton log, LibraryNavigationViewModel lnv, DataViewModel dvm,
        PreviewViewModel pvm, SpecificAdvancedSearchBaseViewModel s, IObjectFactory objectFactory)
    {
        this.log = log;
        this.objectFactory = objectFactory;
        this.WatchPropertyChanges = false;

        try
        {
            this.LibraryNavigationViewModel = lnv;
            this.DataViewModel = dvm;
            this.PreviewViewModel = pvm;
            this.SpecificAdvancedSearchBaseViewModel = s;

            // Hands the same preview view model to the data view, so both work on one preview
            // instance rather than separate ones.
            this.DataViewModel.PreviewViewModel = this.PreviewViewModel;

            // These three subscriptions are undone in Dispose; the folder-selection and loading
            // handlers are attached later, in InternalInitAsync.
            this.DataViewModel.OpenElement += this.DataViewModelOnOpenElement;
            this.LibraryNavigationViewModel.SearchStarted += this.OnSearchStarted;
            this.LibraryNavigationViewModel.SearchFinished += this.OnSearchFinishedAsync;

            this.IsDetailViewVisible = true;
        }
        catch (Exception ex)
        {
            log.Error("Error while constructing LibraryViewModel", ex);
        }
    }

    /// <summary>
    /// Public entry for initialization: cancellation is only logged at debug level, and any other
    /// failure is shown and logged for the Library module instead of propagating.
    /// </summary>
    public async Task InitAsync(bool isModalModeActive, CancellationToken cancellationToken = default)
    {
        try
        {
            await InternalInitAsync(isModalModeActive, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException ex)
        {
            this.log.DebugFormat("Init cancelled in '{0}'. {1}", Route, ex);
        }
        catch (Exception ex)
        {
            this.ShowErrorAndLogDetails(this.log, ex, ColibriModule.ColibriModuleEnum.Library, nameof(this.InitAsync));
        }
    }

    /// <summary>
    /// Order matters: the modal flag is stored before the data view is initialized with it, and the
    /// navigation view model is initialized before its browse view model is checked and subscribed
    /// to. Each call attaches the folder and loading handlers again with +=.
    /// </summary>
    public async Task InternalInitAsync(bool isModalModeActive, CancellationToken cancellationToken = default)
    {
        this.ModalModeActive = isModalModeActive;
        this.dataViewModel.Init(this.ModalModeActive);

        await this.LibraryNavigationViewModel.InitAsync(cancellationToken).ConfigureAwait(false);

        if (this.LibraryNavigationViewModel.LibraryBrowseViewModel != null)
        {
            this.LibraryNavigationViewModel.LibraryBrowseViewModel.LibraryFolderNavigationViewModel.SelectFolderChanged
                += this.OnSelectedFolderChangedAsync;
        }

        if (this.DataViewModel != null)
        {
            this.DataViewModel.LoadingFolderContent += this.OnLoadingFolderChanged;
        }

        // The advanced-search panel receives the navigation view model's AdvancedSearchAsync as
        // its search callback, so searches run from the panel are carried out by the navigation
        // view model.
        await this.SpecificAdvancedSearchBaseViewModel.InitializeAsync(
            this.LibraryNavigationViewModel.AdvancedSearchAsync, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Puts the data view into its loading state with the searching text until
    /// OnSearchFinishedAsync replaces it.
    /// </summary>
    private void OnSearchStarted()
    {
        this.DataViewModel.ShowLoading(LiteralsResx.Searching);
    }

    /// <summary>
    /// Handles three outcomes. Null args or null results only clear the loading state. An empty
    /// result list shows the no-results message. Otherwise the results are copied into a list and
    /// passed to the data view together with the event args. For example, 4 results give a 4-item
    /// list, while 0 results give the message. Errors are shown and logged, not rethrown.
    /// </summary>
    public async Task OnSearchFinishedAsync(object? sender, SearchFinishedEventArgs e)
    {
        try
        {
            if (e?.SearchResults != null)
            {
                if (e.SearchResults.Count > 0)
                {
                    await this.dataViewModel.SetDataAsync<SearchResult>(e.SearchResults.ToList(), null, e).ConfigureAwait(false);
                }
                else
                {
                    await this.dataViewModel.SetNoDataAsync(LiteralsResx.NoSearchResults).ConfigureAwait(false);
                }
            }
            else
            {
                this.DataViewModel.ShowNotLoading();
            }
        }
        catch (Exception ex)
        {
            this.ShowErrorAndLogDetails(this.log, ex, ColibriModule.ColibriModuleEnum.Library, nameof(this.OnSearchFinishedAsync));
        }
    }

    /// <summary>
    /// Ignores a null selection and a token that is already cancelled. It then loads the folder
    /// into the data view before retargeting the advanced-search panel to the folder's type.
    /// Cancellation during either step ends quietly; other exceptions propagate to whoever raised
    /// the event.
    /// </summary>
    private async Task OnSelectedFolderChangedAsync(object? sender, SelectedFolderEventArgs e, CancellationToken cancellationToken)
    {
        if (e.SelectedFolder == null)
        {
            this.log.Debug("No folder selected!");

            return;
        }

        this.log.DebugFormat("Selected folder '{0}'", e.SelectedFolder.Oid);
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        try
        {
            await this.dataViewModel.SetFolderAsync(e.SelectedFolder).ConfigureAwait(false);
            await this.UpdateSpecificAdvancedSearchAsync(e.SelectedFolder.FolderTypeClass).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            //do nothing and go out!
        }
    }

    /// <summary>
    /// Mirrors the data view's loading flag onto the navigation entry for the same folder type. Any
    /// failure, including a missing browse view model, is logged without the exception and
    /// otherwise ignored.
    /// </summary>
    private void OnLoadingFolderChanged(object? sender, LoadingFolderContentEventArgs e)
    {
        try
        {
            this.LibraryNavigationViewModel.LibraryBrowseViewModel.LibraryFolderNavigationViewModel
                .GetViewModel(e.FolderType).LoadingFolderContent = e.Loading;
        }
        catch (Exception)
        {
            this.log.Error("Could not update view model folder content loading boolean");
        }
    }

    /// <summary>
    /// Without the advanced-search permission the panel is hidden and nothing else changes,
    /// including the checkbox flag and the panel's folder.
    /// </summary>
    private async Task UpdateSpecificAdvancedSearchAsync(FolderType newAllowedFolderType)
    {
        // The user state is requested from the factory on each call, so the permission is checked
        // afresh every time.
        if (!this.objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission
            .AdvancedSearchPanelRight))
        {
            this.ShowSpecificAdvancedSearch = false;
            return;
        }

        await this.specificAdvancedSearchBaseViewModel.SetFolderAsync(newAllowedFolderType).ConfigureAwait(false);

        // The checkbox is offered only when the panel has content for this folder type. With no
        // content the panel itself is also hidden; with content, its current visibility is kept.
        this.ShowSpecificAdvancedSearchCheckBox = this.specificAdvancedSearchBaseViewModel.IsShowingSomething;

        if (!this.specificAdvancedSearchBaseViewModel.IsShowingSomething)
        {
            this.ShowSpecificAdvancedSearch = false;
        }

    }

    /// <summary>
    /// Dispatch is exclusive: the modal-select handler is used when attached, otherwise OpenElement
    /// is raised. With neither attached, the element is dropped.
    /// </summary>
    public virtual async Task OnOpenElement(ElementSelectedEventArgs e)
    {
        if (this.OnSelectElementModal != null)
        {
            await this.OnSelectElementModal(this, e).ConfigureAwait(false);
        }
        else if (this.OpenElement != null)
        {
            await this.OpenElement(this, e).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Adapter that lets the data view's open requests reach OnOpenElement. The original sender is
    /// dropped, so handlers see this view model as the sender.
    /// </summary>
    private async Task DataViewModelOnOpenElement(object? sender, ElementSelectedEventArgs elementSelectedEventArgs)
    {
        await this.OnOpenElement(elementSelectedEventArgs).ConfigureAwait(false);
    }

    /// <summary>
    /// Unsubscribes before releasing the children, because the release sets the child properties to
    /// null. The null checks let a second call skip straight to the release helpers.
    /// </summary>
    public void Dispose()
    {
        if (this.DataViewModel != null)
        {
            this.DataViewModel.OpenElement -= this.DataViewModelOnOpenElement;
            this.DataViewModel.LoadingFolderContent -= this.OnLoadingFolderChanged;
        }

        if (this.LibraryNavigationViewModel != null)
        {
            if (this.LibraryNavigationViewModel.LibraryBrowseViewModel != null)
            {
                this.LibraryNavigationViewModel.LibraryBrowseViewModel.LibraryFolderNavigationViewModel.SelectFolderChanged
                    -= this.OnSelectedFolderChangedAsync;
            }

            this.LibraryNavigationViewModel.SearchStarted -= this.OnSearchStarted;
            this.LibraryNavigationViewModel.SearchFinished -= this.OnSearchFinishedAsync;
        }

        // Each call passes a getter and a setter so the helper can read the child and then clear
        // the property.
        this.SafeChildPropertyNullAndDispose(() => this.DataViewModel, () => this.DataViewModel = null);
        this.SafeChildPropertyNullAndDispose(() => this.LibraryNavigationViewModel, () => this.LibraryNavigationViewModel = null);
        this.SafeChildPropertyNullAndDispose(() => this.PreviewViewModel, () => this.PreviewViewModel = null);
        this.SafeChildPropertyNullAndDispose(() => this.SpecificAdvancedSearchBaseViewModel, () => this.SpecificAdvancedSearchBaseViewModel = null);
    }

    /// <summary>
    /// Acts only when the first sample has at least one measurement. In that case the whole list
    /// goes to the advanced-search panel, and the first sample's first SpectraOverWhite goes to
    /// both navigation and the panel. With 3 samples of 2 measurements each, only
    /// sampleList[0].Measurements[0] is forwarded. The measurement is reported as handled by this
    /// runtime type in every case, even for a null or empty list.
    /// </summary>
    public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample>? sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        if (sampleList?.Count > 0)
        {
            if (sampleList[0].Measurements?.Count > 0)
            {

                this.SpecificAdvancedSearchBaseViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);

                this.LibraryNavigationViewModel.OnMeasurement(sampleList[0].Measurements[0].SpectraOverWhite);
                this.SpecificAdvancedSearchBaseViewModel.OnMeasurement(sampleList[0].Measurements[0].SpectraOverWhite);
            }
        }

        return new MeasurementReceivedHandler()
        {
            MeasurementWasHandled = true,
            ResponsibleObjectType = GetType(),
        };

    }


    /// <summary>
    /// Loads the given folder into the data view with the second argument true. Unlike a folder
    /// selection, this does not retarget the advanced-search panel.
    /// </summary>
    public async Task SetFolderAsync(LibraryFolder previewFolder)
    {
        await this.dataViewModel.SetFolderAsync(previewFolder, true).ConfigureAwait(false);
    }
}

/*
 * Coordinates the library panel. InitAsync reads the user's permissions once, creates a title view
 * model, and creates browse and search child view models only when the user is allowed to use
 * them, subscribing to their quick-search and advanced-search start events. Every search first
 * cancels the previous one by swapping the shared CancellationTokenSource, then runs on the thread
 * pool. It saves its filter and configuration into the user's search settings, queries the search
 * service and reports through SearchStarted and SearchFinished. Measurements are routed to the
 * browse or search child according to LibraryMode, which follows the title view model's Mode.
 * InitAsync must complete before searches or measurements arrive.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Notification;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Ui.Interfaces;
using ObriLin.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Library.ViewModels;

public class LibraryNavigationViewModel : ColibriViewModel, IMeasurementReceiver, IDisposable
{
    #region Delegates

    /// <summary>
    /// Its parameter list mirrors the internal AdvancedSearchAsync overload, with one custom
    /// property container per searchable entity kind.
    /// </summary>
    public delegate Task StartAdvancedSearch(SearchFilter advancedSearchFilter, SearchConfiguration advancedSearchConfiguration, SearchPostProcessingConfiguration advancedSearchPostProcessingConfiguration, CustomPropertiesContainer standardCustomPropertiesContainer, CustomPropertiesContainer catalogCustomPropertiesContainer, CustomPropertiesContainer sampleCustomPropertiesContainer, CustomPropertiesContainer resultCustomPropertiesContainer, CustomPropertiesContainer jobCustomPropertiesContainer, CustomPropertiesContainer colorQualityCustomPropertiesContainer, CustomPropertiesContainer jobMeasurementCustomPropertiesContainer, CustomPropertiesContainer substrateCustomPropertiesContainer, CustomPropertiesContainer brandCustomPropertiesContainer, CustomPropertiesContainer skuCustomPropertiesContainer, CancellationToken cancellationToken = default);

    #endregion

    #region Events

    /// <summary>
    /// Raised with this view model as sender; the args are null when a search failed or threw
    /// OperationCanceledException, so listeners must handle null.
    /// </summary>
    public event SearchFinishedEventHandler SearchFinished;
    /// <summary>
    /// Raised after throttling and the first cancellation check, before any querying; a search that
    /// returns early on empty input never raises it.
    /// </summary>
    public event Action? SearchStarted;

    #endregion

    #region Fields

    private readonly ISearchService searchService;
    private readonly ISearchBizService searchBizService;
    private readonly IColibriLoggerSingleton log;
    private readonly IObjectFactory _objectFactory;
    /// <summary>
    /// Shared by all searches and replaced before each new one, so a token captured by an earlier
    /// search stays cancelled after a newer search starts.
    /// </summary>
    private CancellationTokenSource? _searchCancellationTokenSource;
    /// <summary>
    /// Counts started searches; it is never reset here, so once it passes 10 every later search is
    /// delayed.
    /// </summary>
    private int searchCount;

    private LibraryMode libraryMode;

    private PropertyChangedHandlerManager _propertyChangedHandlerManager;

    #endregion

    #region Properties

    /// <summary>
    /// Creates the source lazily on first use; after StopRunningNavigationTasks it returns the
    /// token of the freshly created source.
    /// </summary>
    private CancellationToken SearchToken
    {
        get
        {
            _searchCancellationTokenSource ??= new CancellationTokenSource();
            //This never throws. Only if CancellationTokenSource is disposed
            return _searchCancellationTokenSource
                .Token; //This copies the current struct (the struct contains a ref to the CancellationTokenSource)
        }
    }

    public LibraryMode LibraryMode
    {
        get { return libraryMode; }
        private set
        {
            // LibraryMode values are compared by reference, matching the ReferenceEquals checks in
            // OnMeasurement.
            if (ReferenceEquals(value, libraryMode)) return;
            SetValue(ref libraryMode, value);
        }
    }

    /// <summary>
    /// Called once during title setup and again from the property-changed handler whenever the
    /// title's Mode changes.
    /// </summary>
    private void UpdateLibraryMode()
    {
        LibraryMode = LibraryTitleViewModel.Mode;
    }

    private ILibraryTitleViewModel libraryTitleViewModel;

    public ILibraryTitleViewModel LibraryTitleViewModel
    {
        get { return libraryTitleViewModel; }
        private set { SetValue(ref libraryTitleViewModel, value); }
    }

    private LibraryBrowseViewModel libraryBrowseViewModel;

    public LibraryBrowseViewModel LibraryBrowseViewModel
    {
        get => libraryBrowseViewModel;
        private set => SetValue(ref libraryBrowseViewModel, value);
    }

    private ILibrarySearchViewModel librarySearchViewModel;

    public ILibrarySearchViewModel LibrarySearchViewModel
    {
        get => librarySearchViewModel;
        private set => SetValue(ref librarySearchViewModel, value);
    }

    #endregion

    #region Constructor

    public LibraryNavigationViewModel(IColibriLoggerSingleton log, ISearchService searchService,
        ISearchBizService searchBizService, IObjectFactory objectFactory) : base()
    {
        this.log = log;
        this.searchService = searchService;
        this.searchBizService = searchBizService;
        _objectFactory = objectFactory;
        WatchPropertyChanges = false;
    }

    #endregion

    #region Init

    /// <summary>
    /// Order matters: Initialize sets the title's Mode before any handler exists, so
    /// UpdateLibraryMode is called directly to copy it; only later changes reach the registered
    /// handler.
    /// </summary>
    private void InitializeTitle(bool browsingAllowed, bool searchingAllowed, bool advancedSearchingAllowed)
    {
        LibraryTitleViewModel.Initialize(browsingAllowed, searchingAllowed, advancedSearchingAllowed);
        UpdateLibraryMode();
        _propertyChangedHandlerManager = new PropertyChangedHandlerManager();
        _propertyChangedHandlerManager.AddPropertyChangedHandler((INotifyPropertyChanged)LibraryTitleViewModel, nameof(LibraryTitleViewModel.Mode), UpdateLibraryMode);
    }

    /// <summary>
    /// Reads the backing field and then the property; both refer to the instance InitAsync just
    /// assigned.
    /// </summary>
    private void InitializeBrowsing()
    {
        libraryBrowseViewModel.Init();
        LibraryBrowseViewModel.QuickSearchViewModel.StartQuickSearch += QuickSearchViewModelOnStartQuickSearch;
    }

    /// <summary>
    /// The start event is subscribed before the child's own asynchronous initialisation is awaited.
    /// </summary>
    private async Task InitializeSearching(CancellationToken initCancellationToken)
    {
        LibrarySearchViewModel.StartAdvancedSearch += LibrarySearchViewModelOnStartAdvancedSearch;
        await LibrarySearchViewModel.InitAsync(initCancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// When a permission is missing, the matching child stays null; browsing without search
    /// permission leaves LibrarySearchViewModel null, and Dispose and OnMeasurement check for this.
    /// </summary>
    public async Task InitAsync(CancellationToken initCancellationToken)
    {
        var userState = _objectFactory.Create<IUserState>();
        var browsingAllowed = userState.Principal.HasColibriPermission(Permission.BrowseWorkingDbAllowed);
        var searchingAllowed = userState.Principal.HasColibriPermission(Permission.QuickSearchAllowed);
        var advancedSearchingAllowed = userState.Principal.HasColibriPermission(Permission.AdvancedSearchPanelLeft);

        LibraryTitleViewModel = _objectFactory.Create<ILibraryTitleViewModel>();
        InitializeTitle(browsingAllowed, searchingAllowed, advancedSearchingAllowed);

        if (browsingAllowed)
        {
            LibraryBrowseViewModel = _objectFactory.Create<LibraryBrowseViewModel>();
            InitializeBrowsing();
        }

        // A single search view model serves both quick and advanced search, so either permission
        // creates it.
        if (searchingAllowed || advancedSearchingAllowed)
        {
            LibrarySearchViewModel = _objectFactory.Create<ILibrarySearchViewModel>();
            await InitializeSearching(initCancellationToken).ConfigureAwait(false);
        }
    }

    #endregion

    #region Event Raisers

    public void OnSearchStarted()
    {
        SearchStarted?.Invoke();
    }

    public void OnSearchFinished(SearchFinishedEventArgs searchFinishedEventArgs)
    {
        SearchFinished?.Invoke(this, searchFinishedEventArgs);
    }

    #endregion

    /// <summary>
    /// A null source is skipped by the null-conditional calls, and Cancel is not called a second
    /// time on a source already cancelled. The field keeps pointing at the disposed source, so
    /// callers that need a usable token must replace it, as StopRunningNavigationTasks does.
    /// </summary>
    private void CancelAndDisposeCancellationTokenSource()
    {
        try
        {
            if (_searchCancellationTokenSource?.IsCancellationRequested == false)
            {
                _searchCancellationTokenSource?.Cancel();
            }

            _searchCancellationTokenSource?.Dispose();
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(log, ex, ColibriModuleEnum.Biz, nameof(CancelAndDisposeCancellationTokenSource));
        }
    }

    /// <summary>
    /// Cancels whatever search holds the current token, then installs a new source so the search
    /// about to start gets an uncancelled token.
    /// </summary>
    private void StopRunningNavigationTasks()
    {
        CancelAndDisposeCancellationTokenSource();
        _searchCancellationTokenSource = new CancellationTokenSource();
    }

    /// <summary>
    /// Permission is checked here and again inside QuickSearchAsync; the task is not awaited, so
    /// any failure must be handled inside QuickSearchAsync.
    /// </summary>
    private void QuickSearchViewModelOnStartQuickSearch(object sender, QuickSearchStartedEventArgs e)
    {
        var userState = _objectFactory.Create<IUserState>();

        if (!userState.Principal.HasColibriPermission(Permission.QuickSearchAllowed))
        {
            log.Debug("No permission to use quick search. Return");
            return;
        }

        StopRunningNavigationTasks();
        // Both SearchToken reads happen after the swap, so they return the same new token; if it
        // is cancelled before the task starts, Task.Run does not run the delegate.
        Task.Run(() => QuickSearchAsync(e.SearchCriteria, e.CieL, e.CieA, e.CieB, SearchToken), SearchToken);
    }

    /// <summary>
    /// The cancellation checks return without raising SearchFinished. The token is cancelled only
    /// when a newer search replaces it or the view model is disposed.
    /// </summary>
    private async Task QuickSearchAsync(string searchCriteria, double? l, double? a, double? b, CancellationToken token)
    {
        // Throttling runs before the empty-input check, so even an empty request counts towards
        // searchCount. The delay uses SearchToken, not the token parameter.
        await ThrottleIfRequired();

        // For example, empty text with only L given still searches, while empty text with no L, a
        // or b returns without any event.
        if (string.IsNullOrEmpty(searchCriteria) && !l.HasValue && !a.HasValue && !b.HasValue)
        {
            return;
        }

        if (token.IsCancellationRequested)
        {
            return;
        }

        try
        {
            var userState = _objectFactory.Create<IUserState>();

            // A missing permission throws into the general catch below, which shows the error and
            // raises SearchFinished with null.
            if (!userState.Principal.HasColibriPermission(Permission.QuickSearchAllowed))
            {
                throw new NotEnoughPermissionsException();
            }

            OnSearchStarted();

            var quickSearchFilter = LibraryBrowseViewModel.QuickSearchViewModel.SearchFilter;
            var quickSearchConfiguration = LibraryBrowseViewModel.QuickSearchViewModel.SearchConfiguration;

            // The filter and configuration are stored in the user's search settings before the
            // search runs.
            var userGlobalSettings = _objectFactory.Create<IUserState>().SearchSettings;
            userGlobalSettings.QuickSearchFilter = quickSearchFilter;
            userGlobalSettings.QuickSearchConfiguration = quickSearchConfiguration;

            // Quick search custom properties
            var quickSearchCustomPropertiesContainer = new QuickSearchCustomPropertiesContainerHolder();
            // This call is bound to RamphastosCancellationToken rather than token, so the check
            // before searching is what detects a newer search started meanwhile.
            var customProperties = await searchBizService.GetSearchCustomPropertiesAsync(RamphastosCancellationToken).ConfigureAwait(false);
            quickSearchCustomPropertiesContainer.InitCustomPropertyContainers(customProperties);

            ExtendedSearchFilterSet extendedSearchFilterSet =
                searchService.CreateQuickSearchFilterSet(quickSearchConfiguration, quickSearchFilter, searchCriteria, l, a, b, quickSearchCustomPropertiesContainer);

            SearchPostProcessingConfiguration searchPostProcessingConfiguration = LibrarySearchViewModel.SearchPostProcessingConfiguration;

            SearchFilter? colorSearchFilter = null;
            // The separate color filter is built only when all three CIE components are present;
            // with L=50, a=10 and b=null no color filter is passed, although l, a and b still
            // reach the filter set above.
            if (l != null && a != null && b != null)
            {
                colorSearchFilter = new SearchFilter
                {
                    SearchByColor = true,
                    CieL = l,
                    Ciea = a,
                    Cieb = b
                };
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // Quick search is always capped at 1000 results, whatever its filter specifies.
            extendedSearchFilterSet.MaxResults = 1000;
            // No search configuration is passed here and the flag is true; the advanced path
            // passes its configuration and false.
            var results = await searchService.ExtendedSearchWithPostProcessingAsync(extendedSearchFilterSet, colorSearchFilter, null, searchPostProcessingConfiguration, true, token)
                    .ConfigureAwait(false);

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The generic search type comes from the configuration and the delta E search type
            // from the filter, as in the advanced path.
            OnSearchFinished(new SearchFinishedEventArgs(new ImprovedObservableCollection<SearchResult>(results),
                quickSearchConfiguration.GetGenericSearchType(),
                quickSearchFilter.GetDeltaESearchType()));
        }
        catch (OperationCanceledException opEx)
        {
            // Cancellation thrown by the service is logged at debug level only, with no error
            // shown, yet SearchFinished still fires with null.
            log.Debug("Quick search.", opEx);
            OnSearchFinished(null);
        }
        catch (Exception ex)
        {
            // Any other failure is shown and logged, then SearchFinished fires with null.
            ShowErrorAndLogDetails(log, ex, ColibriModuleEnum.Biz, nameof(QuickSearchAsync));
            OnSearchFinished(null);
        }
    }

    #region Advanced Search

    /// <summary>
    /// Unlike the event-driven paths, this overload is awaited on the caller's context and reads
    /// the current state of LibrarySearchViewModel, which must not be null.
    /// </summary>
    public async Task AdvancedSearchAsync()
    {
        StopRunningNavigationTasks();

        await AdvancedSearchAsync(
            LibrarySearchViewModel.SearchFilter,
            LibrarySearchViewModel.SearchConfiguration,
            LibrarySearchViewModel.SearchPostProcessingConfiguration,
            LibrarySearchViewModel.StandardCustomPropertiesContainer(),
            LibrarySearchViewModel.CatalogCustomPropertiesContainer(),
            LibrarySearchViewModel.SampleCustomPropertiesContainer(),
            LibrarySearchViewModel.ResultCustomPropertiesContainer(),
            LibrarySearchViewModel.JobCustomPropertiesContainer(),
            LibrarySearchViewModel.ColorQualityCustomPropertiesContainer(),
            librarySearchViewModel.JobMeasurementCustomPropertiesContainer(),
            librarySearchViewModel.SubstrateCustomPropertiesContainer(),
            librarySearchViewModel.BrandCustomPropertiesContainer(),
            librarySearchViewModel.SkuCustomPropertiesContainer(),
            SearchToken).ConfigureAwait(false);

    }

    /// <summary>
    /// Filter, configuration and containers come from the event args, but the post-processing
    /// configuration is read from LibrarySearchViewModel when the task runs.
    /// </summary>
    private void LibrarySearchViewModelOnStartAdvancedSearch(object sender, AdvancedSearchStartedEventArgs advancedSearchStartedEventArgs)
    {
        StopRunningNavigationTasks();
        Task.Run(async () => await AdvancedSearchAsync(
            advancedSearchStartedEventArgs.SearchFilter,
            advancedSearchStartedEventArgs.SearchConfiguration,
            LibrarySearchViewModel.SearchPostProcessingConfiguration,
            advancedSearchStartedEventArgs.StandardCustomPropertiesContainer,
            advancedSearchStartedEventArgs.CatalogCustomPropertiesContainer,
            advancedSearchStartedEventArgs.SampleCustomPropertiesContainer,
            advancedSearchStartedEventArgs.ResultCustomPropertiesContainer,
            advancedSearchStartedEventArgs.JobCustomPropertiesContainer,
            advancedSearchStartedEventArgs.ColorQualityCustomPropertiesContainer,
            advancedSearchStartedEventArgs.JobMeasurementCustomPropertiesContainer,
            advancedSearchStartedEventArgs.SubstrateCustomPropertiesContainer,
            advancedSearchStartedEventArgs.BrandCustomPropertiesContainer,
            advancedSearchStartedEventArgs.SkuCustomPropertiesContainer,
            SearchToken).ConfigureAwait(false), SearchToken);
    }

    /// <summary>
    /// Starting from 0, searches one to eleven raise searchCount to 11 and run at once. From the
    /// twelfth on, each waits 500 ms, and a cancelled SearchToken ends the wait with an exception.
    /// </summary>
    private async Task ThrottleIfRequired()
    {
        if (searchCount > 10)
        {
            await Task.Delay(500, SearchToken).ConfigureAwait(false);
        }
        else
        {
            searchCount++;
        }
    }

    /// <summary>
    /// There is no separate OperationCanceledException catch here, so a cancellation thrown by the
    /// service reaches the general catch and is shown like any other error.
    /// </summary>
    internal async Task AdvancedSearchAsync(
        SearchFilter advancedSearchFilter,
        SearchConfiguration advancedSearchConfiguration,
        SearchPostProcessingConfiguration advancedSearchPostProcessingConfiguration,
        CustomPropertiesContainer standardCustomPropertiesContainer,
        CustomPropertiesContainer catalogCustomPropertiesContainer,
        CustomPropertiesContainer sampleCustomPropertiesContainer,
        CustomPropertiesContainer resultCustomPropertiesContainer,
        CustomPropertiesContainer jobCustomPropertiesContainer,
        CustomPropertiesContainer colorQualityCustomPropertiesContainer,
        CustomPropertiesContainer jobMeasurementCustomPropertiesContainer,
        CustomPropertiesContainer substrateCustomPropertiesContainer,
        CustomPropertiesContainer brandCustomPropertiesContainer,
        CustomPropertiesContainer skuCustomPropertiesContainer,
        CancellationToken cancellationToken = default)
    {
        await ThrottleIfRequired();

        // Only this check and the one after the search test the token; between them it is handed
        // to the service calls.
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        try
        {
            OnSearchStarted();

            var userGlobalSettings = _objectFactory.Create<IUserState>().SearchSettings;
            userGlobalSettings.AdvancedSearchFilter = advancedSearchFilter;
            userGlobalSettings.AdvancedSearchConfiguration = advancedSearchConfiguration;
            userGlobalSettings.AdvancedSearchPostProcessingConfiguration = advancedSearchPostProcessingConfiguration;

            var extendedSearchFilterSet = await searchService.CreateAdvancedSearchFilterSetAsync(advancedSearchConfiguration, advancedSearchFilter, standardCustomPropertiesContainer, catalogCustomPropertiesContainer, sampleCustomPropertiesContainer, resultCustomPropertiesContainer, jobCustomPropertiesContainer, colorQualityCustomPropertiesContainer, jobMeasurementCustomPropertiesContainer, substrateCustomPropertiesContainer, brandCustomPropertiesContainer, skuCustomPropertiesContainer, cancellationToken);
            // For example, 5000 becomes 1000 and 250 stays 250. Values at or below 1000, including
            // zero or negative ones, pass through unchanged.
            extendedSearchFilterSet.MaxResults = advancedSearchFilter.MaximumResults;
            if (extendedSearchFilterSet.MaxResults == null)
            {
                extendedSearchFilterSet.MaxResults = 100; //to avoid any problems with old previous behaviour when this value was null
            }
            else if (extendedSearchFilterSet.MaxResults > 1000)
            {
                //to avoid performance issues in result's grid control
                extendedSearchFilterSet.MaxResults = 1000;
            }

            var results =
                await searchService.ExtendedSearchWithPostProcessingAsync(extendedSearchFilterSet, advancedSearchFilter, advancedSearchConfiguration, advancedSearchPostProcessingConfiguration, false, cancellationToken)
                .ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            OnSearchFinished(new SearchFinishedEventArgs(new ImprovedObservableCollection<SearchResult>(results), advancedSearchConfiguration.GetGenericSearchType(), advancedSearchFilter.GetDeltaESearchType()));
        }
        catch (Exception ex)
        {
            // Here SearchFinished fires before the error is shown, the reverse of the quick-search
            // order.
            OnSearchFinished(null);
            ShowErrorAndLogDetails(log, ex, ColibriModuleEnum.Biz, nameof(AdvancedSearchAsync));
        }
    }

    #endregion

    /// <summary>
    /// Children may be null when permissions were missing. Handlers are removed before each child
    /// is disposed, and clearing both events drops all outside subscribers.
    /// </summary>
    public void Dispose()
    {
        CancelAndDisposeCancellationTokenSource();

        if (LibrarySearchViewModel != null)
        {
            LibrarySearchViewModel.StartAdvancedSearch -= LibrarySearchViewModelOnStartAdvancedSearch;
            LibrarySearchViewModel.Dispose();
        }

        if (LibraryBrowseViewModel != null)
        {
            LibraryBrowseViewModel.QuickSearchViewModel.StartQuickSearch -= QuickSearchViewModelOnStartQuickSearch;
            LibraryBrowseViewModel.Dispose();
        }

        SearchStarted = null;
        SearchFinished = null;
        _propertyChangedHandlerManager?.Dispose();
    }

    /// <summary>
    /// Routing compares the private field by reference; in any other mode, such as
    /// LibraryMode.None, the spectra are ignored.
    /// </summary>
    public void OnMeasurement(IList<OverwhiteSpectrum> spectra)
    {
        if (ReferenceEquals(libraryMode, LibraryMode.DbBrowse))
        {
            LibraryBrowseViewModel?.OnMeasurement(spectra);
        }
        else if (ReferenceEquals(libraryMode, LibraryMode.DbSearch))
        {
            LibrarySearchViewModel?.OnMeasurement(spectra);
        }
    }
}

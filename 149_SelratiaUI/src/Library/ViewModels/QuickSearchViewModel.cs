/*
 * Backs a quick-search box where typed text, a parsed Lab query, a GUID, a spectrum string or an
 * instrument measurement each lead to a StartQuickSearch event carrying either the text, CIE L, a,
 * b values, or both. Init loads the user's saved SearchFilter and SearchConfiguration, which the
 * criteria setter, the search command and the category toggles read or write. SearchTypeEnum and
 * the eight category flags all read the same configuration, so a change to any of them raises
 * change notifications for the others. Permission claims gate the search command and report which
 * categories are disabled.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.Models;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels;

public class QuickSearchViewModel : ColibriViewModel, IMeasurementReceiver
{
    private readonly IColibriLogger log;
    private readonly ISearchService searchService;
    private readonly IMeasurementService measurementService;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly ILabSearchQueryParser labSearchQueryParser;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    private readonly IUserState userState;
    private DeltaESearchTypeEnum? deltaETypeId;
    private bool showingSettings;
    private string searchCriteria;
    private SearchFilter searchFilter;
    private SearchConfiguration searchConfiguration;
    private RamphastosVoidCommand searchCommand;

    public QuickSearchViewModel(
        IColibriLogger log,
        ISearchService searchService,
        IMeasurementService measurementService,
        IWhiteLabelService whiteLabelService,
        ILabSearchQueryParser labSearchQueryParser,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        IUserState userState
    )
    {
        WatchPropertyChanges = true;
        this.log = log;
        this.searchService = searchService;
        this.measurementService = measurementService;
        this.whiteLabelService = whiteLabelService;
        this.labSearchQueryParser = labSearchQueryParser;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        this.userState = userState;
        // Falls back to ΔE76 when there are no UI settings or no saved type, so the tolerance
        // picker starts with a value.
        deltaETypeId = userState.UiSettings?.DeltaETypeId ?? DeltaESearchUiType.DeltaE76.Id;
        // Computed once from the principal's claims at construction and not recomputed afterwards.
        AllSearchTypes = GenericSearchType.GetAllAllowedSearchTypes(selratiaClaimsPrincipalProvider.ClaimsPrincipal);
    }

    #region ViewProperties

    [RamphastosWatchOnClient]
    public DeltaESearchTypeEnum? DeltaETypeId
    {
        get => deltaETypeId;
        set
        {
            SetValue(ref deltaETypeId, value);
            // Saves the choice to user state, creating UiSettings if the user has none, even when
            // no filter is loaded yet.
            userState.UiSettings ??= new UiSettings();
            userState.UiSettings.DeltaETypeId = value;
            // Before Init supplies a filter there are no tolerances to reset.
            if (searchFilter == null)
            {
                return;
            }

            // Only the tolerance that matches the chosen ΔE type is kept; for example, switching
            // to ΔE00 clears DeltaE and DeltaECmc, so the filter holds a tolerance for one type
            // only.
            if (deltaETypeId == DeltaESearchUiType.DeltaE00.Id)
            {
                searchFilter.DeltaE = null;
                searchFilter.DeltaECmc = null;
                return;
            }

            if (deltaETypeId == DeltaESearchUiType.DeltaE76.Id)
            {
                searchFilter.DeltaE00 = null;
                searchFilter.DeltaECmc = null;
                return;
            }

            // Any other type keeps only DeltaECmc and clears the other two.
            searchFilter.DeltaE = null;
            searchFilter.DeltaE00 = null;
        }
    }

    public List<DeltaESearchUiType> DeltaETypeIds => DeltaESearchUiType.All.ToList();

    public string JobName => whiteLabelService.JobName();

    public string Catalogs => whiteLabelService.Whiten(LiteralsResx.CATALOGS);

    /// <summary>
    /// This is a public field formatted once when the instance is created, so it is not
    /// re-evaluated on later reads.
    /// </summary>
    public string SearchStandardsLabel = string.Format(LiteralsResx.Search0, CustomizedLiterals.Standards);

    [RamphastosWatchOnClient]
    public bool ShowingSettings
    {
        get => showingSettings;
        set
        {
            SetValue(ref showingSettings, value);
            // Raises SettingsVisibility with the new value on every set.
            OnSettingsVisibilityChanged(new QuickSearchSettingsActiveEventArgs { SettingsActive = value });
        }
    }

    [RamphastosWatchOnClient]
    public string SearchCriteria
    {
        get => searchCriteria;
        set
        {
            SetValue(ref searchCriteria, value);
            // GUID matching is skipped while Init has not supplied a filter.
            if (SearchFilter?.SearchByGuid == true)
            {
                // For example, "Red 3f2504e0-4f89-11d3-9a0c-0305e82c3301" yields that GUID, and
                // the criteria are reduced to just the GUID string before the search starts.
                var guid = searchService.ParseGuidAtEndOfString(searchCriteria);
                if (guid != null)
                {
                    if (searchCriteria != guid.ToString())
                    {
                        // Rewrites the backing field so the box shows only the GUID, and is
                        // skipped when the text already equals it.
                        SetValue(ref searchCriteria, guid.ToString());
                    }

                    OnStartQuickSearch(new QuickSearchStartedEventArgs { SearchCriteria = searchCriteria });
                }
            }

            // Runs whether or not a GUID was found; only this spectrum parse is inside the try,
            // and a non-null coordinate raises its own Lab-based start event.
            try
            {
                var colorCoordinate = searchService.ParseColorCoordinateFromSpectrum(searchCriteria);
                if (colorCoordinate != null)
                {
                    OnStartQuickSearch(new QuickSearchStartedEventArgs
                    {
                        CieL = colorCoordinate.L,
                        CieA = colorCoordinate.a,
                        CieB = colorCoordinate.b
                    });
                }
            }
            catch (Exception exc)
            {
                ShowErrorAndLogDetails(log, exc, ColibriModule.ColibriModuleEnum.WebApp);
            }
        }
    }

    [RamphastosWatchOnClient]
    public GenericSearchTypeEnum? SearchTypeEnum
    {
        get => SearchConfiguration?.SearchTypeEnum;
        set
        {
            try
            {
                // With no configuration loaded, the type cannot be set and the getter returns
                // null.
                SearchConfiguration?.SetSearchType(value);
            }
            catch (Exception exc)
            {
                ShowErrorAndLogDetails(log, exc, ColibriModule.ColibriModuleEnum.WebApp);
            }

            // Runs even when SetSearchType threw, so the view re-reads the type and all category
            // flags and shows whatever state the configuration kept.
            TriggerPropertyChanged();
        }
    }

    public IReadOnlyCollection<GenericSearchType> AllSearchTypes { get; }

    public SearchFilter SearchFilter
    {
        get => searchFilter;
        set => SetValue(ref searchFilter, value);
    }

    public SearchConfiguration SearchConfiguration
    {
        get => searchConfiguration;
        set
        {
            SetValue(ref searchConfiguration, value);
            // A new configuration can change the type and every flag at once, hence the full set
            // of notifications.
            TriggerPropertyChanged();
        }
    }

    /// <summary>
    /// Raises notifications for the search type and all eight category flags, since each is read
    /// straight from searchConfiguration and has no backing field of its own.
    /// </summary>
    private void TriggerPropertyChanged()
    {
        OnPropertyChanged(nameof(SearchTypeEnum));
        OnPropertyChanged(nameof(SearchStandards));
        OnPropertyChanged(nameof(SearchCatalogs));
        OnPropertyChanged(nameof(SearchSubstrates));
        OnPropertyChanged(nameof(SearchBrands));
        OnPropertyChanged(nameof(SearchBrandItems));
        OnPropertyChanged(nameof(SearchRecipes));
        OnPropertyChanged(nameof(SearchColorQuality));
        OnPropertyChanged(nameof(SearchQcJobs));
    }

    /// <summary>
    /// The getters return false and the setters do nothing while no configuration is loaded.
    /// </summary>
    public bool SearchStandards
    {
        get => searchConfiguration?.SearchStandards ?? false;
        set
        {
            searchConfiguration?.SearchStandards = value;
            // Each category setter raises SearchTypeEnum so the view re-reads the type from the
            // changed configuration.
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool SearchCatalogs
    {
        get => searchConfiguration?.SearchCatalogs ?? false;
        set
        {
            searchConfiguration?.SearchCatalogs = value;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool SearchSubstrates
    {
        get => searchConfiguration?.SearchSubstrates ?? false;
        set
        {
            searchConfiguration?.SearchSubstrates = value;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool SearchBrands
    {
        get => searchConfiguration?.SearchBrands ?? false;
        set
        {
            searchConfiguration?.SearchBrands = value;
            // Sub-brands follow the brand toggle, and the getter reports only SearchBrands.
            searchConfiguration?.SearchSubBrands = value;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool SearchBrandItems
    {
        get => searchConfiguration?.SearchBrandItems ?? false;
        set
        {
            searchConfiguration?.SearchBrandItems = value;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool SearchRecipes
    {
        get => searchConfiguration?.SearchRecipes ?? false;
        set
        {
            searchConfiguration?.SearchRecipes = value;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool SearchColorQuality
    {
        get => searchConfiguration?.SearchColorQuality ?? false;
        set
        {
            searchConfiguration?.SearchColorQuality = value;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool SearchQcJobs
    {
        get => searchConfiguration?.SearchQcJobs ?? false;
        set
        {
            searchConfiguration?.SearchQcJobs = value;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }

    public bool CatalogSearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.CatalogR);
    public bool RecipeSearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.RecipeR);
    public bool StandardsSearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.StandardR);
    public bool QcJobsSearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.JobView);
    public bool ColorQualitySearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.ColorQualityViewUse);
    public bool BrandSearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.BrandView);
    /// <summary>
    /// Brand and SKU searches are gated by the same BrandView permission.
    /// </summary>
    public bool SkuSearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.BrandView);
    public bool SubstrateSearchDisabled =>
        !selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.SubstrateR);

    /// <summary>
    /// Checked on every search; without it the command throws, and the error is shown instead of a
    /// search starting.
    /// </summary>
    private bool QuickSearchEnabled => selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.QuickSearchAllowed);

    [RamphastosCommand]
    public async Task TriggerMeasurement()
    {
        try
        {
            // Failures and cancellation through the Ramphastos token are caught and reported
            // through the error display.
            await MeasureAsync(RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch (Exception exc)
        {
            ShowErrorAndLogDetails(log, exc, ColibriModule.ColibriModuleEnum.WebApp);
        }
    }

    /// <summary>
    /// Created on first access and cached in searchCommand.
    /// </summary>
    public RamphastosVoidCommand SearchCommand => searchCommand ?? CreateCommand(ref searchCommand, () =>
    {
        try
        {
            if (!QuickSearchEnabled)
            {
                throw new NotEnoughPermissionsException();
            }

            // Theme phrases switch the UI theme but do not stop the search, so the same text is
            // still parsed and searched below.
            CheckEasterEggs();

            // Parses with the current culture, so number formats follow the user's locale; a
            // successful parse yields L, a, b and up to three tolerances.
            if (labSearchQueryParser.TryParse(
                    searchCriteria,
                    System.Globalization.CultureInfo.CurrentCulture,
                    out var L, out var a, out var b,
                    out var dE76,
                    out var dE00,
                    out var dECMC
                )
            )
            {
                // A missing or NaN tolerance leaves the filter's existing value in place; for
                // example, a query with only a ΔE00 tolerance sets DeltaE00 and keeps DeltaE and
                // DeltaECmc as they were. SearchFilter must already be loaded by Init.
                if (dE76 != null && !double.IsNaN(dE76.Value))
                {
                    SearchFilter.DeltaE = dE76;
                }

                if (dE00 != null && !double.IsNaN(dE00.Value))
                {
                    SearchFilter.DeltaE00 = dE00;
                }

                if (dECMC != null && !double.IsNaN(dECMC.Value))
                {
                    SearchFilter.DeltaECmc = dECMC;
                }

                OnStartQuickSearch(new QuickSearchStartedEventArgs
                {
                    CieL = L,
                    CieA = a,
                    CieB = b
                });
                // A parsed Lab query does not also run as a text search.
                return;
            }

            // Criteria the parser rejects are searched as free text.
            OnStartQuickSearch(new QuickSearchStartedEventArgs { SearchCriteria = searchCriteria });
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(log, ex, ColibriModule.ColibriModuleEnum.WebApp);
        }
    }, nameof(SearchCommand));

    private void CheckEasterEggs()
    {
        // Matches are exact and case-sensitive, and the first phrase that matches sets the theme
        // and ends the checks.
        if (searchCriteria == "Back to the future!")
        {
            SetTheme(UiStyleEnumeration.DesertSand);
            return;
        }

        if (searchCriteria == "Happy Halloween!")
        {
            SetTheme(UiStyleEnumeration.Halloween);
            return;
        }

        if (searchCriteria == "Merry Christmas!")
        {
            SetTheme(UiStyleEnumeration.Christmas);
            return;
        }

        if (searchCriteria == "Happy St. Patrick's Day!")
        {
            SetTheme(UiStyleEnumeration.StPatricksDay);
            return;
        }

        if (searchCriteria == "May the force be with you!")
        {
            SetTheme(UiStyleEnumeration.StarWars);
        }
    }

    #endregion

    #region ViewCommands

    /// <summary>
    /// This loads the filter and configuration that the criteria and category setters use.
    /// </summary>
    public void Init()
    {
        // Both may be null when the user has no saved search settings; the dependent getters then
        // fall back to null or false, and the setters do nothing.
        SearchFilter = userState.SearchSettings?.QuickSearchFilter;
        // Assigning through the property raises notifications for the type and all category flags.
        SearchConfiguration = userState.SearchSettings?.QuickSearchConfiguration;
    }

    #endregion

    #region Events

    public event StartQuickSearchEventHandler StartQuickSearch;
    public event SettingsVisibilityEventHandler SettingsVisibility;

    /// <summary>
    /// Subscribers are called synchronously and receive the text, Lab values, or both, depending on
    /// which path raised the search.
    /// </summary>
    protected virtual void OnStartQuickSearch(QuickSearchStartedEventArgs e)
    {
        StartQuickSearch?.Invoke(this, e);
    }

    #endregion

    #region IMeasurementReceiver

    /// <summary>
    /// Setter-only: converts the spectra to Lab through the measurement service and starts a search
    /// carrying both the current text and the measured L, a, b.
    /// </summary>
    private IList<OverwhiteSpectrum> Spectra
    {
        set
        {
            IColorCoordLabCh lab = measurementService.GetLab(value);
            OnStartQuickSearch(
                new QuickSearchStartedEventArgs
                {
                    SearchCriteria = searchCriteria,
                    CieL = lab.L,
                    CieA = lab.a,
                    CieB = lab.b
                }
            );
        }
    }

    #endregion

    protected virtual void OnSettingsVisibilityChanged(QuickSearchSettingsActiveEventArgs e)
    {
        SettingsVisibility?.Invoke(this, e);
    }

    #region IMeasurementReceiver

    /// <summary>
    /// Passing the spectra to the Spectra setter starts the search straight away.
    /// </summary>
    public void OnMeasurement(IList<OverwhiteSpectrum> spectra)
    {
        Spectra = spectra;
    }

    #endregion
}

/*
 * Backs an advanced search form for color qualities. Initialize copies a saved
 * ColorQualityAdvancedSearchModel into bindable properties, keeps the search callback and the
 * partner, substrate and brand lookup delegates, and loads the color quality job custom properties
 * with their saved values. The three Refresh commands fill their option lists on demand by passing
 * the typed filter to those delegates. SearchCommand packs the current fields and the non-empty
 * custom property values into a new model and hands it to the callback. Until Initialize runs, the
 * commands do nothing; Dispose drops the callback and disposes the custom properties view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.CustomProperties.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch;

public class ColorQualityAdvancedSearchViewModel : ColibriViewModel, IDisposable
{
    /// <summary>
    /// Fixed status choices, filled once from the model in Initialize and never refreshed by a
    /// command.
    /// </summary>
    private readonly List<SpecificAdvancedSearchItem> allStatusValues = new List<SpecificAdvancedSearchItem>();

    /// <summary>
    /// Option lists replaced on each refresh; they are locked because a refresh resumes on a
    /// thread-pool thread after its await.
    /// </summary>
    private readonly List<SpecificAdvancedSearchItem> allPartnerValues = new List<SpecificAdvancedSearchItem>();
    private readonly List<SpecificAdvancedSearchItem> allSubstrateValues = new List<SpecificAdvancedSearchItem>();
    private readonly List<SpecificAdvancedSearchItem> allBrandValues = new List<SpecificAdvancedSearchItem>();
    /// <summary>
    /// Saved custom property criteria from the model, read only in Initialize to seed values into
    /// the freshly loaded property definitions.
    /// </summary>
    private readonly List<SpecificAdvancedSearchCustomPropertySearchItem> customProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();

    private readonly IColibriLogger logger;

    private readonly ISearchBizService searchBizService;

    private CustomPropertiesViewModel specificCustomPropertiesViewModel;
    /// <summary>
    /// Null before Initialize and after Dispose; SearchCommand invokes it with ?. so it then does
    /// nothing.
    /// </summary>
    private Func<ColorQualityAdvancedSearchModel, Task<bool>> onSearchDelegate;

    private string colorQualityId;
    private string colorQualityName;
    private string standardId;
    private string standardName;
    private Guid? selectedStatusOid;
    private Guid? selectedPartnerOid;
    /// <summary>
    /// Typed-search delegate taken from the model; when it is null, the matching Refresh command
    /// returns without touching its list.
    /// </summary>
    private SearchDuringTypingDelegate allPartnerValuesDelegate;
    private Guid? selectedSubstrateOid;
    private SearchDuringTypingDelegate allSubstrateValuesDelegate;
    private Guid? selectedBrandOid;
    private SearchDuringTypingDelegate allBrandValuesDelegate;
    private DateTime? modificationDateStart;
    private DateTime? modificationDateEnd;
    private DateTime? creationDateStart;
    private DateTime? creationDateEnd;

    public ColorQualityAdvancedSearchViewModel(IColibriLogger logger, CustomPropertiesViewModel p, ISearchBizService searchBizService)
    {
        this.logger = logger;
        // Stays off, as in the other advanced searches: the watched properties are flagged.
        WatchPropertyChanges = false;
        SpecificCustomPropertiesViewModel = p;
        this.searchBizService = searchBizService;

        // Sets up the injected custom properties view model as an editable list without
        // checkboxes, so users can type search values for each property.
        SpecificCustomPropertiesViewModel.RenderStyle = RenderStyle.ListStyle;
        SpecificCustomPropertiesViewModel.RightAligned = false;
        SpecificCustomPropertiesViewModel.EditMode = true;
        SpecificCustomPropertiesViewModel.ShowCheckboxes = false;
        SpecificCustomPropertiesViewModel.ColibriModule = ColibriModule.ColorSpec;
    }

    public CustomPropertiesViewModel SpecificCustomPropertiesViewModel
    {
        get => specificCustomPropertiesViewModel;
        private set => SetValue(ref specificCustomPropertiesViewModel, value);
    }

    /// <summary>
    /// Fills the generic id and name templates with the customizable term for a standard, so the
    /// labels follow that customized wording.
    /// </summary>
    public string StandardIdLabel => string.Format(LiteralsResx.ZId, Domain.Localization.CustomizedLiterals.Standard);
    public string StandardNameLabel => string.Format(LiteralsResx.ZName, Domain.Localization.CustomizedLiterals.Standard);
    public string BrandLabel => Domain.Localization.CustomizedLiterals.Brand;

    /// <summary>
    /// These search fields are plain storage: Initialize overwrites all of them from the model, and
    /// SearchCommand reads all of them back.
    /// </summary>
    [RamphastosWatchOnClient]
    public string ColorQualityId
    {
        get => colorQualityId;
        set => SetValue(ref colorQualityId, value);
    }

    [RamphastosWatchOnClient]
    public string ColorQualityName
    {
        get => colorQualityName;
        set => SetValue(ref colorQualityName, value);
    }

    [RamphastosWatchOnClient]
    public string StandardId
    {
        get => standardId;
        set => SetValue(ref standardId, value);
    }

    [RamphastosWatchOnClient]
    public string StandardName
    {
        get => standardName;
        set => SetValue(ref standardName, value);
    }

    [RamphastosWatchOnClient]
    public Guid? SelectedStatusOid
    {
        get => selectedStatusOid;
        set => SetValue(ref selectedStatusOid, value);
    }

    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllStatusValues => allStatusValues;

    [RamphastosWatchOnClient]
    public Guid? SelectedPartnerOid
    {
        get => selectedPartnerOid;
        set => SetValue(ref selectedPartnerOid, value);
    }

    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllPartnerValues => allPartnerValues;

    [RamphastosWatchOnClient]
    public Guid? SelectedSubstrateOid
    {
        get => selectedSubstrateOid;
        set => SetValue(ref selectedSubstrateOid, value);
    }

    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllSubstrateValues => allSubstrateValues;

    [RamphastosWatchOnClient]
    public Guid? SelectedBrandOid
    {
        get => selectedBrandOid;
        set => SetValue(ref selectedBrandOid, value);
    }

    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllBrandValues => allBrandValues;

    [RamphastosWatchOnClient]
    public DateTime? ModificationDateStart
    {
        get => modificationDateStart;
        set => SetValue(ref modificationDateStart, value);
    }

    [RamphastosWatchOnClient]
    public DateTime? ModificationDateEnd
    {
        get => modificationDateEnd;
        set => SetValue(ref modificationDateEnd, value);
    }

    [RamphastosWatchOnClient]
    public DateTime? CreationDateStart
    {
        get => creationDateStart;
        set => SetValue(ref creationDateStart, value);
    }

    [RamphastosWatchOnClient]
    public DateTime? CreationDateEnd
    {
        get => creationDateEnd;
        set => SetValue(ref creationDateEnd, value);
    }

    [RamphastosCommand]
    public async Task RefreshPartnersCommand(string? searchFilter)
    {
        try
        {
            if (allPartnerValuesDelegate == null)
                return;

            // Empties the list before the possibly slow lookup, so stale options from an earlier
            // filter are not kept while it runs.
            lock (allPartnerValues)
            {
                allPartnerValues.Clear();
            }

            // ConfigureAwait(false) lets the rest run off the caller's context, which is why the
            // list is changed under the lock.
            var searchResult = await allPartnerValuesDelegate(searchFilter).ConfigureAwait(false);
            lock (allPartnerValues)
            {
                // Cleared again because another refresh may have filled the list during the await;
                // after this, the list holds exactly this call's results.
                allPartnerValues.Clear();
                allPartnerValues.AddRange(searchResult);
            }

            OnPropertyChanged(nameof(AllPartnerValues));
        }
        catch (Exception e)
        {
            // Failures in the delegate are shown and logged rather than rethrown, so the command
            // itself never faults.
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.DataExchange, nameof(RefreshPartnersCommand));
        }
    }

    [RamphastosCommand]
    public async Task RefreshSubstratesCommand(string? searchFilter)
    {
        try
        {
            if (allSubstrateValuesDelegate == null)
                return;

            lock (allSubstrateValues)
            {
                allSubstrateValues.Clear();
            }

            var searchResult = await allSubstrateValuesDelegate(searchFilter).ConfigureAwait(false);
            lock (allSubstrateValues)
            {
                allSubstrateValues.Clear();
                allSubstrateValues.AddRange(searchResult);
            }

            OnPropertyChanged(nameof(AllSubstrateValues));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.DataExchange, nameof(RefreshSubstratesCommand));
        }
    }

    [RamphastosCommand]
    public async Task RefreshBrandsCommand(string? searchFilter)
    {
        try
        {
            if (allBrandValuesDelegate == null)
                return;

            lock (allBrandValues)
            {
                allBrandValues.Clear();
            }

            var searchResult = await allBrandValuesDelegate(searchFilter).ConfigureAwait(false);
            lock (allBrandValues)
            {
                allBrandValues.Clear();
                allBrandValues.AddRange(searchResult);
            }

            OnPropertyChanged(nameof(AllBrandValues));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.DataExchange, nameof(RefreshBrandsCommand));
        }
    }

    [RamphastosCommand]
    public void SearchCommand()
    {
        try
        {
            // Keeps only properties whose value is non-empty, turning each into a search item with
            // its type id, its value and its enumeration choices as value and label pairs.
            var customPropertyValues = SpecificCustomPropertiesViewModel.CustomPropertiesContainer.Properties
                .Where(i => string.IsNullOrEmpty(i.PropertyValue) == false)
                .Select(i => new SpecificAdvancedSearchCustomPropertySearchItem(i.Type.PropertyTypeId, i.PropertyValue!, i.Type.PropertyEnumerations.Select(j => new SpecificAdvancedSearchCustomPropertyEnumerationItem(j.PropertyValue, j.DisplayLabel())).ToList(), i.PropertyValue))
                .ToList();

            // The Task<bool> the callback returns is not awaited, so only exceptions thrown while
            // building or invoking reach the catch below.
            onSearchDelegate?.Invoke(new ColorQualityAdvancedSearchModel
            {
                ColorQualityId = ColorQualityId,
                ColorQualityName = ColorQualityName,
                StandardId = StandardId,
                StandardName = StandardName,
                SelectedStatusOid = SelectedStatusOid,
                SelectedPartnerOid = SelectedPartnerOid,
                SelectedSubstrateOid = SelectedSubstrateOid,
                SelectedBrandOid = SelectedBrandOid,
                CustomProperties = customPropertyValues,
                ModificationDateStart = ModificationDateStart,
                ModificationDateEnd = ModificationDateEnd,
                CreationDateStart = CreationDateStart,
                CreationDateEnd = CreationDateEnd
            });
        }
        catch (Exception e)
        {
            logger.Error("Could not search.", e);
        }
    }

    public void Dispose()
    {
        try
        {
            // After this, SearchCommand becomes a no-op.
            onSearchDelegate = null!;

            SpecificCustomPropertiesViewModel?.Dispose();
        }
        catch (Exception e)
        {
            // Disposal errors are logged and swallowed, so Dispose never throws.
            logger.Error(e);
        }
    }

    public void Initialize(ColorQualityAdvancedSearchModel model, Func<ColorQualityAdvancedSearchModel, Task<bool>> onSearch, CancellationToken ct = default)
    {
        try
        {
            // Both arguments are checked before any state changes; a failure goes through the
            // catch, which logs and rethrows.
            Check.ArgumentNullCheck(model, nameof(model), nameof(Initialize));
            Check.ArgumentNullCheck(onSearch, nameof(onSearch), nameof(Initialize));

            onSearchDelegate = onSearch;

            ColorQualityId = model.ColorQualityId;
            ColorQualityName = model.ColorQualityName;
            StandardId = model.StandardId;
            StandardName = model.StandardName;

            SelectedStatusOid = model.SelectedStatusOid;
            allStatusValues.Clear();
            // A null status list from the model leaves the status choices empty instead of
            // failing.
            allStatusValues.AddRange(model.AllStatusValues ?? new List<SpecificAdvancedSearchItem>());
            OnPropertyChanged(nameof(AllStatusValues));

            SelectedPartnerOid = model.SelectedPartnerOid;
            // Only the delegate is kept here; the list stays empty until the view calls
            // RefreshPartnersCommand with a filter.
            allPartnerValues.Clear();
            allPartnerValuesDelegate = model.PartnerValuesSearchDelegate;
            OnPropertyChanged(nameof(AllPartnerValues));

            SelectedSubstrateOid = model.SelectedSubstrateOid;
            allSubstrateValues.Clear();
            allSubstrateValuesDelegate = model.SubstrateValuesSearchDelegate;
            OnPropertyChanged(nameof(AllSubstrateValues));

            SelectedBrandOid = model.SelectedBrandOid;
            allBrandValues.Clear();
            allBrandValuesDelegate = model.BrandValuesSearchDelegate;
            OnPropertyChanged(nameof(AllBrandValues));

            customProperties.Clear();
            customProperties.AddRange(model.CustomProperties ?? new List<SpecificAdvancedSearchCustomPropertySearchItem>());

            var customPropertiesContainer = new CustomPropertiesContainer();
            // The async service call runs through Task.Run and is waited on synchronously, so this
            // method returns only once the definitions are loaded or the token cancels.
            var allCustomPropertiesResult = Task.Run(() => searchBizService.GetSearchCustomPropertiesAsync(ct), ct).GetAwaiter().GetResult();
            // When the result has no entry for color quality jobs, an empty list is used and the
            // container ends up without properties.
            var allCustomProperties = allCustomPropertiesResult.GetValueOrDefault(CustomPropertyEntityTypeEnum.ColorQualityJob) ?? new List<SearchCustomProperty>();
            foreach (var property in allCustomProperties)
            {
                // The first saved item with the same property type id supplies the value;
                // definitions with no match get null, so no earlier value lingers.
                var customPropertySearchItem = customProperties.FirstOrDefault(i => i.PropertyTypeId == property.Type.PropertyTypeId);
                property.PropertyValue = customPropertySearchItem?.PropertyValue;
            }

            // Ordering by the type's SortOrder decides the order in which the properties appear in
            // the list.
            customPropertiesContainer.Properties = allCustomProperties.OrderBy(i => i.Type.SortOrder).ToList();

            SpecificCustomPropertiesViewModel.CustomPropertiesContainer = customPropertiesContainer;

            // Dates are copied as they are; this method does not check that a start date comes
            // before its end date.
            ModificationDateStart = model.ModificationDateStart;
            ModificationDateEnd = model.ModificationDateEnd;
            CreationDateStart = model.CreationDateStart;
            CreationDateEnd = model.CreationDateEnd;
        }
        catch (Exception e)
        {
            logger.Error("Problem during init.", e);
            throw;
        }
    }
}

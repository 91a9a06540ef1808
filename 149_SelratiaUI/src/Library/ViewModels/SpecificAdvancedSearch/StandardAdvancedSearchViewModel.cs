/*
 * Backs an advanced search panel for standards. It holds the filter values and refreshes six pick
 * lists (folder, partner, substrate, brand, brand item, sub-brand) through lookup delegates. On
 * SearchCommand it packs everything into a new StandardAdvancedSearchModel and hands it to the
 * onSearch callback. Initialize must run first: it copies the incoming model into the fields,
 * stores the callback and delegates, loads custom property types from the server, and binds the
 * colour picker to the model. MeasurementReceived keeps the latest samples, which turn on the two
 * new-standard buttons and supply the first sample to the creation commands. Dispose drops the
 * callback and disposes both child view models.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Commands;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels.Search;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using CustomPropertyEntityTypeEnum = Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyEntityTypeEnum;
using CustomPropertiesExtensions = Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertiesExtensions;
using LiteralsResx = Selratia.Localization.Abstractions.LiteralsResx;
using SpectroMeasurement = Selratia.SpectroServer.Abstraction.Dto.MeasurementReceivedHandler;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch;

public class StandardAdvancedSearchViewModel : ColibriViewModel, IDisposable
{
    private readonly IColibriLogger logger;
    private readonly ISearchBizService searchBizService;
    private readonly INewMasterStandardFromMeasurementCommand newStandardCommand;
    private readonly INewMasterStandardFromTemplateFromMeasurementCommand newStandardFromTemplateCommand;
    private readonly IPropertyFactory propertyFactory;

    /// <summary>
    /// Callback set by Initialize and cleared by Dispose. While it is null, SearchCommand still
    /// builds the model but hands it to nobody.
    /// </summary>
    private Func<StandardAdvancedSearchModel, Task<bool>>? onSearchDelegate;
    /// <summary>
    /// Saved custom property filters copied from the model in Initialize. They are read only there,
    /// to seed values onto the property types loaded from the server.
    /// </summary>
    private readonly List<SpecificAdvancedSearchCustomPropertySearchItem> customProperties = [];
    /// <summary>
    /// Samples from the most recent MeasurementReceived call. A non-empty list turns on the
    /// new-standard buttons, and the commands pass only the first sample.
    /// </summary>
    private readonly List<AbstractSample> measurements = [];

    /// <summary>
    /// Colour picker set once in the constructor. SearchCommand reads its Lab target and Delta E
    /// tolerances.
    /// </summary>
    private ColorPickerViewModel specificColorPickerViewModel;
    public ColorPickerViewModel SpecificColorPickerViewModel
    {
        get => specificColorPickerViewModel;
        private set => SetValue(ref specificColorPickerViewModel, value);
    }

    private CustomPropertiesViewModel specificCustomPropertiesViewModel;
    public CustomPropertiesViewModel SpecificCustomPropertiesViewModel
    {
        get => specificCustomPropertiesViewModel;
        private set => SetValue(ref specificCustomPropertiesViewModel, value);
    }

    public StandardAdvancedSearchViewModel(
        IColibriLogger logger,
        ColorPickerViewModel c,
        CustomPropertiesViewModel p,
        ISearchBizService searchBizService,
        INewMasterStandardFromMeasurementCommand newStandardCommand,
        INewMasterStandardFromTemplateFromMeasurementCommand newStandardFromTemplateCommand,
        IPropertyFactory propertyFactory
    )
    {
        this.logger = logger;
        WatchPropertyChanges = false; // no need to check the properties as they are flagged already

        // Both child view models are injected and configured here, and this instance disposes them
        // in Dispose.
        SpecificColorPickerViewModel = c;
        SpecificColorPickerViewModel.DoubleColumn = false;

        SpecificCustomPropertiesViewModel = p;
        this.searchBizService = searchBizService;
        this.newStandardCommand = newStandardCommand;
        this.newStandardFromTemplateCommand = newStandardFromTemplateCommand;
        this.propertyFactory = propertyFactory;
        // Sets the custom property panel up for entering filter values: a list layout, editable,
        // without checkboxes, tied to the ColorSpec module.
        SpecificCustomPropertiesViewModel.RenderStyle = CustomProperties.ViewModels.RenderStyle.ListStyle;
        SpecificCustomPropertiesViewModel.RightAligned = false;
        SpecificCustomPropertiesViewModel.EditMode = true;
        SpecificCustomPropertiesViewModel.ShowCheckboxes = false;
        SpecificCustomPropertiesViewModel.ColibriModule = ColibriModule.ColorSpec;
    }

    #region Labels

    /// <summary>
    /// Labels are rebuilt from the customized terms on every read. StandardIdLabel, for example, is
    /// LiteralsResx.ZId formatted with the customized singular term.
    /// </summary>
    public string StandardsLabel => CustomizedLiterals.Standards;
    public string StandardIdLabel => string.Format(LiteralsResx.ZId, CustomizedLiterals.Standard);
    public string StandardNameLabel => string.Format(LiteralsResx.ZName, CustomizedLiterals.Standard);
    public string BrandLabel => CustomizedLiterals.Brand;
    public string SkuLabel => CustomizedLiterals.BrandItem;
    public string SubBrandLabel => CustomizedLiterals.SubBrand;
    public string GroupStandardsLabel => string.Format(LiteralsResx.Group0, CustomizedLiterals.Standards);
    public string NewStandardLabel => string.Format(LiteralsResx.New0, CustomizedLiterals.Standard);
    public string NewStandardFromTemplateLabel => string.Format(LiteralsResx.New0FromTemplate, CustomizedLiterals.Standard);

    #endregion

    #region Observables

    /// <summary>
    /// Each filter value below is copied in from the model by Initialize and copied out into a
    /// fresh model by SearchCommand.
    /// </summary>
    private string? standardId;
    [RamphastosWatchOnClient]
    public string? StandardId
    {
        get => standardId;
        set => SetValue(ref standardId, value);
    }

    private string? standardName;
    [RamphastosWatchOnClient]
    public string? StandardName
    {
        get => standardName;
        set => SetValue(ref standardName, value);
    }

    private Guid? selectedStatusOid;
    [RamphastosWatchOnClient]
    public Guid? SelectedStatusOid
    {
        get => selectedStatusOid;
        set => SetValue(ref selectedStatusOid, value);
    }

    /// <summary>
    /// Status choices arrive complete from the model in Initialize and have no refresh command,
    /// unlike the lists below.
    /// </summary>
    private readonly List<SpecificAdvancedSearchItem> allStatusValues = [];
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllStatusValues => allStatusValues;

    private Guid? selectedFolderOid;
    [RamphastosWatchOnClient]
    public Guid? SelectedFolderOid
    {
        get => selectedFolderOid;
        set => SetValue(ref selectedFolderOid, value);
    }

    private readonly List<SpecificAdvancedSearchItem> allFolderValues = [];
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllFolderValues => allFolderValues;

    /// <summary>
    /// Lookup for folder choices, taken from the model in Initialize. While it is null,
    /// RefreshFoldersCommand returns without touching the list. The other five delegates follow the
    /// same rule for their own lists.
    /// </summary>
    private SearchDuringTypingDelegate? folderValuesSearchDelegate;

    private Guid? selectedPartnerOid;
    [RamphastosWatchOnClient]
    public Guid? SelectedPartnerOid
    {
        get => selectedPartnerOid;
        set => SetValue(ref selectedPartnerOid, value);
    }

    private readonly List<SpecificAdvancedSearchItem> allPartnerValues = [];
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllPartnerValues => allPartnerValues;

    private SearchDuringTypingDelegate? partnerValuesSearchDelegate;

    private Guid? selectedSubstrateOid;
    [RamphastosWatchOnClient]
    public Guid? SelectedSubstrateOid
    {
        get => selectedSubstrateOid;
        set => SetValue(ref selectedSubstrateOid, value);
    }

    private readonly List<SpecificAdvancedSearchItem> allSubstrateValues = [];
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllSubstrateValues => allSubstrateValues;

    private SearchDuringTypingDelegate? substrateValuesSearchDelegate;

    private Guid? selectedBrandOid;
    [RamphastosWatchOnClient]
    public Guid? SelectedBrandOid
    {
        get => selectedBrandOid;
        set => SetValue(ref selectedBrandOid, value);
    }

    private readonly List<SpecificAdvancedSearchItem> allBrandValues = [];
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllBrandValues => allBrandValues;

    private SearchDuringTypingDelegate? brandValuesSearchDelegate;

    private Guid? selectedBrandItemOid;
    [RamphastosWatchOnClient]
    public Guid? SelectedBrandItemOid
    {
        get => selectedBrandItemOid;
        set => SetValue(ref selectedBrandItemOid, value);
    }

    private readonly List<SpecificAdvancedSearchItem> allBrandItemValues = [];
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllBrandItemValues => allBrandItemValues;

    /// <summary>
    /// Filled from the model's BrandItemValuesSearchDelegate and used by RefreshBrandItemsCommand.
    /// </summary>
    private SearchDuringTypingDelegate? skuValuesSearchDelegate;

    private Guid? selectedSubBrandOid;
    [RamphastosWatchOnClient]
    public Guid? SelectedSubBrandOid
    {
        get => selectedSubBrandOid;
        set => SetValue(ref selectedSubBrandOid, value);
    }

    private readonly List<SpecificAdvancedSearchItem> allSubBrandValues = [];
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllSubBrandValues => allSubBrandValues;

    private SearchDuringTypingDelegate? subBrandValuesSearchDelegate;

    private bool includeMaster;
    [RamphastosWatchOnClient]
    public bool IncludeMaster
    {
        get => includeMaster;
        set => SetValue(ref includeMaster, value);
    }

    private bool includeDependent;
    [RamphastosWatchOnClient]
    public bool IncludeDependent
    {
        get => includeDependent;
        set => SetValue(ref includeDependent, value);
    }

    private bool groupStandards;
    [RamphastosWatchOnClient]
    public bool GroupStandards
    {
        get => groupStandards;
        set => SetValue(ref groupStandards, value);
    }

    /// <summary>
    /// The four date bounds go unchanged into the search model, and either end of a range may be
    /// null.
    /// </summary>
    private DateTime? modificationDateStart;
    [RamphastosWatchOnClient]
    public DateTime? ModificationDateStart
    {
        get => modificationDateStart;
        set => SetValue(ref modificationDateStart, value);
    }

    private DateTime? modificationDateEnd;
    [RamphastosWatchOnClient]
    public DateTime? ModificationDateEnd
    {
        get => modificationDateEnd;
        set => SetValue(ref modificationDateEnd, value);
    }

    private DateTime? creationDateStart;
    [RamphastosWatchOnClient]
    public DateTime? CreationDateStart
    {
        get => creationDateStart;
        set => SetValue(ref creationDateStart, value);
    }

    private DateTime? creationDateEnd;
    [RamphastosWatchOnClient]
    public DateTime? CreationDateEnd
    {
        get => creationDateEnd;
        set => SetValue(ref creationDateEnd, value);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Reloads the folder choices for the text typed so far by calling the lookup delegate with
    /// searchFilter, then notifies the view. Lookup errors are shown and logged rather than thrown.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshFoldersCommand(string? searchFilter)
    {
        try
        {
            if (folderValuesSearchDelegate is null)
            {
                return;
            }

            // The list is cleared before the lookup, so a failed or slow lookup leaves it empty
            // rather than stale. No change notification is raised on failure, so the view keeps
            // showing the old entries until a later success. Overlapping refreshes each replace
            // the whole list under a lock, so the last one to finish wins.
            lock (allFolderValues)
            {
                allFolderValues.Clear();
            }

            // ConfigureAwait(false) lets the rest of the method run on a pool thread, which is why
            // both list updates lock on the list itself.
            var data = await folderValuesSearchDelegate(searchFilter).ConfigureAwait(false);
            lock (allFolderValues)
            {
                allFolderValues.Clear();
                allFolderValues.AddRange(data);
            }

            OnPropertyChanged(nameof(AllFolderValues));
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(RefreshFoldersCommand));
        }
    }

    /// <summary>
    /// Same flow as RefreshFoldersCommand, for partner choices: clear, look up with searchFilter,
    /// replace under the lock, notify. Nothing happens until Initialize has stored a delegate.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshPartnersCommand(string? searchFilter)
    {
        try
        {
            if(partnerValuesSearchDelegate is null)
            {
                return;
            }

            lock (allPartnerValues)
            {
                allPartnerValues.Clear();
            }

            var data = await partnerValuesSearchDelegate(searchFilter).ConfigureAwait(false);
            lock (allPartnerValues)
            {
                allPartnerValues.Clear();
                allPartnerValues.AddRange(data);
            }

            OnPropertyChanged(nameof(AllPartnerValues));
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(RefreshPartnersCommand));
        }
    }

    /// <summary>
    /// Same flow for substrate choices. A failed lookup leaves the list empty and raises no change
    /// notification.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshSubstratesCommand(string? searchFilter)
    {
        try
        {
            if(substrateValuesSearchDelegate is null)
            {
                return;
            }

            lock (allSubstrateValues)
            {
                allSubstrateValues.Clear();
            }

            var data = await substrateValuesSearchDelegate(searchFilter).ConfigureAwait(false);
            lock (allSubstrateValues)
            {
                allSubstrateValues.Clear();
                allSubstrateValues.AddRange(data);
            }

            OnPropertyChanged(nameof(AllSubstrateValues));
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(RefreshSubstratesCommand));
        }
    }

    /// <summary>
    /// Same flow for brand choices, using brandValuesSearchDelegate.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshBrandsCommand(string? searchFilter)
    {
        try
        {
            if(brandValuesSearchDelegate is null)
            {
                return;
            }

            lock (allBrandValues)
            {
                allBrandValues.Clear();
            }

            var data = await brandValuesSearchDelegate(searchFilter).ConfigureAwait(false);
            lock (allBrandValues)
            {
                allBrandValues.Clear();
                allBrandValues.AddRange(data);
            }

            OnPropertyChanged(nameof(AllBrandValues));
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(RefreshBrandsCommand));
        }
    }

    /// <summary>
    /// Same flow for brand item choices, using skuValuesSearchDelegate.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshBrandItemsCommand(string? searchFilter)
    {
        try
        {
            if(skuValuesSearchDelegate is null)
            {
                return;
            }

            lock (allBrandItemValues)
            {
                allBrandItemValues.Clear();
            }

            var data = await skuValuesSearchDelegate(searchFilter).ConfigureAwait(false);
            lock (allBrandItemValues)
            {
                allBrandItemValues.Clear();
                allBrandItemValues.AddRange(data);
            }

            OnPropertyChanged(nameof(AllBrandItemValues));
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(RefreshBrandItemsCommand));
        }
    }

    /// <summary>
    /// Same flow for sub-brand choices, using subBrandValuesSearchDelegate.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshSubBrandsCommand(string? searchFilter)
    {
        try
        {
            if(subBrandValuesSearchDelegate is null)
            {
                return;
            }

            lock (allSubBrandValues)
            {
                allSubBrandValues.Clear();
            }

            var data = await subBrandValuesSearchDelegate(searchFilter).ConfigureAwait(false);
            lock (allSubBrandValues)
            {
                allSubBrandValues.Clear();
                allSubBrandValues.AddRange(data);
            }

            OnPropertyChanged(nameof(AllSubBrandValues));
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(RefreshSubBrandsCommand));
        }
    }

    /// <summary>
    /// Snapshots every filter, the non-empty custom property values, and the colour picker's target
    /// and tolerances into a new model, then passes it to the onSearch callback.
    /// </summary>
    [RamphastosCommand]
    public void SearchCommand()
    {
        try
        {
            // Only properties that have a value become filter items. This local list is rebuilt
            // from the panel on each search.
            var customProperties = GetSpecificAdvancedSearchCustomPropertySearchItems();
                
            // The model is a new object, so later edits in the panel do not change it. If the
            // colour picker were null, the colour and Delta E fields would be null.
            var onSearchModel = new StandardAdvancedSearchModel
            {
                StandardId = StandardId,
                StandardName = StandardName,
                SelectedStatusOid = SelectedStatusOid,
                SelectedFolderOid = SelectedFolderOid,
                SelectedPartnerOid = SelectedPartnerOid,
                SelectedSubstrateOid = SelectedSubstrateOid,
                SelectedBrandOid = SelectedBrandOid,
                SelectedBrandItemOid = SelectedBrandItemOid,
                SelectedSubBrandOid = SelectedSubBrandOid,
                IncludeMaster = IncludeMaster,
                IncludeDependent = IncludeDependent,
                GroupStandards = GroupStandards,
                CustomProperties = customProperties,
                ModificationDateStart = ModificationDateStart,
                ModificationDateEnd = ModificationDateEnd,
                CreationDateStart = CreationDateStart,
                CreationDateEnd = CreationDateEnd,
                CieL = SpecificColorPickerViewModel?.CieL,
                CieA = SpecificColorPickerViewModel?.CieA,
                CieB = SpecificColorPickerViewModel?.CieB,
                DeltaE = SpecificColorPickerViewModel?.DeltaE,
                DeltaE00 = SpecificColorPickerViewModel?.DeltaE00,
                DeltaECmc = SpecificColorPickerViewModel?.DeltaECmc,
            };

            // The returned task is not awaited, so only exceptions thrown before the callback's
            // first await reach the catch below. Its bool result is not read.
            onSearchDelegate?.Invoke(onSearchModel);
        }
        catch (Exception ex)
        {
            // Search failures are logged only; unlike the other commands, nothing is shown to the
            // user.
            logger.Error("Could not search.", ex);
        }
    }

    /// <summary>
    /// Turns each custom property with a non-empty value into a search item carrying its type id,
    /// its value, and its enumeration choices as value and display label pairs. The value is passed
    /// both second and last. A property with value "12" and two enumeration entries yields one item
    /// with two choice pairs; a property with an empty or null value is dropped.
    /// </summary>
    private List<SpecificAdvancedSearchCustomPropertySearchItem> GetSpecificAdvancedSearchCustomPropertySearchItems()
    {
        var customProperties = SpecificCustomPropertiesViewModel.CustomPropertiesContainer.Properties
            .Where(i => !string.IsNullOrEmpty(i.PropertyValue))
            .Select(i => new SpecificAdvancedSearchCustomPropertySearchItem(
                i.Type.PropertyTypeId,
                i.PropertyValue,
                i.Type.PropertyEnumerations
                    .Select(j => new SpecificAdvancedSearchCustomPropertyEnumerationItem(j.PropertyValue, CustomPropertiesExtensions.DisplayLabel(j)))
                    .ToList(),
                i.PropertyValue
            ))
            .ToList();

        return customProperties;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Replaces the stored samples with the new batch and forwards the batch to the colour picker,
    /// returning the picker's result, or null when there is no picker. A null or empty batch clears
    /// the stored samples and adds nothing.
    /// </summary>
    public override SpectroMeasurement? MeasurementReceived(
        ImprovedObservableCollection<AbstractSample> sampleList, 
        SpectroPipelineSourceEnum spectroPipelineSourceEnum
    )
    {
        this.measurements.Clear();

        if (sampleList?.Count > 0)
        {
            measurements.AddRange(sampleList);
            // The button flags are computed, so the view is told to reread them once samples
            // arrive.
            OnPropertyChanged(nameof(ShowNewStandardButton));
            OnPropertyChanged(nameof(ShowNewStandardFromTemplateButton));
        }

        return SpecificColorPickerViewModel?.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
    }

    /// <summary>
    /// Each button needs at least one stored sample and its own command to report IsEnabled.
    /// </summary>
    public bool ShowNewStandardButton => measurements.Count > 0 && newStandardCommand.IsEnabled;
    public bool ShowNewStandardFromTemplateButton => measurements.Count > 0 && newStandardFromTemplateCommand.IsEnabled;

    /// <summary>
    /// Clearing the callback makes any later SearchCommand a no-op. Errors while disposing the
    /// children are logged and swallowed rather than rethrown.
    /// </summary>
    public void Dispose()
    {
        try
        {
            onSearchDelegate = null;
            SpecificCustomPropertiesViewModel?.Dispose();
            SpecificColorPickerViewModel?.Dispose();
        }
        catch (Exception ex)
        {
            logger.Error(ex);
        }
    }

    /// <summary>
    /// Creates a master standard from the first stored sample, passing the current custom property
    /// filters keyed by type id and the root view model. Root becomes null when it is not an
    /// IModalStackProviderAndMainViewModel, and the sample is null when none is stored. A
    /// successful result ends quietly; otherwise the command's message is shown as a warning toast.
    /// Exceptions are shown and logged.
    /// </summary>
    [RamphastosCommand]
    public async Task NewStandardCommandAsync()
    {
        try
        {
            var commandResult = await this.newStandardCommand
                .ExecuteAsync(new NewMasterStandardFromMeasurementCommandParameters(
                        Root as IModalStackProviderAndMainViewModel,
                        measurements.FirstOrDefault(),
                        GetSearchCustomProperties()), 
                  RamphastosCancellationToken)
                .ConfigureAwait(false);

            if (commandResult.Success)
            {
                return;
            }

            CreateToastr(
                commandResult.Message,
                LiteralsResx.WARNING,
                ToastrTypeEnum.Other,
                ToastrMessageTypeEnum.LogDetails
            );
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(NewStandardCommandAsync));
        }
    }

    /// <summary>
    /// Same flow as NewStandardCommandAsync, but through the from-template command and its own
    /// parameter type.
    /// </summary>
    [RamphastosCommand]
    public async Task NewStandardFromTemplateCommandAsync()
    {
        try
        {
            var commandResult = await this.newStandardFromTemplateCommand
                .ExecuteAsync(new NewMasterStandardFromTemplateFromMeasurementCommandParameters(
                        Root as IModalStackProviderAndMainViewModel,
                        measurements.FirstOrDefault(),
                        GetSearchCustomProperties()), 
                    RamphastosCancellationToken)
                .ConfigureAwait(false);

            if (commandResult.Success)
            {
                return;
            }

            CreateToastr(
                commandResult.Message,
                LiteralsResx.WARNING,
                ToastrTypeEnum.Other,
                ToastrMessageTypeEnum.LogDetails
            );
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.ColorSpec, nameof(NewStandardFromTemplateCommandAsync));
        }
    }

    /// <summary>
    /// Loads the panel from a saved model and stores the search callback; searching and refreshing
    /// do nothing until this has run. Any failure, including a null argument or a failed server
    /// call, is logged and then rethrown to the caller.
    /// </summary>
    public void Initialize(
        StandardAdvancedSearchModel model,
        Func<StandardAdvancedSearchModel, Task<bool>> onSearch,
        CancellationToken ct = default
    )
    {
        try
        {
            Check.ArgumentNullCheck(model, nameof(model), nameof(Initialize));
            Check.ArgumentNullCheck(onSearch, nameof(onSearch), nameof(Initialize));

            onSearchDelegate = onSearch;

            StandardId = model.StandardId;
            StandardName = model.StandardName;

            SelectedStatusOid = model.SelectedStatusOid;
            allStatusValues.Clear();
            // A null status list on the model counts as empty.
            allStatusValues.AddRange(model.AllStatusValues ?? new());
            OnPropertyChanged(nameof(AllStatusValues));

            SelectedFolderOid = model.SelectedFolderOid;
            // The five searchable lists start empty. Each fills only when its Refresh command runs
            // with the delegate stored alongside it.
            allFolderValues.Clear();

            folderValuesSearchDelegate = model.FolderValuesSearchDelegate;
            OnPropertyChanged(nameof(AllFolderValues));

            SelectedPartnerOid = model.SelectedPartnerOid;
            allPartnerValues.Clear();

            partnerValuesSearchDelegate = model.PartnerValuesSearchDelegate;
            OnPropertyChanged(nameof(AllPartnerValues));

            SelectedSubstrateOid = model.SelectedSubstrateOid;
            allSubstrateValues.Clear();

            substrateValuesSearchDelegate = model.SubstrateValuesSearchDelegate;
            OnPropertyChanged(nameof(AllSubstrateValues));

            SelectedBrandOid = model.SelectedBrandOid;
            allBrandValues.Clear();

            brandValuesSearchDelegate = model.BrandValuesSearchDelegate;
            OnPropertyChanged(nameof(AllBrandValues));

            SelectedBrandItemOid = model.SelectedBrandItemOid;
            allBrandItemValues.Clear();

            skuValuesSearchDelegate = model.BrandItemValuesSearchDelegate;
            OnPropertyChanged(nameof(AllBrandItemValues));

            SelectedSubBrandOid = model.SelectedSubBrandOid;
            allSubBrandValues.Clear();

            subBrandValuesSearchDelegate = model.SubBrandValuesSearchDelegate;
            OnPropertyChanged(nameof(AllSubBrandValues));

            IncludeMaster = model.IncludeMaster;
            IncludeDependent = model.IncludeDependent;
            GroupStandards = model.GroupStandards;

            // Saved filters are kept as given, duplicates included. The match further down takes
            // the first one per type id.
            customProperties.Clear();
            customProperties.AddRange(model.CustomProperties ?? new());

            var customPropertiesContainer = new CustomPropertiesContainer();

            // The server call is waited on synchronously, so Initialize blocks until the property
            // types arrive. Running it through Task.Run keeps its continuations off the calling
            // thread's context while that thread waits. The token goes both to the call and to
            // Task.Run.
            if (!Task.Run(() => searchBizService.GetSearchCustomPropertiesAsync(ct), ct)
                    .GetAwaiter()
                    .GetResult()
                    .TryGetValue(CustomPropertyEntityTypeEnum.StdMaster, out var customPropertiesFromServer))
            {
                // With no entry for standard masters, the panel shows no custom properties.
                customPropertiesFromServer = new List<SearchCustomProperty>();
            }

            // Each server property takes the saved value for its type id, or null when none was
            // saved. With saved filters {T1: "80"} and server types T1 and T2, T1 gets "80" and T2
            // is left empty.
            foreach (var property in customPropertiesFromServer)
            {
                var customProperty =
                    customProperties.FirstOrDefault(i => i.PropertyTypeId == property.Type.PropertyTypeId);

                property.PropertyValue = customProperty?.PropertyValue;
            }

            // Shown in SortOrder. OrderBy keeps the server's order among equal values.
            customPropertiesContainer.Properties =
                customPropertiesFromServer.OrderBy(i => i.Type.SortOrder).ToList();

            SpecificCustomPropertiesViewModel.CustomPropertiesContainer = customPropertiesContainer;

            ModificationDateStart = model.ModificationDateStart;
            ModificationDateEnd = model.ModificationDateEnd;

            CreationDateStart = model.CreationDateStart;
            CreationDateEnd = model.CreationDateEnd;

            // These getter and setter pairs make the picker read and write the Lab target and the
            // three tolerances directly on the passed model, so the caller's model object sees
            // picker edits. The last argument is passed as null.
            SpecificColorPickerViewModel.Initialize(
                (out double? l, out double? a, out double? b) =>
                {
                    l = model.CieL;
                    a = model.CieA;
                    b = model.CieB;
                },
                (l, a, b) =>
                {
                    model.CieL = l;
                    model.CieA = a;
                    model.CieB = b;
                },
                (out double? d) => d = model.DeltaE,
                d => model.DeltaE = d,
                (out double? d) => d = model.DeltaE00,
                d => model.DeltaE00 = d,
                (out double? d) => d = model.DeltaECmc,
                d =>  model.DeltaECmc = d,
                null
            );

        }
        catch (Exception ex)
        {
            logger.Error("Problem during init.", ex);
            throw;
        }
    }

    /// <summary>
    /// Converts the current filter items into domain properties keyed by type id through the
    /// property factory. A null value is passed as an empty string, and false is passed as the
    /// third argument. Dictionary.Add throws on a repeated type id, and that exception reaches the
    /// calling command's error handler.
    /// </summary>
    private Dictionary<string, Domain.DbEntities.CustomProperties.Property> GetSearchCustomProperties()
    {
        var customProperties = GetSpecificAdvancedSearchCustomPropertySearchItems();

        var searchProperties = new Dictionary<string, Domain.DbEntities.CustomProperties.Property>();

        foreach (var customProperty in customProperties)
        {
            var searchProperty = this.propertyFactory.Create(
                customProperty.PropertyTypeId, customProperty.PropertyValue ?? "", false
            );
            searchProperties.Add(customProperty.PropertyTypeId, searchProperty);
        }

        return searchProperties;
    }
    #endregion
}

/*
 * Backs an advanced search form for brands and sub-brands. It holds the user's filters: ids and
 * names, selected status, folder, partner, brand item and sub-brand, creation and modification
 * date ranges, custom property values, and CIE Lab color with delta E tolerances. Initialize must
 * run first, because it copies a BrandAdvancedSearchModel into these properties, stores the search
 * callback and the per-list lookup delegates, and loads the brand custom properties. The refresh
 * commands then refill the typed lookup lists through those delegates, and SearchCommand packs the
 * current state into a new model for the callback. Dispose drops the callback and disposes both
 * child view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Library.ViewModels.Search;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.Library.ViewModels.SpecificAdvancedSearch;

/// <summary>
/// Owns the two child view models it receives in the constructor and disposes them in Dispose.
/// </summary>
public class BrandAdvancedSearchViewModel : ColibriViewModel, IDisposable
{
    private readonly IColibriLogger logger;
    private readonly ISearchBizService searchBizService;
    private ColorPickerViewModel specificColorPickerViewModel;
    private CustomPropertiesViewModel specificCustomPropertiesViewModel;

    /// <summary>
    /// Set by Initialize and cleared by Dispose; while it is null, SearchCommand builds the model
    /// but invokes nothing.
    /// </summary>
    private Func<BrandAdvancedSearchModel, Task<bool>> onSearchDelegate;
    /// <summary>
    /// Defaults to true, so brands are searched unless Initialize copies false from the model.
    /// </summary>
    private bool searchBrands = true;
    private bool searchSubBrands;
    private string brandId;
    private string brandName;
    private string standardId;
    private string standardName;
    private Guid? selectedStatusOid;
    /// <summary>
    /// Filled once by Initialize from the model; unlike the folder, partner, brand item and
    /// sub-brand lists, it has no refresh command.
    /// </summary>
    private readonly List<SpecificAdvancedSearchItem> allStatusValues = new(); 
    private Guid? selectedFolderOid;
    /// <summary>
    /// Taken from the model in Initialize and called by RefreshFoldersCommand with the typed
    /// filter; while it is null the command returns at once and the folder list stays empty.
    /// </summary>
    private SearchDuringTypingDelegate allFolderValuesDelegate; 
    private readonly List<SpecificAdvancedSearchItem> allFolderValues = new(); 
    private Guid? selectedPartnerOid;
    private SearchDuringTypingDelegate allPartnerValuesDelegate; 
    private readonly List<SpecificAdvancedSearchItem> allPartnerValues = new(); 
    private Guid? selectedBrandItemOid;
    private SearchDuringTypingDelegate allBrandItemValuesDelegate;
    private readonly List<SpecificAdvancedSearchItem> allBrandItemValues = new();

    private Guid? selectedSubBrandOid;
    private SearchDuringTypingDelegate allSubBrandValuesDelegate;
    private readonly List<SpecificAdvancedSearchItem> allSubBrandValues = new(); 
    /// <summary>
    /// Saved custom property values from the model, used only in Initialize to prefill defined
    /// properties with the same PropertyTypeId.
    /// </summary>
    private readonly List<SpecificAdvancedSearchCustomPropertySearchItem> customProperties = new(); 
    private DateTime? modificationDateStart;
    private DateTime? modificationDateEnd;
    private DateTime? creationDateStart;
    private DateTime? creationDateEnd;

    /// <summary>
    /// Configures the injected children for this form: a single-column color picker, and an
    /// editable custom property list in list style with no checkboxes, tied to the ColorSpec
    /// module.
    /// </summary>
    public BrandAdvancedSearchViewModel(IColibriLogger logger, ColorPickerViewModel c, CustomPropertiesViewModel p, ISearchBizService searchBizService)
    {
        this.logger = logger;
        WatchPropertyChanges = false;

        SpecificColorPickerViewModel = c;
        SpecificColorPickerViewModel.DoubleColumn = false;

        SpecificCustomPropertiesViewModel = p;
        this.searchBizService = searchBizService;
        SpecificCustomPropertiesViewModel.RenderStyle = RenderStyle.ListStyle;
        SpecificCustomPropertiesViewModel.RightAligned = false;
        SpecificCustomPropertiesViewModel.EditMode = true;
        SpecificCustomPropertiesViewModel.ShowCheckboxes = false;
        SpecificCustomPropertiesViewModel.ColibriModule = ColibriModule.ColorSpec;
    }

    public ColorPickerViewModel SpecificColorPickerViewModel
    {
        get => specificColorPickerViewModel;
        private set => SetValue(ref specificColorPickerViewModel, value);
    }

    public CustomPropertiesViewModel SpecificCustomPropertiesViewModel
    {
        get => specificCustomPropertiesViewModel;
        private set => SetValue(ref specificCustomPropertiesViewModel, value);
    }

    #region Header Labels

    public string BrandsLabel => CustomizedLiterals.Brands;
    public string BrandLabel => CustomizedLiterals.Brand;

    [RamphastosWatchOnClient]
    public bool SearchBrands
    {
        get => searchBrands;
        set => SetValue(ref searchBrands, value);
    }

    [RamphastosWatchOnClient]
    public bool SearchSubBrands
    {
        get => searchSubBrands;
        set => SetValue(ref searchSubBrands, value);
    }

    /// <summary>
    /// LiteralsResx.ZId and ZName are format strings whose placeholder takes the customized entity
    /// name, so one resource serves both the brand and standard labels.
    /// </summary>
    public string BrandIdLabel => string.Format(LiteralsResx.ZId, CustomizedLiterals.Brand);
    public string BrandNameLabel => string.Format(LiteralsResx.ZName, CustomizedLiterals.Brand);
    public string StandardNameLabel => string.Format(LiteralsResx.ZName, CustomizedLiterals.Standard);
    public string StandardIdLabel => string.Format(LiteralsResx.ZId, CustomizedLiterals.Standard);

    public string BrandItemLabel => CustomizedLiterals.BrandItem;
    public string SubBrandLabel => CustomizedLiterals.SubBrand;

    [RamphastosWatchOnClient]
    public string BrandId
    {
        get => brandId;
        set => SetValue(ref brandId, value);
    }

    [RamphastosWatchOnClient]
    public string BrandName
    {
        get => brandName;
        set => SetValue(ref brandName, value);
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

    /// <summary>
    /// Exposes the private list read-only; the list itself raises no change events, so each writer
    /// calls OnPropertyChanged with this name after changing it.
    /// </summary>
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllStatusValues => allStatusValues;

    [RamphastosWatchOnClient]
    public Guid? SelectedFolderOid
    {
        get => selectedFolderOid;
        set => SetValue(ref selectedFolderOid, value);
    }

    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllFolderValues => allFolderValues;

    [RamphastosWatchOnClient]
    public Guid? SelectedPartnerOid
    {
        get => selectedPartnerOid;
        set => SetValue(ref selectedPartnerOid, value);
    }

    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllPartnerValues => allPartnerValues;

    [RamphastosWatchOnClient]
    public Guid? SelectedBrandItemOid
    {
        get => selectedBrandItemOid;
        set => SetValue(ref selectedBrandItemOid, value);
    }
    
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllBrandItemValues => allBrandItemValues;
    
    [RamphastosWatchOnClient]
    public Guid? SelectedSubBrandOid
    {
        get => selectedSubBrandOid;
        set => SetValue(ref selectedSubBrandOid, value);
    }
    
    public IReadOnlyCollection<SpecificAdvancedSearchItem> AllSubBrandValues => allSubBrandValues;
    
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

    #endregion

    /// <summary>
    /// Clears the folder list before the await, so stale options from an earlier filter are gone
    /// while the lookup runs. After the await it clears again and adds the fresh results, because
    /// another refresh may have written in between. The locks are needed because
    /// ConfigureAwait(false) lets the continuation run on a pool thread. Example: if filter "ab"
    /// returns 3 items, the list then holds exactly those 3. If the delegate throws, the error is
    /// shown and logged and the list stays empty.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshFoldersCommand(string searchFilter)
    {
        try
        {
            if (allFolderValuesDelegate == null)
            {
                return;
            }

            lock (allFolderValues)
            {
                allFolderValues.Clear();
            }
            var freshValues = await allFolderValuesDelegate(searchFilter).ConfigureAwait(false);
            lock (allFolderValues)
            {
                allFolderValues.Clear();
                allFolderValues.AddRange(freshValues);
            }
            OnPropertyChanged(nameof(AllFolderValues));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorSpec, nameof(RefreshFoldersCommand));
        }
    }

    /// <summary>
    /// Same clear, fetch and replace pattern as RefreshFoldersCommand, applied to the partner list
    /// and its delegate.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshPartnersCommand(string searchFilter)
    {
        try
        {
            if (allPartnerValuesDelegate == null)
            {
                return;
            }

            lock (allPartnerValues)
            {
                allPartnerValues.Clear();
            }
            var freshValues = await allPartnerValuesDelegate(searchFilter).ConfigureAwait(false);
            lock (allPartnerValues)
            {
                allPartnerValues.Clear();
                allPartnerValues.AddRange(freshValues);
            }
            OnPropertyChanged(nameof(AllPartnerValues));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorSpec, nameof(RefreshPartnersCommand));
        }
    }

    /// <summary>
    /// Same clear, fetch and replace pattern as RefreshFoldersCommand, applied to the brand item
    /// list and its delegate.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshBrandItemsCommand(string searchFilter)
    {
        try
        {
            if (allBrandItemValuesDelegate == null)
            {
                return;
            }

            lock (allBrandItemValues)
            {
                allBrandItemValues.Clear();
            }
            var freshValues = await allBrandItemValuesDelegate(searchFilter).ConfigureAwait(false);
            lock (allBrandItemValues)
            {
                allBrandItemValues.Clear();
                allBrandItemValues.AddRange(freshValues);
            }
            OnPropertyChanged(nameof(AllBrandItemValues));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorSpec, nameof(RefreshBrandItemsCommand));
        }
    }

    /// <summary>
    /// Same clear, fetch and replace pattern as RefreshFoldersCommand, applied to the sub-brand
    /// list and its delegate.
    /// </summary>
    [RamphastosCommand]
    public async Task RefreshSubBrandsCommand(string searchFilter)
    {
        try
        {
            if (allSubBrandValuesDelegate == null)
            {
                return;
            }

            lock (allSubBrandValues)
            {
                allSubBrandValues.Clear();
            }
            var freshValues = await allSubBrandValuesDelegate(searchFilter).ConfigureAwait(false);
            lock (allSubBrandValues)
            {
                allSubBrandValues.Clear();
                allSubBrandValues.AddRange(freshValues);
            }
            OnPropertyChanged(nameof(AllSubBrandValues));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorSpec, nameof(RefreshSubBrandsCommand));
        }
    }

    /// <summary>
    /// Errors here are only logged, not shown or rethrown, so a failed search leaves the form as it
    /// was.
    /// </summary>
    [RamphastosCommand]
    public void SearchCommand()
    {
        try
        {
            // Only properties with a non-empty value become search items. Each item carries the
            // type id, the value, and the type's enumeration options as value and display label
            // pairs, or null when the type has none. The value is passed again as the last
            // argument.
            var customPropertyValues = 
                SpecificCustomPropertiesViewModel.CustomPropertiesContainer.Properties
                    .Where(i => !string.IsNullOrEmpty(i.PropertyValue))
                    .Select(i => new SpecificAdvancedSearchCustomPropertySearchItem(i.Type.PropertyTypeId, i.PropertyValue, i.Type.PropertyEnumerations?.Select(j => new SpecificAdvancedSearchCustomPropertyEnumerationItem(j.PropertyValue, j.DisplayLabel())).ToList(), i.PropertyValue))
                    .ToList();

            // Color fields become null when there is no color picker; every other field is copied
            // straight from the current properties.
            onSearchDelegate?.Invoke(new BrandAdvancedSearchModel
            {
                SearchBrands = SearchBrands,
                SearchSubBrands = SearchSubBrands,
                BrandId = BrandId,
                BrandName = BrandName,
                StandardId = StandardId,
                StandardName = StandardName,
                SelectedStatusOid = SelectedStatusOid,
                SelectedFolderOid = SelectedFolderOid,
                SelectedPartnerOid = SelectedPartnerOid,
                SelectedBrandItemOid = SelectedBrandItemOid,
                SelectedSubBrandOid = SelectedSubBrandOid,
                CustomProperties = customPropertyValues,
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
            });
        }
        catch (Exception e)
        {
            logger.Error("Could not search.", e);
        }
    }

    /// <summary>
    /// Clears the callback first, so a SearchCommand arriving later does nothing, then disposes
    /// both children; any exception is logged and swallowed.
    /// </summary>
    public void Dispose()
    {
        try
        {
            onSearchDelegate = null;
            SpecificCustomPropertiesViewModel?.Dispose();
            SpecificColorPickerViewModel?.Dispose();
        }
        catch (Exception e)
        {
            logger.Error(e);
        }
    }

    /// <summary>
    /// Must be called before search or refresh does anything useful. Both arguments go through
    /// Check.ArgumentNullCheck before any state is touched. Unlike the other methods, errors are
    /// logged and rethrown.
    /// </summary>
    public void Initialize(BrandAdvancedSearchModel model, Func<BrandAdvancedSearchModel, Task<bool>> onSearch, CancellationToken ct = default)
    {
        try
        {
            Check.ArgumentNullCheck(model, nameof(model), nameof(Initialize));
            Check.ArgumentNullCheck(onSearch, nameof(onSearch), nameof(Initialize));

            // Stored before the fields are copied; if a later step throws, this callback and any
            // fields already set keep their new values.
            onSearchDelegate = onSearch;

            #region Brand
            
            // Assigning through the properties rather than the fields raises a change notification
            // for each value.
            SearchBrands = model.SearchBrands;
            SearchSubBrands = model.SearchSubBrands;
            BrandId = model.BrandId;
            BrandName = model.BrandName;
            StandardId = model.StandardId;
            StandardName = model.StandardName;
            
            #endregion
            
            #region Status

            SelectedStatusOid = model.SelectedStatusOid;
            // The status options are replaced wholesale; a null list in the model leaves them
            // empty.
            this.allStatusValues.Clear();
            this.allStatusValues.AddRange(model.AllStatusValues ?? new List<SpecificAdvancedSearchItem>());
            OnPropertyChanged(nameof(AllStatusValues));

            #endregion

            #region Folder

            SelectedFolderOid = model.SelectedFolderOid;
            // Cleared but not filled: folder options arrive only when RefreshFoldersCommand runs
            // with the new delegate.
            allFolderValues.Clear();
            allFolderValuesDelegate = model.FolderValuesSearchDelegate;
            OnPropertyChanged(nameof(AllFolderValues));

            #endregion

            #region Partner

            // Partner options work like folders: cleared here and filled only by
            // RefreshPartnersCommand.
            SelectedPartnerOid = model.SelectedPartnerOid;
            allPartnerValues.Clear();
            allPartnerValuesDelegate = model.PartnerValuesSearchDelegate;
            OnPropertyChanged(nameof(AllPartnerValues));

            #endregion
            
            #region BrandItem

            // Brand item options are cleared here and filled only by RefreshBrandItemsCommand.
            SelectedBrandItemOid = model.SelectedBrandItemOid;
            allBrandItemValues.Clear();
            allBrandItemValuesDelegate = model.BrandItemValuesSearchDelegate;
            OnPropertyChanged(nameof(AllBrandItemValues));

            #endregion
            
            #region SubBrand

            // Sub-brand options are cleared here and filled only by RefreshSubBrandsCommand.
            SelectedSubBrandOid = model.SelectedSubBrandOid;
            allSubBrandValues.Clear();
            allSubBrandValuesDelegate = model.SubBrandValuesSearchDelegate;
            OnPropertyChanged(nameof(AllSubBrandValues));

            #endregion

            #region Custom Properties

            customProperties.Clear();
            // A null list in the model counts as no saved values, so every defined property below
            // starts with a null value.
            customProperties.AddRange(model.CustomProperties ?? new List<SpecificAdvancedSearchCustomPropertySearchItem>());

            var customPropertiesContainer = new CustomPropertiesContainer();
            // Blocks the calling thread until the service returns. Task.Run starts the async call
            // on the thread pool, so its continuations do not post back to the blocked caller's
            // context. The result is a dictionary keyed by entity type; when it has no Brand
            // entry, an empty list is used. Cancellation through ct ends up in the catch below and
            // is rethrown.
            IReadOnlyCollection<SearchCustomProperty> definedCustomProperties = Task.Run(() => searchBizService.GetSearchCustomPropertiesAsync(ct), ct).GetAwaiter().GetResult()
                    .TryGetValue(CustomPropertyEntityTypeEnum.Brand, out var definedCustomPropertiesBackingList) 
                ? definedCustomPropertiesBackingList 
                : new List<SearchCustomProperty>();
            
            // Writes the saved value into each defined property object; the first saved item with
            // a matching type id wins. Example: defined types A and B with only A saved as "x"
            // gives A "x" and B null, overwriting whatever value B held.
            foreach (var property in definedCustomProperties)
            {
                var propertyItem = customProperties.FirstOrDefault(i => i.PropertyTypeId == property.Type.PropertyTypeId);
                property.PropertyValue = propertyItem?.PropertyValue;
            }
            // Sorted by the type's SortOrder for display. SearchCommand later reads this same
            // container back to collect the values the user edits.
            customPropertiesContainer.Properties = definedCustomProperties.OrderBy(i => i.Type.SortOrder).ToList();
            SpecificCustomPropertiesViewModel.CustomPropertiesContainer = customPropertiesContainer;

            #endregion
            
            #region Dates

            ModificationDateStart = model.ModificationDateStart;
            ModificationDateEnd = model.ModificationDateEnd;
            CreationDateStart = model.CreationDateStart;
            CreationDateEnd = model.CreationDateEnd;
            
            #endregion
            
            #region color

            // Gives the picker getter and setter pairs bound to the model object passed here: L, a
            // and b as a group, then DeltaE, DeltaE00 and DeltaECmc. Edits in the picker are
            // written into that model, while SearchCommand reads the values from the picker
            // itself.
            SpecificColorPickerViewModel.Initialize((out double? l, out double? a, out double? b) =>
            {
                l = model.CieL;
                a = model.CieA;
                b = model.CieB;
            }, (l, a, b) =>
            {
                model.CieL = l;
                model.CieA = a;
                model.CieB = b;
            }, 
                (out double? d) => d = model.DeltaE, (double? d) => model.DeltaE = d
                , (out double? d) => d = model.DeltaE00, (double? d) => model.DeltaE00 = d
                , (out double? d) => d = model.DeltaECmc, (double? d) => model.DeltaECmc = d, null
            );

            #endregion

        }
        catch (Exception e)
        {
            // Logging here and then rethrowing lets the caller see that the form is only partly
            // initialized.
            logger.Error("Problem during init.", e);
            throw;
        }
    }
}

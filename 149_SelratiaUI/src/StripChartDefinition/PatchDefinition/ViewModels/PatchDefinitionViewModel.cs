/*
 * Drives the patch definition panel. It holds the patch model being edited and hands it to the ink
 * and optional child view models, and it offers patch group and patch type selection. It also
 * shows the patch's custom properties and routes button commands to callbacks supplied by the
 * owner. The owner calls Initialize first, supplying the callbacks, job settings and the
 * modification lock, and then Update with a model, or without arguments to drop it. Choosing a
 * patch type writes into the model and reinitializes both children. Button visibility derives from
 * job visibility settings, and NoChangesAllowed follows DisableChanges and EnableChanges unless
 * the patch is locked.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition.ViewModels;

public class PatchDefinitionViewModel : ColibriViewModel
{
    /// <summary>
    /// Creates custom properties view models, once in the constructor and again on every Update
    /// with a model.
    /// </summary>
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLoggerSingleton logger;


    private JobAttributeSettings? jobAttributeSettings;
    private JobVisibilitySettings? jobVisibilitySettings;

    private bool isTemplate;

    /// <summary>
    /// When true, DisableChanges and EnableChanges return early, so NoChangesAllowed keeps the
    /// value Initialize gave it.
    /// </summary>
    private bool patchCannotBeModified;
    private bool noChangesAllowed;

    /// <summary>
    /// The callbacks stay null until Initialize; the commands then do nothing.
    /// </summary>
    private Action? measureAction;
    private Action<IList<FileLoadResult>>? loadFromCxFAction;
    private Action? cieLabDefinitionAction;
    private Action? clearPatchAction;
    private Func<Task>? importFromDatabaseAsyncFunc;

    public PatchDefinitionViewModel(IObjectFactory objectFactory, IColibriLoggerSingleton logger, InkDefinitionViewModel newInkDefinitionViewModel, OptionalPatchDefinitionViewModel newOptionalPatchDefinitionViewModel)
    {
        this.objectFactory = objectFactory;
        this.logger = logger;

        InkDefinitionViewModel = newInkDefinitionViewModel;
        OptionalPatchDefinitionViewModel = newOptionalPatchDefinitionViewModel;

        PatchGroups = PatchGroup.AllTypes.ToList();
        // A placeholder so the custom properties bindings have an object before the first Update;
        // the property setter disposes it once Update replaces it.
        CustomPropertiesViewModel = objectFactory.Create<CustomPropertiesViewModel>();
    }

    public void Initialize(Action newMeasureAction, Action<IList<FileLoadResult>> newLoadFromCxFAction, Action newCieLabDefinitionAction, Func<Task> newImportFromDatabaseAsyncFunc, Action newClearPatchAction, JobAttributeSettings newJobAttributeSettings, JobVisibilitySettings? newJobVisibilitySettings, bool aIsTemplateFlag, bool newPatchCannotBeModified)
    {
        jobAttributeSettings = newJobAttributeSettings;
        jobVisibilitySettings = newJobVisibilitySettings;
        isTemplate = aIsTemplateFlag;
        
        measureAction = newMeasureAction;
        loadFromCxFAction = newLoadFromCxFAction;
        cieLabDefinitionAction = newCieLabDefinitionAction;
        importFromDatabaseAsyncFunc = newImportFromDatabaseAsyncFunc;
        clearPatchAction = newClearPatchAction;
        patchCannotBeModified = newPatchCannotBeModified;
        // The tooltip is computed from patchCannotBeModified without a backing field, so it must
        // be raised by hand after the field changes.
        OnPropertyChanged(nameof(ActionNotPossibleToolTip));
        
        // This overwrites any earlier DisableChanges or EnableChanges state: locked patches start
        // read-only and all others start editable.
        NoChangesAllowed = newPatchCannotBeModified;
        UpdateVisibility(newJobVisibilitySettings);
    }

    public void Update()
    {
        // Only the model reference and HasPatch are cleared; the child view models and custom
        // properties keep what they were last given.
        patchModel = null;
        HasPatch = false;
    }

    public void Update(IPatchModel newPatchModel)
    {
        Check.ArgumentNullCheck(newPatchModel, nameof(newPatchModel));
        
        patchModel = newPatchModel;
        HasPatch = true;
        
        // The group and type lists are derived from the model first, before the children are
        // initialized with it.
        UpdatePatchGroupAndPatchType();
        
        InkDefinitionViewModel.Initialize(patchModel, patchCannotBeModified);
        // The non-null assertion relies on Initialize having stored the attribute settings before
        // the first Update.
        OptionalPatchDefinitionViewModel.Initialize(patchModel, jobAttributeSettings!, jobVisibilitySettings);

        // A new custom properties view model is built per patch and filled from the model's custom
        // properties; the setter disposes the previous one.
        var newCustomPropertiesViewModel = objectFactory.Create<CustomPropertiesViewModel>();
        var customPropertiesContainer = new CustomPropertiesContainer();
        customPropertiesContainer.Properties = patchModel.GetCustomProperties();
        newCustomPropertiesViewModel.ColibriModule = Domain.Constants.ColibriModule.ColorQuality;
        newCustomPropertiesViewModel.EditMode = true;
        newCustomPropertiesViewModel.CustomPropertiesContainer = customPropertiesContainer;
        CustomPropertiesViewModel = newCustomPropertiesViewModel;
        // HasCustomProperties is computed from the new view model, so it needs an explicit
        // notification.
        OnPropertyChanged(nameof(HasCustomProperties));

        // Validation runs last so it acts on the custom properties view model just assigned.
        UpdatePatchValidation();
    }

    private void UpdatePatchGroupAndPatchType()
    {
        var setPatchType = patchModel?.PatchType;
        SelectedPatchGroup = PatchGroup.FromPatchTypeOrNull(setPatchType);
        SetPatchTypes(SelectedPatchGroup?.AssociatedPatchTypes);
        // The field is set directly to bypass the SelectedPatchType setter, because that setter
        // writes back into the model and reinitializes both children, which is wrong when the
        // value came from the model.
        selectedPatchType = setPatchType;
        OnPropertyChanged(nameof(SelectedPatchType));
    }

    /// <summary>
    /// Used when the model's patch type changed elsewhere: the children only re-raise their
    /// properties instead of being reinitialized.
    /// </summary>
    public void UpdatePatchTypeAndInkDefinition()
    {
        UpdatePatchGroupAndPatchType();
        InkDefinitionViewModel.UpdateUi();
        OptionalPatchDefinitionViewModel.UpdateUi();
    }

    /// <summary>
    /// Without a model, both validity flags default to true.
    /// </summary>
    public void UpdatePatchValidation()
    {
        InkDefinitionViewModel.UpdatePatchValidation();

        OnPropertyChanged(nameof(IsCustomPropertiesValid));
        OnPropertyChanged(nameof(IsMeasurementValid));

        if (IsCustomPropertiesValid)
        {
            CustomPropertiesViewModel!.SetValid(true);
        }
        else
        {
            // The invalid path also re-raises CustomPropertiesViewModel so the view rebinds to it.
            CustomPropertiesViewModel!.IsValid(false);
            OnPropertyChanged(nameof(CustomPropertiesViewModel));
        }
    }

    public void DisableChanges()
    {
        if (patchCannotBeModified)
        {
            return;
        }

        NoChangesAllowed = true;
        InkDefinitionViewModel.DisableChanges();
    }
    
    public void EnableChanges()
    {
        if (patchCannotBeModified)
        {
            return;
        }

        NoChangesAllowed = false;
        InkDefinitionViewModel.EnableChanges();
    }

    public string ActionNotPossibleToolTip => patchCannotBeModified ? LiteralsResx.ActionIsNotPossibleBecauseJobHasMeasurements : string.Empty;

    public bool NoChangesAllowed
    {
        get => noChangesAllowed;
        private set => SetValue(ref noChangesAllowed, value);
    }

    private void SetPatchTypes(IReadOnlyCollection<PatchType>? associatedPatchTypes)
    {
        // The list is copied into a new list; a null input leaves PatchTypes null.
        PatchTypes = associatedPatchTypes == null ? null : associatedPatchTypes.ToList();
    }
    
    // lists
    private List<PatchGroup> patchGroups = null!;
    private PatchGroup? selectedPatchGroup;
    private List<PatchType> patchTypes = null!;
    private PatchType? selectedPatchType;
    
    public List<PatchGroup> PatchGroups
    {
        get => patchGroups;
        private set => SetValue(ref patchGroups, value);
    }
    public PatchGroup? SelectedPatchGroup
    {
        get => selectedPatchGroup;
        private set => SetValue(ref selectedPatchGroup, value);
    }
    /// <summary>
    /// A null list compares as false. Example: one associated type gives false and three give true.
    /// </summary>
    public bool HasManyPatchTypes => PatchTypes?.Count > 1;
    public List<PatchType> PatchTypes
    {
        get => patchTypes;
        private set
        {
            SetValue(ref patchTypes, value);
            // HasManyPatchTypes is derived from this list, so it is raised alongside it.
            OnPropertyChanged(nameof(HasManyPatchTypes));
        }
    }
    public PatchType? SelectedPatchType
    {
        get => selectedPatchType;
        private set
        {
            // Order matters: the model is changed first so that both reinitialized children read
            // the new type, and only then is the bound value updated. A null model throws here.
            patchModel!.PatchType = value;
            InkDefinitionViewModel.Initialize(patchModel, patchCannotBeModified);
            OptionalPatchDefinitionViewModel.Initialize(patchModel, jobAttributeSettings!, jobVisibilitySettings);
            SetValue(ref selectedPatchType, value);
        }
    }

    // properties
    private bool hasPatch;
    public bool HasPatch
    {
        get => hasPatch;
        private set => SetValue(ref hasPatch, value);
    }

    private IPatchModel? patchModel;

    private InkDefinitionViewModel inkDefinitionViewModel = null!;
    public InkDefinitionViewModel InkDefinitionViewModel
    {
        get => inkDefinitionViewModel;
        private set => SetValue(ref inkDefinitionViewModel, value);
    }

    private OptionalPatchDefinitionViewModel optionalPatchDefinitionViewModel = null!;
    public OptionalPatchDefinitionViewModel OptionalPatchDefinitionViewModel
    {
        get => optionalPatchDefinitionViewModel;
        private set => SetValue(ref optionalPatchDefinitionViewModel, value);
    }

    public bool IsMeasurementValid => patchModel?.HasValidMeasurement ?? true;

    private CustomPropertiesViewModel customPropertiesViewModel = null!;
    public CustomPropertiesViewModel CustomPropertiesViewModel
    {
        get => customPropertiesViewModel;
        private set
        {
            // The previous instance is disposed before it is replaced; the null check covers the
            // very first assignment from the constructor.
            customPropertiesViewModel?.Dispose();
            SetValue(ref customPropertiesViewModel, value);
        }
    }
    public bool HasCustomProperties => CustomPropertiesViewModel?.CustomPropertiesContainer?.Properties?.Count > 0;
    /// <summary>
    /// Validity comes from the model, not from the custom properties view model, and defaults to
    /// true without a patch.
    /// </summary>
    public bool IsCustomPropertiesValid => patchModel?.HasValidCustomProperties ?? true;

    // commands
    [RamphastosCommand]
    public void MeasureCommand()
    {
        measureAction?.Invoke();
    }

    [RamphastosCommand]
    public void OnCxfFileLoadAsyncCommand(IList<FileLoadResult> fileLoadResults)
    {
        loadFromCxFAction?.Invoke(fileLoadResults);
    }

    [RamphastosCommand]
    public async Task ImportFromDatabaseCommand()
    {
        if (importFromDatabaseAsyncFunc != null)
        {
            // Nothing follows the await, so resuming off the original context has no effect here.
            await importFromDatabaseAsyncFunc().ConfigureAwait(false);
        }
    }

    [RamphastosCommand]
    public void CieLabDefinitionCommand()
    {
        cieLabDefinitionAction?.Invoke();
    }

    [RamphastosCommand]
    public void ClearPatchCommand()
    {
        clearPatchAction?.Invoke();
    }

    [RamphastosCommand]
    public void SelectPatchGroup(Guid patchGroupOid)
    {
        // An unknown oid is only logged; selection continues with null, which clears the group,
        // sets the type list to null and sets the model's type to null through the branch below.
        var selected = PatchGroup.FromOidOrNull(patchGroupOid);
        if (selected == null)
        {
            logger.ErrorFormat("PatchGroup not found for oid {0}", patchGroupOid);
        }

        if (SelectedPatchGroup == selected)
        {
            // event is triggered twice when changing selection
            // this will turn into a deadlock because of the DynamicFormViewModel.FormDestroy lock on the Formelements
            return;
        }

        SelectedPatchGroup = selected;
        SetPatchTypes(SelectedPatchGroup?.AssociatedPatchTypes);
        
        // A null list or several types clear the selected type so the user must choose one;
        // otherwise the first listed type is selected automatically.
        if (PatchTypes == null || PatchTypes.Count > 1)
        {
            SelectedPatchType = null;
            return;
        }

        SelectPatchType(PatchTypes[0].Oid);   // valid for all points, where type = null
    }    
    
    [RamphastosCommand]
    public void SelectPatchType(Guid patchTypeOid)
    {
        // An unknown oid is logged, and the model's patch type is still set to null.
        var selectedPatchType = PatchType.FromOidOrNull(patchTypeOid);
        if (selectedPatchType == null)
        {
            logger.ErrorFormat("patchType not found for oid {0}", patchTypeOid);
        }

        SelectedPatchType = selectedPatchType;
    }

    //---------------visibility ---------------------------
    
    private bool ShowAllUiParts => jobVisibilitySettings?.ShowAllUiParts ?? false;

    /// <summary>
    /// Missing settings count as ENABLED. ShowAllUiParts forces the button visible whatever its
    /// state.
    /// </summary>
    private GuiElementStateEnum MeasurementButtonVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.CmykPatchDefinitionMeasurementButton ?? GuiElementStateEnum.ENABLED;
    /// <summary>
    /// Example: HIDDEN with ShowAllUiParts false gives false; HIDDEN with ShowAllUiParts true gives
    /// true; no settings gives true.
    /// </summary>
    public bool MeasurementButtonVisible => MeasurementButtonVisibility == GuiElementStateEnum.ENABLED || ShowAllUiParts;
    /// <summary>
    /// This is true only in template mode with the state exactly HIDDEN, regardless of
    /// ShowAllUiParts. A template with ShowAllUiParts can therefore show the button and flag it as
    /// hidden at once. The three button pairs below follow the same rules.
    /// </summary>
    public bool MeasurementButtonHiddenForTemplateStyle => isTemplate && MeasurementButtonVisibility == GuiElementStateEnum.HIDDEN;
    
    private GuiElementStateEnum CxfButtonVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.CmykPatchDefinitionCxFImportButton ?? GuiElementStateEnum.ENABLED;
    public bool CxfButtonVisible => CxfButtonVisibility == GuiElementStateEnum.ENABLED || ShowAllUiParts;
    public bool CxfButtonHiddenForTemplateStyle => isTemplate && CxfButtonVisibility == GuiElementStateEnum.HIDDEN;

    private GuiElementStateEnum DatabaseButtonVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.CmykPatchDefinitionDatabaseImportButton ?? GuiElementStateEnum.ENABLED;
    public bool DataBaseButtonVisible => DatabaseButtonVisibility == GuiElementStateEnum.ENABLED || ShowAllUiParts;
    public bool DatabaseButtonHiddenForTemplateStyle => isTemplate && DatabaseButtonVisibility == GuiElementStateEnum.HIDDEN;
    
    private GuiElementStateEnum CieLabButtonVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.CmykPatchDefinitionCieLabButton ?? GuiElementStateEnum.ENABLED;
    public bool CieLabButtonVisible => CieLabButtonVisibility == GuiElementStateEnum.ENABLED || ShowAllUiParts;
    public bool CieLabButtonHiddenForTemplateStyle => isTemplate && CieLabButtonVisibility == GuiElementStateEnum.HIDDEN;
    
    public void UpdateVisibility(JobVisibilitySettings? newJobVisibilitySettings)
    {
        jobVisibilitySettings = newJobVisibilitySettings;
        // The optional child is given the same settings first so its display flags stay consistent
        // with this panel's buttons.
        OptionalPatchDefinitionViewModel.UpdateVisibility(newJobVisibilitySettings);

        OnPropertyChanged(nameof(MeasurementButtonVisible));
        OnPropertyChanged(nameof(MeasurementButtonHiddenForTemplateStyle));

        OnPropertyChanged(nameof(CxfButtonVisible));
        OnPropertyChanged(nameof(CxfButtonHiddenForTemplateStyle));

        OnPropertyChanged(nameof(DataBaseButtonVisible));
        OnPropertyChanged(nameof(DatabaseButtonHiddenForTemplateStyle));

        OnPropertyChanged(nameof(CieLabButtonVisible));
        OnPropertyChanged(nameof(CieLabButtonHiddenForTemplateStyle));
    }
    
    public void UpdateAttributeSettings(JobAttributeSettings newJobAttributeSettings)
    {
        // The stored value is what the optional child receives on its next Initialize; forwarding
        // it now refreshes that child's decimal counts at once.
        jobAttributeSettings = newJobAttributeSettings;
        OptionalPatchDefinitionViewModel.UpdateAttributeSettings(newJobAttributeSettings);
    }
}

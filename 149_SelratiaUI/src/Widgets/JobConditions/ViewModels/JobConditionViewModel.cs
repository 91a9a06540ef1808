/*
 * Wraps one JobCondition for editing, writing each user change straight into the wrapped condition
 * and raising change notifications so bindings refresh. Initialize must run before any member that
 * touches the condition or the filter. It stores the flags, callbacks and visibility settings,
 * then derives the illuminant/observer, spectrum adjustment mode and spectral range, and builds
 * the filter sub-view-model last. From then on the view-model listens to the shared
 * FilterJobCondition and mirrors its filter, instrument, aperture, default and geometry changes
 * into the condition. UpdateVisibility recomputes the section flags from JobVisibilitySettings,
 * and Dispose unsubscribes and drops the owner callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.JobConditions.Models;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using SpectrumAdjustmentModeEnum=Selratia.Domain.Constants.SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum;

namespace Selratia.Ui.Widgets.JobConditions.ViewModels;

public class JobConditionViewModel : ColibriViewModel, IDisposable
{
    private readonly IColibriLoggerSingleton logger;

    /// <summary>
    /// Owner callbacks set by Initialize; each is handed this instance so the owning list can
    /// remove or reorder it. Dispose nulls them, after which the commands do nothing because they
    /// invoke with ?.
    /// </summary>
    private Action<JobConditionViewModel> deleteConditionAction;
    private Action<JobConditionViewModel> decreaseSequenceIndexAction;
    private Action<JobConditionViewModel> increaseSequenceIndexAction;

    /// <summary>
    /// Public field filled by InitializeIlluminantObserver with a new list copied from the passed
    /// collection; being a field, its change notification is raised by hand there.
    /// </summary>
    public List<StdIlluminantObserver> IlluminantObservers;
    private int illuminantObserverId;

    private SpectrumAdjustmentModeEnum spectrumAdjustmentModeEnum;
    public readonly List<SpectrumAdjustmentMode> SpectrumAdjustmentModes;

    private ColorQualitySpectrumFormat.SpectrumFormatEnum spectrumFormatEnum;

    private string settingsTitle;

    /// <summary>
    /// Only written through SetValue in the DoSaundersonCorrection setter; the getter reads the
    /// condition instead of this field.
    /// </summary>
    private bool doSaundersonCorrection;
    private JobConditionModel jobConditionModel;
    private JobCondition jobCondition;

    private bool singleCondition;
    private bool allowGlossSubtraction;
    private bool isTemplate;
    private bool readOnly;

    private FilterJobConditionViewModel filterJobConditionViewModel;
    private FilterJobCondition filterJobCondition;
    private bool isDefault;

    private bool showSciSceSelection;
    public readonly List<SpecularType> SciSceTypes;
    private string sciSceTypeCode;

    private JobVisibilitySettings jobVisibilitySettings;

    private bool showUseSection;
    private bool showApplySection;

    /// <summary>
    /// Builds the fixed option lists. The adjustment modes are copied into a new list, and the
    /// SCI/SCE choices are just SPIN and SPEX, so Wildcard is never offered to the user.
    /// </summary>
    public JobConditionViewModel(IColibriLoggerSingleton logger, IWhiteLabelService whiteLabelService)
    {
        this.logger = logger;

        SpectrumAdjustmentModes =
            new List<SpectrumAdjustmentMode>(Selratia.Domain.Constants.SpectrumAdjustmentMode.AllSpectrumAdjustmentModes);
        SciSceTypes = new List<SpecularType>
        {
            SpecularType.SPIN,
            SpecularType.SPEX,
        };
        SettingsTitle = whiteLabelService.Whiten(LiteralsResx.Condition);
    }

    /// <summary>
    /// Order matters: jobCondition is assigned before the Initialize helpers, which all read it.
    /// InitializeFilterJobCondition runs last because it ends in UpdateSpecularType, which needs
    /// FilterJobCondition, and it passes IsTemplate on, so IsTemplate must already be set.
    /// </summary>
    public void Initialize(
        bool readOnlyCondition,
        bool readOnlyFilterJobCondition,
        bool anIsTemplateFlag,
        JobCondition aJobCondition,
        JobType jobType,
        IReadOnlyCollection<StdIlluminantObserver> newIlluminantObservers,
        FilterJobCondition newFilterJobCondition,
        Action < JobConditionViewModel> newDeleteConditionAction,
        Action < JobConditionViewModel> newDecreaseSequenceIndexAction,
        Action < JobConditionViewModel> newIncreaseSequenceIndexAction,
        JobAttributeSettings newJobAttributeSettings,
        JobVisibilitySettings newJobVisibilitySetting)
    {
        ReadOnly = readOnlyCondition;
        IsTemplate = anIsTemplateFlag;

        jobCondition = aJobCondition;
        JobConditionModel = new JobConditionModel(jobCondition);
        jobVisibilitySettings = newJobVisibilitySetting;

        deleteConditionAction = newDeleteConditionAction;
        decreaseSequenceIndexAction = newDecreaseSequenceIndexAction;
        increaseSequenceIndexAction = newIncreaseSequenceIndexAction;
        // Whether gloss subtraction may be offered depends only on the job type.
        AllowGlossSubtraction = jobType.GlossSubtractionAllowed();

        InitializeIlluminantObserver(newIlluminantObservers);
        InitializeSpectrumAdjustmentModeEnum();
        InitializeSpectralRange();

        InitializeFilterJobCondition(readOnlyFilterJobCondition, jobType, newFilterJobCondition);
    }

    /// <summary>
    /// The incoming id is resolved with TryFromId. When it resolves, its illuminant and observer
    /// are written to the condition and DisplayName is refreshed. An id that does not resolve is
    /// still stored, but the condition keeps its previous pair.
    /// </summary>
    public int IlluminantObserverId
    {
        get => illuminantObserverId;
        set
        {
            var oldId = StdIlluminantObserver.TryFromId(value);
            if (oldId != null)
            {
                jobCondition.StdIlluminant = oldId.Illuminant;
                jobCondition.StdObserver = oldId.Observer;
                var newId = StdIlluminantObserver.TryFromId(illuminantObserverId);
                OnPropertyChanged(nameof(DisplayName));
            }
            // Runs whether or not the id resolved.
            SetValue(ref illuminantObserverId, value, nameof(IlluminantObserverId));
        }
    }

    /// <summary>
    /// Selects the first entry whose pair matches the condition's current illuminant/observer,
    /// going through the property so the condition is written back. If nothing matches, the
    /// selected id is left as it was.
    /// </summary>
    private void InitializeIlluminantObserver(IEnumerable<StdIlluminantObserver> newIlluminantObservers)
    {
        IlluminantObservers = new List<StdIlluminantObserver>(newIlluminantObservers);
        OnPropertyChanged(nameof(IlluminantObservers));
        foreach (var stdIlluminantObserver in IlluminantObservers)
        {
            if (stdIlluminantObserver == jobCondition.GetStdIlluminantObserver())
            {
                IlluminantObserverId = stdIlluminantObserver.Id;
                return;
            }
        }
    }

    /// <summary>
    /// A null mode on the condition maps to the enum's default value. The property writes back to
    /// the condition only when SetValue reports a change, so a value equal to the field's current
    /// one leaves the condition's SpectrumAdjustmentMode untouched.
    /// </summary>
    private void InitializeSpectrumAdjustmentModeEnum()
    {
        var spectrumAdjustmentModeEnumValue = default(SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum);
        if (jobCondition.SpectrumAdjustmentModeEnum.HasValue)
        {
            spectrumAdjustmentModeEnumValue = jobCondition.SpectrumAdjustmentModeEnum.Value;
        }
        this.SpectrumAdjustmentModeEnum = spectrumAdjustmentModeEnumValue;
    }

    /// <summary>
    /// On a real change, converts the enum to its mode object with GetFromEnum, stores it on the
    /// condition and refreshes DisplayName.
    /// </summary>
    public SpectrumAdjustmentModeEnum SpectrumAdjustmentModeEnum
    {
        get => spectrumAdjustmentModeEnum;

        set
        {
            if (SetValue(ref spectrumAdjustmentModeEnum, value, nameof(SpectrumAdjustmentModeEnum)))
            {
                jobCondition.SpectrumAdjustmentMode =
                    SpectrumAdjustmentMode.GetFromEnum(this.SpectrumAdjustmentModeEnum);
                OnPropertyChanged(nameof(DisplayName));
            }
        }
    }

    /// <summary>
    /// On a change, the enum is cast to int and looked up. An unknown value falls back to
    /// NewDefaultMaxRange, so the condition always receives some format. DisplayName is not raised
    /// here.
    /// </summary>
    public ColorQualitySpectrumFormat.SpectrumFormatEnum SpectrumFormatEnum
    {
        get => this.spectrumFormatEnum;

        set
        {
            if (this.SetValue(ref this.spectrumFormatEnum, value, nameof(this.SpectrumFormatEnum)))
            {
                jobCondition.SpectrumFormat = ColorQualitySpectrumFormat.GetSpectrumFormatByEnumOrDefault(
                    (int)this.SpectrumFormatEnum,
                    ColorQualitySpectrumFormat.NewDefaultMaxRange);
            }
        }
    }

    /// <summary>
    /// Each read returns the static ForUserSelection array of SpectrumFormat.
    /// </summary>
    public SpectrumFormat[] SpectrumFormats => SpectrumFormat.ForUserSelection;


    /// <summary>
    /// A condition with no spectral format starts at the NewDefaultMaxRange enum, and the setter
    /// then writes that format to the condition.
    /// </summary>
    private void InitializeSpectralRange()
    {
        this.SpectrumFormatEnum = jobCondition.SpectrumFormatEnum ??
                                  ColorQualitySpectrumFormat.NewDefaultMaxRange.Enum;
    }

    public string SettingsTitle
    {
        get => this.settingsTitle;
        set => this.SetValue(ref this.settingsTitle, value, nameof(this.SettingsTitle));
    }

    /// <summary>
    /// The edited condition's display name; the setters that change what it is built from raise
    /// its change.
    /// </summary>
    public string DisplayName => jobCondition.DisplayName;

    /// <summary>
    /// Read from the static context on every get; nothing here raises a change when it flips.
    /// </summary>
    public bool IsGlobalSettingsContextActive => GlobalSettingsContext.GlobalSettingsContextActive;

    /// <summary>
    /// A null ApplySaunderson on the condition reads as false. The setter writes both the backing
    /// field and the condition.
    /// </summary>
    public bool DoSaundersonCorrection
    {
        get => jobCondition.ApplySaunderson ?? false;
        set
        {
            SetValue(ref doSaundersonCorrection, value, nameof(DoSaundersonCorrection));
            jobCondition.ApplySaunderson = value;
        }
    }

    public JobConditionModel JobConditionModel
    {
        get => jobConditionModel;
        private set
        {
            this.SetValue(ref jobConditionModel, value, nameof(this.JobConditionModel));
        }
    }

    public bool SingleCondition
    {
        get => this.singleCondition;
        set
        {
            this.SetValue(ref this.singleCondition, value, nameof(this.SingleCondition));
        }
    }

    public bool AllowGlossSubtraction
    {
        get => this.allowGlossSubtraction;
        private set
        {
            this.SetValue(ref this.allowGlossSubtraction, value, nameof(this.AllowGlossSubtraction));
        }
    }

    public bool IsTemplate
    {
        get => this.isTemplate;
        private set
        {
            this.SetValue(ref this.isTemplate, value, nameof(this.IsTemplate));
        }
    }

    public bool ReadOnly
    {
        get => readOnly;
        private set
        {
            SetValue(ref readOnly, value, nameof(ReadOnly));
        }
    }

    /// <summary>
    /// A null sequence reads as 0. The setter writes only the condition and raises no notification.
    /// </summary>
    [RamphastosForFilter]
    public int Sequence
    {
        get => jobCondition.Sequence ?? 0;
        set
        {
            jobCondition.Sequence = value;
        }
    }


    /// <summary>
    /// Unsubscribes first so the shared FilterJobCondition stops holding this instance through its
    /// handler. FilterJobCondition is dereferenced here, so Initialize must have run before
    /// Dispose.
    /// </summary>
    public void Dispose()
    {
        DisposeFilterJobCondition();
        deleteConditionAction = null;
        decreaseSequenceIndexAction = null;
        increaseSequenceIndexAction = null;
    }

    /// <summary>
    /// Any exception from the owner's callback is caught, shown and logged with the command name,
    /// so it never escapes the UI command.
    /// </summary>
    [RamphastosCommand]
    public void DeleteCondition()
    {
        try
        {
            deleteConditionAction?.Invoke(this);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Widgets, nameof(DeleteCondition));
        }
    }

    [RamphastosCommand]
    public void MoveUp()
    {
        try
        {
            // Moving up means the owner lowers this condition's sequence index.
            this.decreaseSequenceIndexAction?.Invoke(this);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Widgets, nameof(MoveUp));
        }
    }

    [RamphastosCommand]
    public void MoveDown()
    {
        try
        {
            // Moving down means the owner raises this condition's sequence index.
            this.increaseSequenceIndexAction?.Invoke(this);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Widgets, nameof(MoveDown));
        }
    }

    public FilterJobConditionViewModel FilterJobConditionViewModel
    {
        get => filterJobConditionViewModel;
        private set => SetValue(ref filterJobConditionViewModel, value, nameof(FilterJobConditionViewModel));
    }

    public FilterJobCondition FilterJobCondition
    {
        get => filterJobCondition;
        private set => SetValue(ref filterJobCondition, value, nameof(FilterJobCondition));
    }

    /// <summary>
    /// The sub-view-model and this view-model receive the same FilterJobCondition object, so edits
    /// in the filter panel reach this view-model through the subscription below. UpdateIsDefault
    /// and InitializeSciSce read FilterJobCondition, so they must come after it is assigned.
    /// </summary>
    private void InitializeFilterJobCondition(
        bool readOnlyFilterJobCondition,
        JobType jobType,
        FilterJobCondition newFilterJobCondition)
    {
        FilterJobConditionViewModel = new FilterJobConditionViewModel(
            readOnlyFilterJobCondition,
            jobType,
            newFilterJobCondition);
        FilterJobConditionViewModel.Initialize(IsTemplate);

        FilterJobCondition = newFilterJobCondition;
        FilterJobCondition.PropertyChanged += this.FilterJobConditionOnPropertyChanged;
        UpdateIsDefault();
        InitializeSciSce();
    }

    private void DisposeFilterJobCondition()
    {
        FilterJobCondition.PropertyChanged -= this.FilterJobConditionOnPropertyChanged;
        FilterJobConditionViewModel = null;
        FilterJobCondition = null;
    }

    /// <summary>
    /// Mirrors shared-filter edits into the condition. Filter type and specular geometry affect the
    /// display name, so they refresh DisplayName; instrument and aperture are copied silently. A
    /// DefaultConditionOid change recomputes IsDefault, which clears this row's flag when another
    /// condition becomes the default.
    /// </summary>
    private void FilterJobConditionOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(Models.FilterJobCondition.FilterTypeId):
                jobCondition.ColorQualityFilterType = ColorQualityFilterType.FromId(FilterJobCondition.FilterTypeId);
                OnPropertyChanged(nameof(DisplayName));
                break;
            case nameof(Models.FilterJobCondition.InstrumentId):
                jobCondition.InstrumentTypeId = FilterJobCondition.InstrumentId;
                break;
            case nameof(Models.FilterJobCondition.InstrumentSerialNumber):
                jobCondition.InstrumentSerialNumber = FilterJobCondition.InstrumentSerialNumber;
                break;
            case nameof(Models.FilterJobCondition.Aperture):
                jobCondition.Aperture = FilterJobCondition.Aperture;
                break;
            case nameof(Models.FilterJobCondition.DefaultConditionOid):
                UpdateIsDefault();
                break;
            case nameof(Models.FilterJobCondition.SpecularGeometryTypeCode):
                UpdateSpecularType();
                OnPropertyChanged(nameof(DisplayName));
                break;
        }
    }

    /// <summary>
    /// This row is the default exactly when the filter's default Oid equals this condition's Oid.
    /// </summary>
    private void UpdateIsDefault()
    {
        IsDefault = FilterJobCondition.DefaultConditionOid == jobCondition.Oid;
    }

    /// <summary>
    /// Only switching to true writes to the shared filter; setting false leaves DefaultConditionOid
    /// alone. Example: rows A and B share a filter and A is the default. When B is checked, the
    /// filter's DefaultConditionOid becomes B's Oid. When the filter raises that change, A's
    /// handler recomputes A to false and B's stays true.
    /// </summary>
    public bool IsDefault
    {
        get => isDefault;
        set
        {
            if (!SetValue(ref isDefault, value, nameof(IsDefault)))
            {
                return;
            }

            if (isDefault)
            {
                FilterJobCondition.DefaultConditionOid = jobCondition.Oid;
            }
        }
    }

    /// <summary>
    /// Set only by UpdateSpecularType, true just for the combined D8 SCI/SCE geometry.
    /// </summary>
    public bool ShowSciSceSelection
    {
        get => showSciSceSelection;
        private set =>
            this.SetValue(ref this.showSciSceSelection, value, nameof(this.ShowSciSceSelection));
    }

    /// <summary>
    /// Recomputes the condition's specular type only when the code actually changes.
    /// </summary>
    public string SciSceTypeCode
    {
        get => sciSceTypeCode;
        set
        {
            if (this.SetValue(ref this.sciSceTypeCode, value, nameof(this.SciSceTypeCode)))
            {
                UpdateSpecularType();
            }
        }
    }

    /// <summary>
    /// Starts the toggle from the condition's current specular type. A Wildcard is replaced by SPEX
    /// because the toggle only offers SPIN and SPEX. UpdateSpecularType is then called directly,
    /// since the setter skips it when SetValue sees no change.
    /// </summary>
    private void InitializeSciSce()
    {
        SciSceTypeCode = FactsConditionExtension.SpecularType(jobCondition).SpecularTypeCode;
        if (jobCondition.SpecularType == SpecularType.Wildcard)
        {
            SciSceTypeCode = SpecularType.SPEX.SpecularTypeCode;
        }
        UpdateSpecularType();
    }


    /// <summary>
    /// Unknown geometry codes fall back through FromCodeOrDefault, and the geometry type is always
    /// written to the condition. For D8SciSce the toggle is shown and the user's SCI/SCE choice
    /// decides the specular type; a Wildcard there is logged but still stored. Any other geometry
    /// hides the toggle and takes its fixed specular type, so the user's choice is ignored.
    /// </summary>
    private void UpdateSpecularType()
    {
        var specularGeometry = SpecularGeometryType.FromCodeOrDefault(FilterJobCondition.SpecularGeometryTypeCode);
        jobCondition.GeometryType = specularGeometry.GetGeometryType();
        SpecularType specularType;
        if (specularGeometry == SpecularGeometryType.D8SciSce)
        {
            // Show Sci SCE Toggle, and get selection from it
            ShowSciSceSelection = true;
            specularType = SpecularType.GetSpecularTypeByCode(SciSceTypeCode);
            if (specularType == SpecularType.Wildcard)
            {
                logger.Error("Unexpected specular type for combined sci sce Geometry.");
            }
        }
        else
        {
            ShowSciSceSelection = false;
            specularType = specularGeometry.GetSpecularType();
        }

        jobCondition.SpecularType = specularType;
    }

    /// <summary>
    /// With no visibility settings, every part reads as DISABLED and ShowAllUiParts reads as false.
    /// Where ShowAllUiParts is true, it overrides the individual states.
    /// </summary>
    public bool ShowAllUiParts => this.jobVisibilitySettings?.ShowAllUiParts ?? false;

    public GuiElementStateEnum GeometryVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.Geometry ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum IlluminantObserverVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.IlluminantObserver ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum SpectralRangeVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.SpectralRange ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum AngleVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.Angle ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum GlossSubtractionStandardVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.GlossSubstractionStandard ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum GlossSubtractionSampleVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.GlossSubstractionSample ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum InstrumentFactorVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.InstrumentFactor ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum InstrumentOffsetVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.InstrumentOffset ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum SmartmatchVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.Smartmatch ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum SaundersonCorrectionVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.SaundersonCorrection ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum ConditionNameVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.ConditionName ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum DefaultConditionVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.DefaultCondition ?? GuiElementStateEnum.DISABLED;

    public GuiElementStateEnum AddRemoveConditionsVisibility =>
        this.jobVisibilitySettings?.JobVisibilityConditionSettings?.AddRemoveConditions ?? GuiElementStateEnum.DISABLED;

    public bool ShowUseSection
    {
        get => showUseSection;
        private set => SetValue(ref showUseSection, value, nameof(ShowUseSection));
    }

    public bool ShowApplySection
    {
        get => showApplySection;
        private set => SetValue(ref showApplySection, value, nameof(ShowApplySection));
    }


    /// <summary>
    /// The geometry section appears only while the SCI/SCE toggle is shown, and then still needs
    /// ShowAllUiParts or a non-DISABLED state.
    /// </summary>
    public bool ShowGeometryVisibilitySection=>
        ShowSciSceSelection && (ShowAllUiParts || GeometryVisibility != GuiElementStateEnum.DISABLED);

    public bool ShowIlluminantObserverSection =>
        ShowAllUiParts || IlluminantObserverVisibility != GuiElementStateEnum.DISABLED;

    public bool ShowSpectralRangeSection =>
        ShowAllUiParts || SpectralRangeVisibility != GuiElementStateEnum.DISABLED;

    /// <summary>
    /// Needs a multi-angle filter; a null FilterJobCondition counts as not multi-angle.
    /// </summary>
    public bool ShowAngleSection => FilterJobCondition?.IsMultiAngle == true &&
                                    (ShowAllUiParts || AngleVisibility != GuiElementStateEnum.DISABLED);

    public bool ShowGlossSubtractionStandardSection =>
        ShowAllUiParts || GlossSubtractionStandardVisibility != GuiElementStateEnum.DISABLED;

    public bool ShowGlossSubtractionSampleSection =>
        ShowAllUiParts || GlossSubtractionSampleVisibility != GuiElementStateEnum.DISABLED;

    public bool ShowInstrumentFactorSection =>
        ShowAllUiParts || InstrumentFactorVisibility != GuiElementStateEnum.DISABLED;

    public bool ShowInstrumentOffsetSection =>
        ShowAllUiParts || InstrumentOffsetVisibility != GuiElementStateEnum.DISABLED;

    public bool ShowSmartmatchSection =>
        ShowAllUiParts || SmartmatchVisibility != GuiElementStateEnum.DISABLED;

    public bool ShowSaundersonCorrectionSection =>
        ShowAllUiParts || SaundersonCorrectionVisibility != GuiElementStateEnum.DISABLED;

    /// <summary>
    /// Replaces the stored settings and then refreshes every derived flag.
    /// </summary>
    public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
    {
        this.jobVisibilitySettings = newJobVisibilitySettings;
        UpdateVisibility();
    }

    /// <summary>
    /// The section and visibility getters are computed, so their notifications are raised by hand
    /// here. The two stored summary flags are then recalculated from the fresh getters.
    /// </summary>
    private void UpdateVisibility()
    {
        OnPropertyChanged(nameof(ShowGeometryVisibilitySection));
        OnPropertyChanged(nameof(ShowIlluminantObserverSection));
        OnPropertyChanged(nameof(ShowSpectralRangeSection));
        OnPropertyChanged(nameof(ShowAngleSection));
        OnPropertyChanged(nameof(ShowGlossSubtractionStandardSection));
        OnPropertyChanged(nameof(ShowGlossSubtractionSampleSection));
        OnPropertyChanged(nameof(ShowInstrumentFactorSection));
        OnPropertyChanged(nameof(ShowInstrumentOffsetSection));
        OnPropertyChanged(nameof(ShowSmartmatchSection));
        OnPropertyChanged(nameof(ShowSaundersonCorrectionSection));
        

        OnPropertyChanged(nameof(GeometryVisibility));
        OnPropertyChanged(nameof(IlluminantObserverVisibility));
        OnPropertyChanged(nameof(SpectralRangeVisibility));
        OnPropertyChanged(nameof(AngleVisibility));
        OnPropertyChanged(nameof(GlossSubtractionStandardVisibility));
        OnPropertyChanged(nameof(GlossSubtractionSampleVisibility));
        OnPropertyChanged(nameof(InstrumentFactorVisibility));
        OnPropertyChanged(nameof(InstrumentOffsetVisibility));
        OnPropertyChanged(nameof(SmartmatchVisibility));
        OnPropertyChanged(nameof(SaundersonCorrectionVisibility));
        OnPropertyChanged(nameof(ConditionNameVisibility));
        OnPropertyChanged(nameof(DefaultConditionVisibility));
        OnPropertyChanged(nameof(AddRemoveConditionsVisibility));
        
        // The Use section is shown when any of geometry, illuminant/observer, spectral range or
        // angle is shown.
        this.ShowUseSection = this.ShowGeometryVisibilitySection ||
                              this.ShowIlluminantObserverSection ||
                              this.ShowSpectralRangeSection ||
                              this.ShowAngleSection;

        // The Apply section is shown when any of the gloss, instrument factor/offset, smartmatch
        // or Saunderson sections is shown.
        this.ShowApplySection = this.ShowGlossSubtractionStandardSection ||
                                this.ShowGlossSubtractionSampleSection ||
                                this.ShowInstrumentFactorSection ||
                                this.ShowInstrumentOffsetSection ||
                                this.ShowSmartmatchSection ||
                                this.ShowSmartmatchSection ||
                                this.ShowSaundersonCorrectionSection;

        // Forwards the same settings to the filter sub-view-model; the ?. covers the null left by
        // Dispose.
        this.FilterJobConditionViewModel?.UpdateVisibility(this.jobVisibilitySettings);
        OnPropertyChanged(nameof(ShowAllUiParts));
    }
}

/*
 * Exposes a patch's optional numeric fields and its name for binding, reading and writing straight
 * through to a patch model shared with the owner. Getters tolerate a missing model by yielding
 * null or false. Setters dereference it, so Initialize with a non-null model must come first.
 * Display flags combine "model has the value" with job visibility settings, and decimal counts
 * come from job attribute settings with a fallback of 2. Nothing here observes the model or the
 * settings, so the owner calls UpdateUi, UpdateVisibility or UpdateAttributeSettings to raise
 * change notifications after changing them.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition.ViewModels;

public class OptionalPatchDefinitionViewModel : ColibriViewModel
{
    private JobVisibilitySettings? jobVisibilitySettings;
    private JobAttributeSettings? jobAttributeSettings;

    private IPatchModel? patchModel;

    public void Initialize(IPatchModel? aPatchModel, JobAttributeSettings newJobAttributeSettings, JobVisibilitySettings? newJobVisibilitySettings)
    {
        // The model is shared by reference with the parent view model, which reinitializes this
        // child whenever the patch or its type changes.
        patchModel = aPatchModel;
        jobAttributeSettings = newJobAttributeSettings;
        jobVisibilitySettings = newJobVisibilitySettings;

        // Initialize raises only the value and display notifications; the decimal counts are
        // refreshed through UpdateAttributeSettings.
        UpdateUi();
        UpdateVisibility(newJobVisibilitySettings);
    }

    public void UpdateUi()
    {
        OnPropertyChanged(nameof(HasManualDensity));
        OnPropertyChanged(nameof(ManualDensity));
        OnPropertyChanged(nameof(HasManualDensityLambdaMax));
        OnPropertyChanged(nameof(ManualDensityLambdaMax));
        OnPropertyChanged(nameof(DisplayNominalTvi));
        OnPropertyChanged(nameof(NominalTvi));
        OnPropertyChanged(nameof(DisplayNominalSctv));
        OnPropertyChanged(nameof(NominalSctv));
        OnPropertyChanged(nameof(Name));
    }

    public bool HasManualDensity => patchModel?.HasManualDensity() ?? false;
    public double? ManualDensity
    {
        get => patchModel?.ManualDensity;
        // Assigning while no model is set throws a NullReferenceException instead of being
        // ignored.
        set => patchModel!.ManualDensity = value;
    }

    public bool HasManualDensityLambdaMax => patchModel?.HasManualDensityLambdaMax() ?? false;
    public double? ManualDensityLambdaMax
    {
        get => patchModel?.ManualDensityLambdaMax;
        set => patchModel!.ManualDensityLambdaMax = value;
    }

    private bool HasNominalTvi => patchModel?.HasNominalTvi() ?? false;
    /// <summary>
    /// Missing visibility settings or target settings count as ENABLED, and any other state hides
    /// the field. Example: a model with a nominal TVI and no settings gives DisplayNominalTvi true;
    /// with the setting HIDDEN it gives false.
    /// </summary>
    private GuiElementStateEnum NominalTviVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.NominalTvi ?? GuiElementStateEnum.ENABLED;
    public bool DisplayNominalTvi => HasNominalTvi && NominalTviVisibility == GuiElementStateEnum.ENABLED;
    public double? NominalTvi
    {
        get => patchModel?.NominalTvi;
        set => patchModel!.NominalTvi = value;
    }

    private bool HasNominalSctv => patchModel?.HasNominalSctv() ?? false;
    private GuiElementStateEnum NominalSctvVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.NominalSctv ?? GuiElementStateEnum.ENABLED;
    public bool DisplayNominalSctv => HasNominalSctv && NominalSctvVisibility == GuiElementStateEnum.ENABLED;
    public double? NominalSctv
    {
        get => patchModel?.NominalSctv;
        set => patchModel!.NominalSctv = value;
    }

    public string? Name
    {
        get => patchModel?.Name;
        set => patchModel!.Name = value;
    }

    /// <summary>
    /// Only the four decimal-count properties depend on the attribute settings, so only they are
    /// re-raised.
    /// </summary>
    public void UpdateAttributeSettings(JobAttributeSettings newJobAttributeSettings)
    {
        jobAttributeSettings = newJobAttributeSettings;
        OnPropertyChanged(nameof(NumDecimalsNominalTvi));
        OnPropertyChanged(nameof(NumDecimalsManualDensity));
        OnPropertyChanged(nameof(NumDecimalsManualDensityLambdaMax));
        OnPropertyChanged(nameof(NumDecimalsNominalSctv));
    }
    
    /// <summary>
    /// The display flags read this field on every get, so replacing it and re-raising them is
    /// enough to refresh the view.
    /// </summary>
    public void UpdateVisibility(JobVisibilitySettings? newJobVisibilitySettings)
    {
        jobVisibilitySettings = newJobVisibilitySettings;
        OnPropertyChanged(nameof(DisplayNominalTvi));
        OnPropertyChanged(nameof(DisplayNominalSctv));
    }
    
    /// <summary>
    /// The fallback of 2 applies whenever the chain yields null: no settings, no configuration for
    /// the attribute type, or parameters of another type. Otherwise the parameter object supplies
    /// the count. Each of the four properties repeats this pattern with its own attribute type and
    /// parameter class.
    /// </summary>
    public int NumDecimalsNominalTvi => (jobAttributeSettings?.GetConfiguration(LimitIdentifier.DeltaToneValueIncrease.AttributeType)?.Parameters as Domain.Attributes.AttributeImplementation.Parameters.ParameterDeltaTvi)?.GetNumDecimalsForNominalTviOrDefault() ?? 2;
    public int NumDecimalsManualDensity => (jobAttributeSettings?.GetConfiguration(LimitIdentifier.DeltaDensity.AttributeType)?.Parameters as Domain.Attributes.AttributeImplementation.Parameters.ParameterDeltaDensity)?.GetNumDecimalsForManualDensityOrDefault() ?? 2;
    public int NumDecimalsManualDensityLambdaMax => (jobAttributeSettings?.GetConfiguration(LimitIdentifier.DeltaDensityLambdaMax.AttributeType)?.Parameters as Domain.Attributes.AttributeImplementation.Parameters.ParameterDeltaDensityLambdaMax)?.GetNumDecimalsForManualDensityOrDefault() ?? 2;
    public int NumDecimalsNominalSctv => (jobAttributeSettings?.GetConfiguration(LimitIdentifier.SpotColorToneValue.AttributeType)?.Parameters as Domain.Attributes.AttributeImplementation.Parameters.ParameterSctv)?.GetNumDecimalsForNominalSctvOrDefault() ?? 2;
}

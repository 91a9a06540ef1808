/*
 * Holds the state a filter job condition widget binds to: the condition itself, read-only and
 * template flags, and the geometry and instrument types offered for selection. Whether each
 * sub-part is shown is read from the current JobVisibilitySettings, and each getter falls back to
 * hidden when no settings are present. UpdateVisibility stores new settings, recomputes
 * ShowContent and raises change notifications for the derived properties.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using ObriLin.Core;
using Selratia.Ui.Widgets.JobConditions.Models;

namespace Selratia.Ui.Widgets.JobConditions.ViewModels;

public class FilterJobConditionViewModel : RamphastosViewModel
{
    public readonly List<SpecularGeometryType> SpecularGeometryTypes;
    public readonly List<InstrumentType> InstrumentTypes;
    private bool isTemplate;
    private FilterJobCondition filterJobCondition;
    private bool readOnly;
    /// <summary>
    /// Null until UpdateVisibility is first called; every visibility getter reads through it.
    /// </summary>
    private JobVisibilitySettings jobVisibilitySettings;
    private bool showContent;

    public FilterJobConditionViewModel(bool readOnly, JobType jobType, FilterJobCondition jobFilterJobCondition)
    {
        ReadOnly = readOnly;
        FilterJobCondition = jobFilterJobCondition;
        // The allowed types are copied into a new list, so this list is owned by this view model.
        SpecularGeometryTypes = new List<SpecularGeometryType>(jobType.AllowedGeometryTypes());
        InstrumentTypes = InstrumentType.ForUserSelection;
    }

    /// <summary>
    /// Called separately after construction; until then IsTemplate stays false.
    /// </summary>
    public void Initialize(bool anIsTemplateFlag)
    {
        IsTemplate = anIsTemplateFlag;
    }

    public bool IsTemplate
    {
        get => isTemplate;
        private set => SetValue(ref isTemplate, value);
    }

    public FilterJobCondition FilterJobCondition
    {
        get => filterJobCondition;
        private set => SetValue(ref filterJobCondition, value);
    }

    public bool ReadOnly
    {
        get => readOnly;
        private set => SetValue(ref readOnly, value);
    }

    public bool ShowAllUiParts
    {
        // Has no setter, so a change here is only announced by UpdateVisibility.
        get => jobVisibilitySettings?.ShowAllUiParts ?? false;
    }

    public bool ShowContent
    {
        get => showContent;
        private set => SetValue(ref showContent, value);
    }

    public GuiElementStateEnum GeometryVisibility
    {
        get => jobVisibilitySettings?.JobVisibilityConditionSettings?.Geometry ?? GuiElementStateEnum.HIDDEN;
    }

    public GuiElementStateEnum MeasuringModeVisibility
    {
        get => jobVisibilitySettings?.JobVisibilityConditionSettings?.MeasuringMode ?? GuiElementStateEnum.HIDDEN;
    }

    public GuiElementStateEnum ModelVisibility
    {
        get => jobVisibilitySettings?.JobVisibilityConditionSettings?.Model ?? GuiElementStateEnum.HIDDEN;
    }

    public GuiElementStateEnum SerialNumberVisibility
    {
        get => jobVisibilitySettings?.JobVisibilityConditionSettings?.SerialNumber ?? GuiElementStateEnum.HIDDEN;
    }

    public GuiElementStateEnum ApertureVisibility
    {
        get => jobVisibilitySettings?.JobVisibilityConditionSettings?.Aperture ?? GuiElementStateEnum.HIDDEN;
    }

    public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
    {
        jobVisibilitySettings = newJobVisibilitySettings;
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        // With settings where ShowAllUiParts is false and only Aperture is not HIDDEN, ShowContent
        // is true; with null settings every term is false or HIDDEN, so it is false.
        ShowContent = ShowAllUiParts ||
                      GeometryVisibility != GuiElementStateEnum.HIDDEN ||
                      MeasuringModeVisibility != GuiElementStateEnum.HIDDEN ||
                      ModelVisibility != GuiElementStateEnum.HIDDEN ||
                      SerialNumberVisibility != GuiElementStateEnum.HIDDEN ||
                      ApertureVisibility != GuiElementStateEnum.HIDDEN;

        // The visibility properties are computed from the settings and have no setters, so they
        // must be announced here for bound views to reread them.
        OnPropertyChanged(nameof(GeometryVisibility));
        OnPropertyChanged(nameof(GeometryVisibility));
        OnPropertyChanged(nameof(MeasuringModeVisibility));
        OnPropertyChanged(nameof(ModelVisibility));
        OnPropertyChanged(nameof(SerialNumberVisibility));
        OnPropertyChanged(nameof(ApertureVisibility));
        OnPropertyChanged(nameof(ShowAllUiParts));
    }
}

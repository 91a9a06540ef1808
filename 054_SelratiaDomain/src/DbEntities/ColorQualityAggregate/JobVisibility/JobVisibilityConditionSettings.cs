/*
 * Holds one display state for each limit control and each condition control. Every field starts
 * ENABLED except the condition name, which starts DISABLED, and aperture, which starts unset. Each
 * property reads its field and writes through SetValue from ModelBase, but the ConditionName
 * setter never stores ENABLED and the Aperture getter fills in ENABLED when unset. GetCopyOrCreate
 * builds a new instance and copies each property through the setters, so the same rules apply to
 * the copy. SetAllLimits and SetAllConditions each push one state into their own group of
 * properties.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

public class JobVisibilityConditionSettings : ModelBase {
  /// <summary>
  /// The four limit fields are the group SetAllLimits writes; the fields from conditionName down to
  /// resetButton are the group SetAllConditions writes.
  /// </summary>
  private GuiElementStateEnum addRemoveLimits = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum limitActive = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum limitRange = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum limitPenaltyScore = GuiElementStateEnum.ENABLED;

  /// <summary>
  /// Starts DISABLED to agree with the ConditionName setter, which never stores ENABLED; a field
  /// initializer does not pass through that setter.
  /// </summary>
  private GuiElementStateEnum conditionName = GuiElementStateEnum.DISABLED;
  private GuiElementStateEnum defaultCondition = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum addRemoveConditions = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum geometry = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum measuringMode = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum model = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum serialNumber = GuiElementStateEnum.ENABLED;
  /// <summary>
  /// Left null here; the Aperture getter replaces null with ENABLED the first time the property is
  /// read.
  /// </summary>
  private GuiElementStateEnum? aperture;
  private GuiElementStateEnum illuminantObserver = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum spectralRange = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum angle = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum smartmatch = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum saundersonCorrection = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum glossSubstractionStandard = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum glossSubstractionSample = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum instrumentFactor = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum instrumentOffset = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum resetButton = GuiElementStateEnum.ENABLED;

  [ModelProperty(PropertyAlias = "AdReLi")]
  public GuiElementStateEnum AddRemoveLimits { get => addRemoveLimits; set => SetValue(ref addRemoveLimits, value); }

  [ModelProperty(PropertyAlias = "LiAc")]
  public GuiElementStateEnum LimitActive { get => limitActive; set => SetValue(ref limitActive, value); }

  [ModelProperty(PropertyAlias = "LiRa")]
  public GuiElementStateEnum LimitRange { get => limitRange; set => SetValue(ref limitRange, value); }

  [ModelProperty(PropertyAlias = "LiPeSc")]
  public GuiElementStateEnum LimitPenaltyScore { get => limitPenaltyScore; set => SetValue(ref limitPenaltyScore, value); }

  [ModelProperty(PropertyAlias = "CoNa")]
  public GuiElementStateEnum ConditionName {
    get => conditionName;

    // The value is changed before it reaches SetValue, so a request for ENABLED is stored as
    // DISABLED, while DISABLED, HIDDEN and any other value are stored as given.
    set {
      if (value == GuiElementStateEnum.ENABLED) {
        //As ConditionName has always to be Readonly or Invisible
        value = GuiElementStateEnum.DISABLED;
      }

      SetValue(ref conditionName, value);
    }
  }

  [ModelProperty(PropertyAlias = "DeCo")]
  public GuiElementStateEnum DefaultCondition { get => defaultCondition; set => SetValue(ref defaultCondition, value); }

  [ModelProperty(PropertyAlias = "AdReCo")]
  public GuiElementStateEnum AddRemoveConditions { get => addRemoveConditions; set => SetValue(ref addRemoveConditions, value); }

  [ModelProperty(PropertyAlias = "Ge")]
  public GuiElementStateEnum Geometry { get => geometry; set => SetValue(ref geometry, value); }

  [ModelProperty(PropertyAlias = "MeMo")]
  public GuiElementStateEnum MeasuringMode { get => measuringMode; set => SetValue(ref measuringMode, value); }

  [ModelProperty(PropertyAlias = "Mo")]
  public GuiElementStateEnum Model { get => model; set => SetValue(ref model, value); }

  [ModelProperty(PropertyAlias = "SeNu")]
  public GuiElementStateEnum SerialNumber { get => serialNumber; set => SetValue(ref serialNumber, value); }

  /// <summary>
  /// The getter uses ??=, so reading the property writes ENABLED straight into the field without
  /// going through SetValue, and after any read the field is no longer null. A null assigned
  /// through the setter is stored, but it turns back into ENABLED on the next read.
  /// </summary>
  [ModelProperty(PropertyAlias = "Ap")]
  public GuiElementStateEnum? Aperture { get => aperture ??= GuiElementStateEnum.ENABLED; set => SetValue(ref aperture, value); }

  [ModelProperty(PropertyAlias = "IlOb")]
  public GuiElementStateEnum IlluminantObserver { get => illuminantObserver; set => SetValue(ref illuminantObserver, value); }

  [ModelProperty(PropertyAlias = "SpRa")]
  public GuiElementStateEnum SpectralRange { get => spectralRange; set => SetValue(ref spectralRange, value); }

  [ModelProperty(PropertyAlias = "An")]
  public GuiElementStateEnum Angle { get => angle; set => SetValue(ref angle, value); }

  [ModelProperty(PropertyAlias = "Sm")]
  public GuiElementStateEnum Smartmatch { get => smartmatch; set => SetValue(ref smartmatch, value); }

  [ModelProperty(PropertyAlias = "SaCo")]
  public GuiElementStateEnum SaundersonCorrection { get => saundersonCorrection; set => SetValue(ref saundersonCorrection, value); }

  [ModelProperty(PropertyAlias = "GlSuSt")]
  public GuiElementStateEnum GlossSubstractionStandard { get => glossSubstractionStandard; set => SetValue(ref glossSubstractionStandard, value); }

  [ModelProperty(PropertyAlias = "GlSuSa")]
  public GuiElementStateEnum GlossSubstractionSample { get => glossSubstractionSample; set => SetValue(ref glossSubstractionSample, value); }

  [ModelProperty(PropertyAlias = "InFa")]
  public GuiElementStateEnum InstrumentFactor { get => instrumentFactor; set => SetValue(ref instrumentFactor, value); }

  [ModelProperty(PropertyAlias = "InOf")]
  public GuiElementStateEnum InstrumentOffset { get => instrumentOffset; set => SetValue(ref instrumentOffset, value); }

  [ModelProperty(PropertyAlias = "ReBu")]
  public GuiElementStateEnum ResetButton { get => resetButton; set => SetValue(ref resetButton, value); }

  /// <summary>
  /// Always returns a new instance. With a null argument it keeps the field defaults: ENABLED
  /// almost everywhere, DISABLED for ConditionName and unset for Aperture. With a source, each
  /// value is read through its getter and written through its setter, so ConditionName is checked
  /// again. Aperture arrives as ENABLED whenever the source field was null, and reading it also
  /// fills in the source's own field.
  /// </summary>
  public static JobVisibilityConditionSettings GetCopyOrCreate(JobVisibilityConditionSettings jobVisibilityConditionSettings) {
    JobVisibilityConditionSettings targetGuiElementState = new JobVisibilityConditionSettings();
    if (jobVisibilityConditionSettings != null) {
      // The copied values are enums, which are value types, so later changes to either instance do
      // not affect the other.
      targetGuiElementState.AddRemoveLimits = jobVisibilityConditionSettings.AddRemoveLimits;
      targetGuiElementState.LimitActive = jobVisibilityConditionSettings.LimitActive;
      targetGuiElementState.LimitRange = jobVisibilityConditionSettings.LimitRange;
      targetGuiElementState.LimitPenaltyScore = jobVisibilityConditionSettings.LimitPenaltyScore;
      targetGuiElementState.ConditionName = jobVisibilityConditionSettings.ConditionName;
      targetGuiElementState.DefaultCondition = jobVisibilityConditionSettings.DefaultCondition;
      targetGuiElementState.AddRemoveConditions = jobVisibilityConditionSettings.AddRemoveConditions;
      targetGuiElementState.Geometry = jobVisibilityConditionSettings.Geometry;
      targetGuiElementState.MeasuringMode = jobVisibilityConditionSettings.MeasuringMode;
      targetGuiElementState.Model = jobVisibilityConditionSettings.Model;
      targetGuiElementState.SerialNumber = jobVisibilityConditionSettings.SerialNumber;
      targetGuiElementState.Aperture = jobVisibilityConditionSettings.Aperture;
      targetGuiElementState.IlluminantObserver = jobVisibilityConditionSettings.IlluminantObserver;
      targetGuiElementState.SpectralRange = jobVisibilityConditionSettings.SpectralRange;
      targetGuiElementState.Angle = jobVisibilityConditionSettings.Angle;
      targetGuiElementState.Smartmatch = jobVisibilityConditionSettings.Smartmatch;
      targetGuiElementState.SaundersonCorrection = jobVisibilityConditionSettings.SaundersonCorrection;
      targetGuiElementState.GlossSubstractionStandard = jobVisibilityConditionSettings.GlossSubstractionStandard;
      targetGuiElementState.GlossSubstractionSample = jobVisibilityConditionSettings.GlossSubstractionSample;
      targetGuiElementState.InstrumentFactor = jobVisibilityConditionSettings.InstrumentFactor;
      targetGuiElementState.InstrumentOffset = jobVisibilityConditionSettings.InstrumentOffset;
      targetGuiElementState.ResetButton = jobVisibilityConditionSettings.ResetButton;
    }
    return targetGuiElementState;
  }

  /// <summary>
  /// Writes the same state to the four limit properties only; the condition properties keep their
  /// values.
  /// </summary>
  public void SetAllLimits(GuiElementStateEnum state) {
    AddRemoveLimits = state;
    LimitActive = state;
    LimitRange = state;
    LimitPenaltyScore = state;
  }

  /// <summary>
  /// Applies one state to all 18 condition properties. Because the ConditionName setter also runs,
  /// SetAllConditions(ENABLED) leaves ConditionName at DISABLED while the other seventeen become
  /// ENABLED.
  /// </summary>
  public void SetAllConditions(GuiElementStateEnum state) {
    ConditionName = state;
    DefaultCondition = state;
    AddRemoveConditions = state;
    Geometry = state;
    MeasuringMode = state;
    Model = state;
    SerialNumber = state;
    // The non-nullable argument converts implicitly to the nullable Aperture, so this stores a
    // concrete value rather than null.
    Aperture = state;
    IlluminantObserver = state;
    SpectralRange = state;
    Angle = state;
    Smartmatch = state;
    SaundersonCorrection = state;
    GlossSubstractionStandard = state;
    GlossSubstractionSample = state;
    InstrumentFactor = state;
    InstrumentOffset = state;
    ResetButton = state;
  }
}

/*
 * Holds display states for the controls used while running a job. Four setters redirect one state.
 * PenaltyScore and SelectVisible turn DISABLED into ENABLED, while JobState and
 * JobCustomPropertiesSummaryState turn ENABLED into DISABLED. The two nullable summary states read
 * as DISABLED while unset, and IsVisible is derived from SelectVisible. GetCopyOrCreate and
 * SetAllSettings both write through the setters, so their results follow the same rules, and
 * neither touches the obsolete JobSetup.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;
using System.Runtime.CompilerServices;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

public class JobVisibilityJobExecutionSettings : ModelBase {
  private GuiElementStateEnum penaltyScore = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum jobState = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum? jobCustomPropertiesSummaryState;
  private GuiElementStateEnum? jobMemoSummaryState;
  private GuiElementStateEnum jobSetup = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum jobReport = GuiElementStateEnum.ENABLED;
  private GuiElementStateEnum selectVisible = GuiElementStateEnum.ENABLED;

  [ModelProperty(PropertyAlias = "PeSc")]
  public GuiElementStateEnum PenaltyScore {
    get => penaltyScore;

    // For example, a request for DISABLED is stored as ENABLED, while HIDDEN is stored as given.
    set {
      if (value == GuiElementStateEnum.DISABLED) {
        //As PenaltyScore.Visible has always to be Normal or Invisible
        value = GuiElementStateEnum.ENABLED;
      }

      SetValue(ref penaltyScore, value);
    }
  }

  [ModelProperty(PropertyAlias = "JoSt")]
  public GuiElementStateEnum JobState {
    get => jobState;

    set {
      if (value == GuiElementStateEnum.ENABLED) {
        //As JobState.Visible has always to be Readonly or Invisible
        value = GuiElementStateEnum.DISABLED;
      }

      SetValue(ref jobState, value);
    }
  }

  [ModelProperty(PropertyAlias = "JoCuPr")]
  public GuiElementStateEnum? JobCustomPropertiesSummaryState {
    // A null field reads as DISABLED. A null assignment gets past the ENABLED check and is stored
    // as null, which again reads as DISABLED.
    get => jobCustomPropertiesSummaryState ?? GuiElementStateEnum.DISABLED;

    set {
      if (value == GuiElementStateEnum.ENABLED) {
        //As JobCustomPropertiesSummaryState has always to be Readonly or Invisible
        value = GuiElementStateEnum.DISABLED;
      }

      SetValue(ref jobCustomPropertiesSummaryState, value);
    }
  }

  /// <summary>
  /// This setter has no check, so unlike the custom properties summary, ENABLED can be stored and
  /// read back here.
  /// </summary>
  [ModelProperty(PropertyAlias = "JoMe")]
  public GuiElementStateEnum? JobMemoSummaryState { get => jobMemoSummaryState ?? GuiElementStateEnum.DISABLED; set => SetValue(ref jobMemoSummaryState, value); }

  [ModelProperty(PropertyAlias = "JoSe")]
  [Obsolete("no longer used")]
  public GuiElementStateEnum JobSetup { get => jobSetup; set => SetValue(ref jobSetup, value); }

  [ModelProperty(PropertyAlias = "JoRe")]
  public GuiElementStateEnum JobReport { get => jobReport; set => SetValue(ref jobReport, value); }

  [ModelProperty(PropertyAlias = "SeVi")]
  public GuiElementStateEnum SelectVisible {
    get => selectVisible;

    set {
      if (value == GuiElementStateEnum.DISABLED) {
        //As SelectVisible.Visible has always to be Normal or Invisible
        value = GuiElementStateEnum.ENABLED;
      }

      SetValue(ref selectVisible, value);
    }
  }

  /// <summary>
  /// True for every SelectVisible value except HIDDEN.
  /// </summary>
  [InterAggregateProperty]
  public bool IsVisible => SelectVisible != GuiElementStateEnum.HIDDEN;

  /// <summary>
  /// A null source gives a new instance with defaults. Otherwise six properties are copied through
  /// their setters. JobSetup is not copied, so the copy keeps its initial ENABLED for it.
  /// </summary>
  public static JobVisibilityJobExecutionSettings GetCopyOrCreate(JobVisibilityJobExecutionSettings jobVisibilityJobExecutionSettings) {
    JobVisibilityJobExecutionSettings targetGuiElementState = new JobVisibilityJobExecutionSettings();
    if (jobVisibilityJobExecutionSettings != null) {
      targetGuiElementState.PenaltyScore = jobVisibilityJobExecutionSettings.PenaltyScore;
      targetGuiElementState.JobState = jobVisibilityJobExecutionSettings.JobState;
      targetGuiElementState.JobCustomPropertiesSummaryState = jobVisibilityJobExecutionSettings.JobCustomPropertiesSummaryState;
      targetGuiElementState.JobMemoSummaryState = jobVisibilityJobExecutionSettings.JobMemoSummaryState;
      targetGuiElementState.JobReport = jobVisibilityJobExecutionSettings.JobReport;
      targetGuiElementState.SelectVisible = jobVisibilityJobExecutionSettings.SelectVisible;
    }
    return targetGuiElementState;
  }

  /// <summary>
  /// Example with DISABLED: PenaltyScore and SelectVisible end up ENABLED, while JobState, both
  /// summary states and JobReport become DISABLED.
  /// </summary>
  public void SetAllSettings(GuiElementStateEnum state) {
    PenaltyScore = state;
    JobState = state;
    JobCustomPropertiesSummaryState = state;
    JobMemoSummaryState = state;
    JobReport = state;
    SelectVisible = state;
  }
}

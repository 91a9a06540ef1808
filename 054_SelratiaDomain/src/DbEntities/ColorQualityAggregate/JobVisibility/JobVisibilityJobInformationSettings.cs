/*
 * Holds the states for the job ID and job memo fields. Both fields are nullable and start unset.
 * When unset, the job ID reads as ENABLED and the memo reads as DISABLED. Neither setter changes
 * the value it is given.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;
using System.Runtime.CompilerServices;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

public class JobVisibilityJobInformationSettings : ModelBase {
  private GuiElementStateEnum? jobIdState;
  private GuiElementStateEnum? jobMemoState;

  [ModelProperty(PropertyAlias = "JoId")]
  public GuiElementStateEnum? JobIdState { get => jobIdState ?? GuiElementStateEnum.ENABLED; set => SetValue(ref jobIdState, value); }

  [ModelProperty(PropertyAlias = "JoMe")]
  public GuiElementStateEnum? JobMemoState { get => this.jobMemoState ?? GuiElementStateEnum.DISABLED; set => SetValue(ref jobMemoState, value); }

  public void SetAllSettings(GuiElementStateEnum state) {
    JobIdState = state;
    JobMemoState = state;
  }

  /// <summary>
  /// A null source gives a new instance whose fields stay null. Otherwise the values are read
  /// through the getters, so unset source fields arrive in the copy as concrete ENABLED or DISABLED
  /// values. The two assignments touch separate fields, so their order does not matter.
  /// </summary>
  public static JobVisibilityJobInformationSettings GetCopyOrCreate(JobVisibilityJobInformationSettings jobVisibilityJobExecutionSettings) {
    JobVisibilityJobInformationSettings targetGuiElementState = new JobVisibilityJobInformationSettings();

    if (jobVisibilityJobExecutionSettings != null) {
      targetGuiElementState.JobMemoState = jobVisibilityJobExecutionSettings.JobMemoState;
      targetGuiElementState.JobIdState = jobVisibilityJobExecutionSettings.JobIdState;
    }

    return targetGuiElementState;
  }
}

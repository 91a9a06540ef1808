/*
 * Holds one nullable state for the overview tab, which reads as HIDDEN until it is set. The setter
 * turns DISABLED into ENABLED, and both GetCopyOrCreate and SetAllSettings pass through that
 * setter.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

public class JobVisibilityLayoutSettings : ModelBase {
  private GuiElementStateEnum? overviewTab;

  [ModelProperty(PropertyAlias = "OvTa")]
  public GuiElementStateEnum? OverviewTab {
    // When a new instance is copied, HIDDEN is read and stored explicitly, so the copy's field is
    // no longer null even though it reads the same.
    get => overviewTab ?? GuiElementStateEnum.HIDDEN;

    set {
      if (value == GuiElementStateEnum.DISABLED) {
        //As OverviewTab has always to be Normal or Invisible
        value = GuiElementStateEnum.ENABLED;
      }

      SetValue(ref overviewTab, value);
    }
  }

  public static JobVisibilityLayoutSettings GetCopyOrCreate(JobVisibilityLayoutSettings jobVisibilityLayoutSettings) {
    JobVisibilityLayoutSettings targetGuiElementState = new JobVisibilityLayoutSettings();

    if (jobVisibilityLayoutSettings != null) {
      targetGuiElementState.OverviewTab = jobVisibilityLayoutSettings.OverviewTab;
    }

    return targetGuiElementState;
  }

  public void SetAllSettings(GuiElementStateEnum state) {
    OverviewTab = state;
  }
}

using System.ComponentModel;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility
{
    /// <summary>
    /// Widget visibility
    /// </summary>
    public class JobVisibilityWidgetVisibilitySettings : ModelBase
    {
        /// <summary>
        /// Both fields start null, and each getter fills in its DefaultValue on first read: false
        /// for condition selection and true for limit selection.
        /// </summary>
        private bool? conditionSelection;
        private bool? limitSelection;

        /// <summary>
        /// Condition selection
        /// </summary>
        /// <remarks>
        /// "setting Default value when none is specified" inspired on https://learn.microsoft.com/en-us/dotnet/standard/design-guidelines/usage-guidelines-attributes#nullable-versus-defaultvalue-attributes:<br></br>
        /// Property Setter/Getter wrapper code with ?? assignment was planned ("CQ release 24 - webserver - check.md")<br></br>
        /// "JobVisibilityWidgetVisibilitySettings : can’t contain IsMandatory information anymore, because we have introduced *DefaultValue* instead of *IsMandatory"
        /// </remarks>
        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "CoSe")]
        public bool? ConditionSelection
        {
            // The getter writes the default into the field directly, not through SetValue, so
            // filling it in is not tracked as a change, and later reads return the stored value.
            get => conditionSelection ?? (conditionSelection = false);
            set => SetValue(ref conditionSelection, value);
        }

        public GuiElementStateEnum ConditionSelectionEnum
        {
            // Only an explicit true maps to Show; false, and null before defaulting, both map to
            // Hide.
            get => ConditionSelection == true ? GuiElementStateEnum.ENABLED : GuiElementStateEnum.HIDDEN;
            // Every state other than Show, including Disable, is stored as false, so this
            // conversion loses information: Disable read back comes out as Hide.
            set => ConditionSelection = value == GuiElementStateEnum.ENABLED ? true : false;
        }

        /// <summary>
        /// Limit selection
        /// </summary>
        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "LiSe")]
        public bool? LimitSelection
        {
            get => limitSelection ?? (limitSelection = true);
            set => SetValue(ref limitSelection, value);
        }

        public GuiElementStateEnum LimitSelectionEnum
        {
            get => LimitSelection == true ? GuiElementStateEnum.ENABLED : GuiElementStateEnum.HIDDEN;
            set => LimitSelection = value == GuiElementStateEnum.ENABLED ? true : false;
        }

        /// <summary>
        /// Always returns a new instance. The values are read through the defaulting getters, so
        /// the copy always holds explicit true or false, never null.
        /// </summary>
        public static JobVisibilityWidgetVisibilitySettings GetCopyOrCreate(JobVisibilityWidgetVisibilitySettings jobVisibilityWidgetVisibilitySettings)
        {
            var result = new JobVisibilityWidgetVisibilitySettings();
            if (jobVisibilityWidgetVisibilitySettings != null)
            {
                result.ConditionSelection = jobVisibilityWidgetVisibilitySettings.ConditionSelection;
                result.LimitSelection = jobVisibilityWidgetVisibilitySettings.LimitSelection;
            }

            return result;
        }

        /// <summary>
        /// Sets all settings to the given state.
        /// </summary>
        /// <param name="state"></param>
        public void SetAllSettings(GuiElementStateEnum state)
        {
            // Goes through the enum adapters, so for example passing Disable sets both flags to
            // false.
            ConditionSelectionEnum = state;
            LimitSelectionEnum = state;
        }
    }
}

using System.ComponentModel;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility
{
    /// <summary>
    /// Job visibility limit strategy settings - Limit Preference and Attribute parameters are visibility related, but Limit Strategy Setting is not!
    /// View model for "Limit Strategy Settings"<br></br>
    /// (Used in Webserver only - can not be moved to independent project like Colibri.* - Colibri.Startup don't have access to this file!)
    /// </summary>
    public class JobVisibilityLimitStrategySettings : ModelBase
    {
        /// <summary>
        /// All three states start hidden, so a fresh instance (including the one GetCopyOrCreate
        /// builds from null) shows none of these elements until a caller opts in.
        /// </summary>
        private GuiElementStateEnum limitStrategySettings = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum attributeParameters = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum? limitPreference = GuiElementStateEnum.HIDDEN;

        /// <summary>
        /// Limit Strategy Setting button
        /// </summary>
        [ModelProperty(PropertyAlias = "LiStSe")]
        public GuiElementStateEnum LimitStrategySettings
        {
            get => limitStrategySettings;
            set => SetValue(ref limitStrategySettings, value);
        }

        /// <summary>
        /// Attribute parameter
        /// </summary>
        [ModelProperty(PropertyAlias = "AtPa")]
        public GuiElementStateEnum AttributeParameters
        {
            get => attributeParameters;
            set => SetValue(ref attributeParameters, value);
        }

        /// <summary>
        /// Limit Preference
        /// </summary>
        /// <remarks>
        /// handling for nullable with default value inspired on <see cref="JobVisibilityWidgetVisibilitySettings.ConditionSelection"/>: "MS OPEN: Nullable versus DefaultValue attributes  -
        /// https://learn.microsoft.com/en-us/dotnet/standard/design-guidelines/usage-guidelines-attributes#nullable-versus-defaultvalue-attributes"
        /// </remarks>
        [ModelProperty(PropertyAlias = "LiPr")]
        public GuiElementStateEnum? LimitPreference
        {
            // A stored null is never returned: the getter reports Hide instead, so callers can
            // treat the value as always set even though the backing field is nullable.
            get => limitPreference ?? GuiElementStateEnum.HIDDEN;
            // Null is still stored as given, so setting null and reading back yields Hide rather
            // than null.
            set => SetValue(ref limitPreference, value);
        }

        /// <summary>
        /// Sets all beyond settings to the given state.
        /// </summary>
        /// <param name="state"></param>
        public void SetAllSettings(GuiElementStateEnum state)
        {
            LimitStrategySettings = state;
            AttributeParameters = state;
            // Assigning through the property routes every change through SetValue, so change
            // tracking in ModelBase sees all three updates.
            LimitPreference = state;
        }

        /// <summary>
        /// Returns a new instance in every case; a null source yields the all-hidden defaults
        /// rather than null, so callers never need a null check.
        /// </summary>
        public static JobVisibilityLimitStrategySettings GetCopyOrCreate(JobVisibilityLimitStrategySettings jobVisibilityLimitStrategySettings)
        {
            var result = new JobVisibilityLimitStrategySettings();
            if (jobVisibilityLimitStrategySettings != null)
            {
                result.LimitStrategySettings = jobVisibilityLimitStrategySettings.LimitStrategySettings;
                result.AttributeParameters = jobVisibilityLimitStrategySettings.AttributeParameters;
                // Reading through the getter means a source holding null is copied as an explicit
                // Hide, not as null.
                result.LimitPreference = jobVisibilityLimitStrategySettings.LimitPreference;
            }

            return result;
        }
    }
}

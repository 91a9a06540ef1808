using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility
{
    /// <summary>
    /// Implements an over-all class representing all aspects of Job UI visibility and support for constructing <see cref="JobVisibilitySettings"/> instances (to control Web UI).<br></br>
    /// (Used in Webserver only - can not be moved to independent project like Colibri.* - Colibri.Startup don't have access to this file!)
    /// </summary>
    public class JobVisibilitySettings : ModelBase
    {
        /// <summary>
        /// Marked transient and public as a field, so it is not one of the aliased model
        /// properties, yet GetCopyOrCreate still carries it across when copying.
        /// </summary>
        [Transient] public bool ShowAllUiParts = false;
        /// <summary>
        /// The child settings fields start null and are created lazily by their getters, so reading
        /// any child property never returns null.
        /// </summary>
        private JobVisibilityJobInformationSettings jobVisibilityJobInformationSettings;
        private JobVisibilityConditionSettings jobVisibilityConditionSettings;
        private JobVisibilityLayoutSettings jobVisibilityLayoutSettings;
        private JobVisibilityJobExecutionSettings jobVisibilityJobExecutionSettings;
        private JobVisibilityLimitStrategySettings jobVisibilityLimitStrategySettings;
        private JobVisibilityTargetSettings jobVisibilityTargetSettings;
        private JobVisibilityWidgetVisibilitySettings jobVisibilityWidgetVisibilitySettings;
        private JobVisibilityAttributeSettings jobVisibilityAttributeSettings;
        private GuiElementStateEnum jobSettings;
        private GuiElementStateEnum startWithoutSaving;

        /// <summary>
        /// Job information settings.
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViInSe")]
        public JobVisibilityJobInformationSettings JobVisibilityJobInformationSettings
        {
            get
            {
                // Lazily creates and caches a default child on first read without going through
                // SetValue, so this first creation is not reported as a change.
                return jobVisibilityJobInformationSettings ?? (jobVisibilityJobInformationSettings = new JobVisibilityJobInformationSettings());
            }
            set
            {
                // Null is accepted here, but the next read replaces it with a fresh default
                // instance.
                SetValue(ref jobVisibilityJobInformationSettings, value);
            }
        }

        /// <summary>
        /// Condition settings.
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViCoSe")]
        public JobVisibilityConditionSettings JobVisibilityConditionSettings
        {
            get
            {
                return jobVisibilityConditionSettings ?? (jobVisibilityConditionSettings = new JobVisibilityConditionSettings());
            }
            set
            {
                SetValue(ref jobVisibilityConditionSettings, value);
            }
        }

        /// <summary>
        /// Layout settings.
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViLaSe")]
        public JobVisibilityLayoutSettings JobVisibilityLayoutSettings
        {
            get
            {
                return jobVisibilityLayoutSettings ?? (jobVisibilityLayoutSettings = new JobVisibilityLayoutSettings());
            }
            set
            {
                SetValue(ref jobVisibilityLayoutSettings, value);
            }
        }

        /// <summary>
        /// Job execution settings.
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViExSe")]
        public JobVisibilityJobExecutionSettings JobVisibilityJobExecutionSettings
        {
            get
            {
                return jobVisibilityJobExecutionSettings ?? (jobVisibilityJobExecutionSettings = new JobVisibilityJobExecutionSettings());
            }
            set
            {
                SetValue(ref jobVisibilityJobExecutionSettings, value);
            }
        }

        /// <summary>
        /// Job limit strategy settings.
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViLiStSe")]
        public JobVisibilityLimitStrategySettings JobVisibilityLimitStrategySettings
        {
            get
            {
                return jobVisibilityLimitStrategySettings ?? (jobVisibilityLimitStrategySettings = new JobVisibilityLimitStrategySettings());
            }
            set
            {
                SetValue(ref jobVisibilityLimitStrategySettings, value);
            }
        }

        /// <summary>
        /// Job target settings.
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViJoTaSe")]
        public JobVisibilityTargetSettings JobVisibilityTargetSettings
        {
            get
            {
                return jobVisibilityTargetSettings ?? (jobVisibilityTargetSettings = new JobVisibilityTargetSettings());
            }
            set
            {
                SetValue(ref jobVisibilityTargetSettings, value);
            }
        }

        /// <summary>
        /// Widget visibility settings.
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViWiViSe")]
        public JobVisibilityWidgetVisibilitySettings JobVisibilityWidgetVisibilitySettings
        {
            get
            {
                return jobVisibilityWidgetVisibilitySettings ?? (jobVisibilityWidgetVisibilitySettings = new JobVisibilityWidgetVisibilitySettings());
            }
            set
            {
                SetValue(ref jobVisibilityWidgetVisibilitySettings, value);
            }
        }

        /// <summary>
        /// Job attribute settings
        /// </summary>
        [ModelProperty(PropertyAlias = "JoViAtSe")]
        public JobVisibilityAttributeSettings JobVisibilityAttributeSettings
        {
            get
            {
                return jobVisibilityAttributeSettings ?? (jobVisibilityAttributeSettings = new JobVisibilityAttributeSettings());
            }
            set
            {
                SetValue(ref jobVisibilityAttributeSettings, value);
            }
        }

        /// <summary>
        /// Job setting - determines visibility of "Start with current settings" button.<para/>
        /// This depends on the execution rights of the current user (which need to be checked by the backend).
        /// </summary>
        [ModelProperty(PropertyAlias = "JoSe")]
        public GuiElementStateEnum JobSettings
        {
            // Unlike most child settings, these two states have no explicit initial value and
            // start at the enum's default member.
            get => jobSettings;
            set => SetValue(ref jobSettings, value);
        }

        /// <summary>
        /// Determines whether user can save "unsaved pending changes" (Start without saving) - this feature is mainly used with "Turn on/off Ink calibration selection" option which doesn't require any conditions. must be fetched from Web server.
        /// </summary>
        [ModelProperty(PropertyAlias = "StWiSa")]
        public GuiElementStateEnum StartWithoutSaving
        {
            get => startWithoutSaving;
            set => SetValue(ref startWithoutSaving, value);
        }

        /// <summary>
        /// Sets all beyond settings to the given state.
        /// </summary>
        /// <param name="state"></param>
        public void SetAllSettings(GuiElementStateEnum state)
        {
            // Only the two states held directly on this class are set; the child settings are left
            // untouched, and SetAllSettingsRecursive covers those.
            JobSettings = state;
            StartWithoutSaving = state;
        }

        /// <summary>
        /// Always returns a new instance and copies each child through its own GetCopyOrCreate, so
        /// the result shares no child object with the source; a null source gives all-default
        /// children.
        /// </summary>
        public static JobVisibilitySettings GetCopyOrCreate(JobVisibilitySettings jobVisibilitySettings)
        {
            var result = new JobVisibilitySettings();

            result.JobVisibilityJobExecutionSettings = JobVisibilityJobExecutionSettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityJobExecutionSettings);
            result.JobVisibilityJobInformationSettings = JobVisibilityJobInformationSettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityJobInformationSettings);
            result.JobVisibilityConditionSettings = JobVisibilityConditionSettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityConditionSettings);
            // This line assigns the backing field directly, so unlike its neighbours it bypasses
            // SetValue and any change tracking for the layout child.
            result.jobVisibilityLayoutSettings = JobVisibilityLayoutSettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityLayoutSettings);
            result.JobVisibilityLimitStrategySettings = JobVisibilityLimitStrategySettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityLimitStrategySettings);
            result.JobVisibilityTargetSettings = JobVisibilityTargetSettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityTargetSettings);
            result.JobVisibilityWidgetVisibilitySettings = JobVisibilityWidgetVisibilitySettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityWidgetVisibilitySettings);
            result.JobVisibilityAttributeSettings = JobVisibilityAttributeSettings.GetCopyOrCreate(jobVisibilitySettings?.JobVisibilityAttributeSettings);

            // The three own values are copied only for a non-null source; otherwise they keep
            // their defaults, with ShowAllUiParts staying false.
            if (jobVisibilitySettings != null)
            {
                result.JobSettings = jobVisibilitySettings.JobSettings;
                result.StartWithoutSaving = jobVisibilitySettings.StartWithoutSaving;
                result.ShowAllUiParts = jobVisibilitySettings.ShowAllUiParts;
            }

            return result;
        }


        /// <summary>
        /// Sets all underlying settings recursively (including those from JobVisibilitySettings) to the given state.
        /// </summary>
        /// <param name="state"></param>
        public void SetAllSettingsRecursive(GuiElementStateEnum state)
        {
            JobVisibilityJobExecutionSettings.SetAllSettings(state);
            JobVisibilityJobInformationSettings.SetAllSettings(state);
            // Conditions need two calls, one for the conditions themselves and one for the limits,
            // rather than a single SetAllSettings.
            JobVisibilityConditionSettings.SetAllConditions(state);
            JobVisibilityConditionSettings.SetAllLimits(state);
            JobVisibilityLayoutSettings.SetAllSettings(state);
            JobVisibilityLimitStrategySettings.SetAllSettings(state);
            JobVisibilityTargetSettings.SetAllSettings(state);
            // Widget visibility is stored as booleans, so any state other than Show ends up as
            // Hide there.
            JobVisibilityWidgetVisibilitySettings.SetAllSettings(state);
            JobVisibilityAttributeSettings.SetAllSettings(state);
            // This class's own states are set last, after every child, through the non-recursive
            // overload.
            SetAllSettings(state);
        }
    }
}

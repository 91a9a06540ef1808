/*
 * Extends the single-limit detail view model for limits that cover several targets. Initialize
 * hands all arguments to the base InitializeInternal, then takes the target list from the group
 * model and picks a tooltip by model type.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Ui.Widgets.JobLimits.ViewModels;
using Selratia.Ui.Widgets.LimitDetails.Interfaces;
using Selratia.Ui.Widgets.LimitDetails.Models;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Widgets.LimitDetails.ViewModels;

	public class GroupLimitDetailViewModel(JobLimitViewModel jobLimitViewModel)
        : SingleLimitDetailsViewModel(jobLimitViewModel)
    {
        public int NumberOfTargets { get; private set; }
        public IList<ITargetModel> TargetModels { get; private set; }
        public bool IsAnAllLimit { get; private set; }
        public string? LimitIconTooltip { get; private set; }
        public void Initialize(bool aIsTemplate, GroupLimitDetailsModel aLimitDetailsModel,JobLimitTemplate aJobLimitTemplate, JobAttributeSettings aJobAttributeSettings,JobVisibilitySettings aJobVisibilitySettings, Action<LimitDetailsModel> aDeleteAction)
        {
            InitializeInternal(aIsTemplate, aLimitDetailsModel, aJobLimitTemplate, aJobAttributeSettings, aJobVisibilitySettings, aDeleteAction);
            TargetModels = aLimitDetailsModel.TargetModels;
            // The count is read once here, so it does not follow later additions to or removals
            // from the stored list.
            NumberOfTargets = aLimitDetailsModel.TargetModels.Count;
            IsAnAllLimit = aLimitDetailsModel is AllLimitDetailsModel;
            // An AllLimitDetailsModel gets the all-limit tooltip; every other group model gets the
            // group-limit tooltip.
            LimitIconTooltip = IsAnAllLimit ? LiteralsResx.AllLimitTooltip : LiteralsResx.GroupLimitTooltip;
        }
    }

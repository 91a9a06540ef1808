/*
 * A limit row for one target. After the shared base setup, Initialize copies the target name and
 * colour preview from the model.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Ui.Widgets.JobLimits.ViewModels;
using Selratia.Ui.Widgets.LimitDetails.Models;

namespace Selratia.Ui.Widgets.LimitDetails.ViewModels;

public class TargetLimitDetailViewModel : SingleLimitDetailsViewModel
{
    public TargetLimitDetailViewModel(JobLimitViewModel jobLimitViewModel) : base(jobLimitViewModel)
    {
    }

    public void Initialize(bool aIsTemplate, TargetLimitDetailsModel aLimitDetailsModel, JobLimitTemplate aJobLimitTemplate, JobAttributeSettings aJobAttributeSettings, JobVisibilitySettings aJobVisibilitySettings, Action<LimitDetailsModel> aDeleteAction)
    {
        InitializeInternal(aIsTemplate, aLimitDetailsModel, aJobLimitTemplate, aJobAttributeSettings, aJobVisibilitySettings, aDeleteAction);
        // These auto-properties raise no change notification, so they are set here, before
        // CreateModels adds the row to the collection the view binds to.
        ColorPreview = aLimitDetailsModel.ColorPreview;
        TargetName = aLimitDetailsModel.TargetName;
    }

    public string TargetName { get; private set; }
    public string ColorPreview { get; private set; }
}

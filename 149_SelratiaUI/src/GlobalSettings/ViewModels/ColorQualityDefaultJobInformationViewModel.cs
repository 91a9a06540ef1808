/*
 * Lets the job information wizard step edit a color quality's default settings. Initialization
 * hands the sub view model the inherited ColorQuality together with the ColorQuality folder type.
 * Taking over UI values makes no sub view model call. When the job type is Undefined, it clears
 * the target, the substrate and the job layout tabs, and shows one warning toast for each item it
 * actually cleared.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityDefaultJobInformationViewModel : ColorQualityDefaultSettingsBaseViewModel<ColorQualityWizardJobInformationViewModel>
{
    public ColorQualityDefaultJobInformationViewModel(
        IColibriLoggerSingleton log,
        IColorQualityRepository colorQualityRepository,
        IWhiteLabelService whiteLabelService,
        ColorQualityWizardJobInformationViewModel colorQualityWizardJobInformationViewModel,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(log, colorQualityRepository, whiteLabelService, colibriClaimsPrincipalProvider)
    {
        ColorQualitySubViewModel = colorQualityWizardJobInformationViewModel;
    }

    protected override Task InitInternalAsync()
        => ColorQualitySubViewModel.InitializeAsync(ColorQuality, FolderType.ColorQuality);

    /// <summary>
    /// ColorQuality must be non-null here, since it is read without a null check. Each clear is
    /// guarded, so a second call finds nothing left to clear and shows no toast.
    /// </summary>
    protected override Task TakeOverUiValuesAsync()
    {
        if (JobType.Undefined.TypeEnum != ColorQuality.JobTypeEnum)
        {
            return Task.CompletedTask;
        }

        if (ColorQuality.Target != null)
        {
            ColorQuality.SetTarget(null);
            CreateToastrInternal(LiteralsResx.CQDefaultSettingsTargetErasedDueToUndefinedJob, ToastModel.ToastrMessageTypeEnum.ToastWarning);
        }

        if (ColorQuality.Substrate != null)
        {
            ColorQuality.Substrate = null;
            CreateToastrInternal(LiteralsResx.CQDefaultSettingsSubstrateErasedDueToUndefinedJob, ToastModel.ToastrMessageTypeEnum.ToastWarning);
        }

        // A null anywhere in the chain makes the lifted comparison false, so nothing is cleared.
        // With 3 tabs, the list becomes empty and its job type resets to Undefined.
        if (ColorQuality.Settings?.LayoutSettings?.JobLayoutTabSettings?.Tabs?.Count > 0)
        {
            ColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = [];
            ColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.JobTypeEnum = JobType.Undefined.TypeEnum;
            CreateToastrInternal(LiteralsResx.CQDefaultSettingsJobLayoutTabErasedDueToUndefinedJob, ToastModel.ToastrMessageTypeEnum.ToastWarning);
        }

        return Task.CompletedTask;
    }

    protected override void UpdateVisibility() =>
        ColorQualitySubViewModel.UpdateVisibility(ColorQuality?.Settings.TemplateData.JobVisibilitySettings);
}

/*
 * Lets the limits wizard step edit a color quality's default settings by handing each override's
 * work, with the inherited ColorQuality, to the injected sub view model. The step is exited only
 * when IsValid accepts the data.
 */
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityDefaultLimitsViewModel : ColorQualityDefaultSettingsBaseViewModel<ColorQualityWizardLimitsViewModel>
{
    public ColorQualityDefaultLimitsViewModel(
        IColibriLoggerSingleton log,
        IColorQualityRepository colorQualityRepository,
        IWhiteLabelService whiteLabelService,
        ColorQualityWizardLimitsViewModel colorQualityWizardLimitsViewModel,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(log, colorQualityRepository, whiteLabelService, colibriClaimsPrincipalProvider)
    {
        ColorQualitySubViewModel = colorQualityWizardLimitsViewModel;
    }

    /// <summary>
    /// Being async, an exception from Initialize ends up in the returned task rather than being
    /// thrown at the call, and OnEnterStepAsync runs only after Initialize returns.
    /// </summary>
    protected override async Task InitInternalAsync()
    {
        ColorQualitySubViewModel.Initialize(ColorQuality);
        await ColorQualitySubViewModel.OnEnterStepAsync(ColorQuality).ConfigureAwait(false);
    }

    protected override Task TakeOverUiValuesAsync() =>
        !ColorQualitySubViewModel.IsValid(ColorQuality)
            ? Task.CompletedTask
            : ColorQualitySubViewModel.OnExitStepAsync();

    protected override void UpdateVisibility() => 
        ColorQualitySubViewModel.UpdateVisibility(ColorQuality?.Settings.TemplateData.JobVisibilitySettings);
}

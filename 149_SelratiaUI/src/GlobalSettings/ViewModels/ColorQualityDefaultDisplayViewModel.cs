/*
 * Lets the display wizard step edit a color quality's default settings by handing each override's
 * work, with the inherited ColorQuality, to the injected sub view model. Initialization runs
 * Initialize before entering the step. The step is exited only after IsValid accepts the data.
 */
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityDefaultDisplayViewModel : ColorQualityDefaultSettingsBaseViewModel<ColorQualityWizardDisplayViewModel>
{
    public ColorQualityDefaultDisplayViewModel(
        IColibriLoggerSingleton log,
        IColorQualityRepository colorQualityRepository,
        IWhiteLabelService whiteLabelService,
        ColorQualityWizardDisplayViewModel colorQualityWizardDisplayViewModel,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(log, colorQualityRepository, whiteLabelService, colibriClaimsPrincipalProvider)
    {
        ColorQualitySubViewModel = colorQualityWizardDisplayViewModel;
    }

    /// <summary>
    /// Not async, so an exception from Initialize is thrown straight to the caller instead of being
    /// stored in the returned task.
    /// </summary>
    protected override Task InitInternalAsync()
    {
        ColorQualitySubViewModel.Initialize(ColorQuality);
        return ColorQualitySubViewModel.OnEnterStepAsync(ColorQuality);
    }

    protected override Task TakeOverUiValuesAsync() =>
        !ColorQualitySubViewModel.IsValid(ColorQuality)
            ? Task.CompletedTask
            : ColorQualitySubViewModel.OnExitStepAsync();

    protected override void UpdateVisibility() =>
        ColorQualitySubViewModel.UpdateVisibility(ColorQuality?.Settings.TemplateData.JobVisibilitySettings);
}

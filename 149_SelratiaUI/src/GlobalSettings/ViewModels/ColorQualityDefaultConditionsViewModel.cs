/*
 * Lets the conditions wizard step edit a color quality's default settings: every override hands
 * the inherited ColorQuality to the injected sub view model. Entering the step also forces job
 * settings visible. UI values are taken over only when the sub view model validates them.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityDefaultConditionsViewModel : ColorQualityDefaultSettingsBaseViewModel<ColorQualityWizardConditionsViewModel>
{
    public ColorQualityDefaultConditionsViewModel(
        IColibriLoggerSingleton log,
        IColorQualityRepository colorQualityRepository,
        IWhiteLabelService whiteLabelService,
        ColorQualityWizardConditionsViewModel colorQualityWizardConditionsViewModel,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(log, colorQualityRepository, whiteLabelService, colibriClaimsPrincipalProvider)
    {
        ColorQualitySubViewModel = colorQualityWizardConditionsViewModel;
    }

    /// <summary>
    /// HideJobSettings is set after the awaited step entry, so it overrides any value
    /// OnEnterStepAsync left there.
    /// </summary>
    protected override async Task InitInternalAsync()
    {
        await ColorQualitySubViewModel.OnEnterStepAsync(ColorQuality).ConfigureAwait(false);
        ColorQualitySubViewModel.JobConditionsViewModel.HideJobSettings = false;
    }

    protected override Task TakeOverUiValuesAsync() =>
        !ColorQualitySubViewModel.IsValid(ColorQuality)
            ? Task.CompletedTask
            : ColorQualitySubViewModel.OnExitStepAsync();

    /// <summary>
    /// Only ColorQuality may be null here: the chain then passes null, while a null Settings or
    /// TemplateData would throw.
    /// </summary>
    protected override void UpdateVisibility() =>
        ColorQualitySubViewModel.UpdateVisibility(ColorQuality?.Settings.TemplateData.JobVisibilitySettings);
}

/*
 * Default-settings editor for the target step of the ColorQuality wizard. It plugs a
 * ColorQualityWizardTargetViewModel into the shared base and maps the base's load, save and
 * visibility hooks, plus incoming measurements, onto that step.
 */
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Collections;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityDefaultTargetViewModel : ColorQualityDefaultSettingsBaseViewModel<ColorQualityWizardTargetViewModel>
{
    public ColorQualityDefaultTargetViewModel(IColibriLoggerSingleton log, IColorQualityRepository colorQualityRepository,
                                              IWhiteLabelService whiteLabelService,
                                              ColorQualityWizardTargetViewModel colorQualityWizardTargetViewModel,
                                              IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        : base(log, colorQualityRepository, whiteLabelService, colibriClaimsPrincipalProvider)
    {
        ColorQualitySubViewModel = colorQualityWizardTargetViewModel;
    }

    public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList,
                                                                   SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        // Measurements are handled entirely by the wizard step, and the handler it returns is
        // passed on unchanged.
        return ColorQualitySubViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
    }

    protected override async Task InitInternalAsync()
    {
        // InitializeAsync runs before OnEnterStepAsync, and both get the entity the base has just
        // stored.
        await ColorQualitySubViewModel.InitializeAsync(ColorQuality)
            .ConfigureAwait(false);

        await ColorQualitySubViewModel.OnEnterStepAsync(ColorQuality)
            .ConfigureAwait(false);
    }

    protected override Task TakeOverUiValuesAsync()
    {
        // When IsValid rejects the entity, no values are copied back. The base save still goes on
        // and stores the entity with only a new modification date.
        return ColorQualitySubViewModel.IsValid(ColorQuality)
                   ? ColorQualitySubViewModel.OnExitStepAsync()
                   : Task.CompletedTask;
    }

    protected override void UpdateVisibility()
    {
        // Only ColorQuality is null-checked: a null ColorQuality passes null, but a non-null one
        // with null Settings would throw here.
        ColorQualitySubViewModel.UpdateVisibility(ColorQuality?.Settings.TemplateData.JobVisibilitySettings);
    }
}

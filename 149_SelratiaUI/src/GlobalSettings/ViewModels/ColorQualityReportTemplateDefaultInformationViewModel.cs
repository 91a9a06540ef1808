/*
 * Default-settings editor for the information part of a ColorQuality report template. It hands the
 * template to a ColorQualityReportTemplateWizardInformationViewModel and marks that view model as
 * editing the default template.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityReportTemplateDefaultInformationViewModel : ColorQualityReportTemplateDefaultSettingsBaseViewModel<ColorQualityReportTemplateWizardInformationViewModel>
{
    public ColorQualityReportTemplateDefaultInformationViewModel(IColibriLoggerSingleton log,
                                                                 IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
                                                                 IWhiteLabelService whiteLabelService,
                                                                 ColorQualityReportTemplateWizardInformationViewModel colorQualityReportTemplateWizardInformationViewModel,
                                                                 IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(log, colorQualityReportTemplateRepository,
                                                                                                                                        whiteLabelService,
                                                                                                                                        colibriClaimsPrincipalProvider)
    {
        ColorQualityReportTemplateSubViewModel = colorQualityReportTemplateWizardInformationViewModel;
    }

    protected override void InitInternal()
    {
        ColorQualityReportTemplateSubViewModel.Initialize(ColorQualityReportTemplate);
        // Set after Initialize on every InitAsync, so the flag ends true whatever Initialize left
        // in it.
        ColorQualityReportTemplateSubViewModel.IsDefaultTemplate = true;
    }

    /// <summary>
    /// Empty on purpose in effect: the base save stamps the modification date and stores the
    /// template without pulling any values from the information view model.
    /// </summary>
    protected override void TakeOverUiValues()
    {

    }
}

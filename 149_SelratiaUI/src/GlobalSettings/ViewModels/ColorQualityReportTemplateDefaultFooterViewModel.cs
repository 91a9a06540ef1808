/*
 * Default-settings editor for the footer of a ColorQuality report template. The base class loads
 * and saves the template, and this class only hands it to a
 * ColorQualityReportTemplateWizardFooterViewModel.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityReportTemplateDefaultFooterViewModel : ColorQualityReportTemplateDefaultSettingsBaseViewModel<ColorQualityReportTemplateWizardFooterViewModel>
{
    public ColorQualityReportTemplateDefaultFooterViewModel(IColibriLoggerSingleton log,
                                                            IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
                                                            IWhiteLabelService whiteLabelService,
                                                            ColorQualityReportTemplateWizardFooterViewModel colorQualityReportTemplateWizardFooterViewModel,
                                                            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(log, colorQualityReportTemplateRepository,
                                                                                                                                   whiteLabelService,
                                                                                                                                   colibriClaimsPrincipalProvider)
    {
        ColorQualityReportTemplateSubViewModel = colorQualityReportTemplateWizardFooterViewModel;
    }

    protected override void InitInternal()
    {
        // Called by the base InitAsync right after it stores the template, so
        // ColorQualityReportTemplate holds the template just passed in.
        ColorQualityReportTemplateSubViewModel.Initialize(ColorQualityReportTemplate);
    }

    /// <summary>
    /// Nothing is copied from the footer view model at save time. The base still stamps the
    /// modification date and saves the template as it stands.
    /// </summary>
    protected override void TakeOverUiValues()
    {
    }
}

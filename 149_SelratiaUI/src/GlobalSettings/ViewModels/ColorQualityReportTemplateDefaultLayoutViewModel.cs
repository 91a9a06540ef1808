/*
 * Default-settings editor for the layout of a ColorQuality report template. Unlike the header,
 * footer and information editors, it copies its view model's layout back into the template before
 * each save.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;

namespace Selratia.Ui.GlobalSettings.ViewModels;

public class ColorQualityReportTemplateDefaultLayoutViewModel : ColorQualityReportTemplateDefaultSettingsBaseViewModel<ColorQualityReportTemplateWizardLayoutViewModel>
{
    public ColorQualityReportTemplateDefaultLayoutViewModel(IColibriLoggerSingleton log,
                                                            IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
                                                            IWhiteLabelService whiteLabelService,
                                                            ColorQualityReportTemplateWizardLayoutViewModel colorQualityReportTemplateWizardLayoutViewModel, 
                                                            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        : base(log, colorQualityReportTemplateRepository, whiteLabelService, colibriClaimsPrincipalProvider)
    {
        ColorQualityReportTemplateSubViewModel = colorQualityReportTemplateWizardLayoutViewModel;
    }

    protected override void InitInternal()
    {
        // Called by the base InitAsync after it stores the template.
        ColorQualityReportTemplateSubViewModel.Initialize(ColorQualityReportTemplate);
    }

    protected override void TakeOverUiValues()
    {
        // Called by the base before the modification date is set and the template is saved, and
        // also by SaveUiValuesToColorQualityAsync, which does not save.
        ColorQualityReportTemplateSubViewModel.TakeOverLayoutToColorQualityReportTemplate();
    }
}

/*
 * Opens the colour quality report template wizard on a new, unsaved template based on the default
 * template. OnExecuteAsync first creates the wizard view model through the object factory. It then
 * fetches the default template from the repository and has the template factory build the wizard's
 * template from it. The wizard is initialized with that template and made the current view of the
 * main view model passed in. Only after that is its secondary menu set and a success result
 * returned.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;

namespace Selratia.Ui.Commands;

/// <summary>
/// Main menu command whose parameter is the view model that will host the wizard. DisplayName is
/// read from the white-label service on each access, so the menu text follows that service rather
/// than a fixed literal.
/// </summary>
public class NewColorQualityReportTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IObjectFactory objectFactory;
    private readonly IColorQualityReportTemplateFactory colorQualityReportTemplateFactory;
    private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;

    public override Domain.Constants.ColibriCommandType ColibriCommandType => Domain.Constants.ColibriCommandType.NewColorQualityReportTemplateColibriCommand;

    public override string DisplayName => whiteLabelService.NewColorQualityReportTemplate();

    public NewColorQualityReportTemplateCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, IWhiteLabelService whiteLabelService,
        IColorQualityReportTemplateFactory colorQualityReportTemplateFactory, IColorQualityReportTemplateRepository colorQualityReportTemplateRepository) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
        this.whiteLabelService = whiteLabelService;
        this.colorQualityReportTemplateFactory = colorQualityReportTemplateFactory;
        this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        var colorQualityReportTemplateWizardMainViewModel = objectFactory.Create<ColorQualityReportTemplateWizardMainViewModel>();
        var defaultColorQualityTemplate = await colorQualityReportTemplateRepository.GetOrCreateDefaultTemplateAsync(cancellationToken).ConfigureAwait(false);
        // The template factory builds the wizard's template from the default one, and the
        // repository result itself is never handed to the wizard.
        var colorQualityReportTemplate = colorQualityReportTemplateFactory.CreateFromTemplate(defaultColorQualityTemplate);

        // false and ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation open the wizard at its
        // first step for a template not yet saved.
        colorQualityReportTemplateWizardMainViewModel.Initialize(colorQualityReportTemplate, false, ColorQualityReportTemplateWizardStepEnumeration.ReportTemplateInformation);

        await parameters.SetCurrentViewModelAsync(colorQualityReportTemplateWizardMainViewModel, cancellationToken).ConfigureAwait(false);
        // The secondary menu is set only after the wizard has become the current view model. It
        // receives an icon identifier, the colour quality menu module and the localized Help text.
        colorQualityReportTemplateWizardMainViewModel.SetSecondaryMenu("fas fa-info", SecondaryMenuModuleEnum.SecondaryMenuColorQuality, LiteralsResx.Help);

        return CommandResult.CreateSuccessCommandResult();
    }
}

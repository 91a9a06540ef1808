/*
 * Starts a new colour quality template by upgrading the default template and opening the colour
 * quality wizard on a template built from it. The default comes from the repository, and
 * FixAndUpgrade is applied to that object before the factory builds the new template. The wizard
 * is opened by a separate injected command, whose result is returned unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewColorQualityTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly OpenColorQualityWizardCommand openColorQualityWizardCommand;
    private readonly IColorQualityRepository colorQualityRepository;

    public override Domain.Constants.ColibriCommandType ColibriCommandType => Domain.Constants.ColibriCommandType.NewColorQualityTemplateColibriCommand;

    public override string DisplayName => whiteLabelService.NewColorQualityTemplate();

    public NewColorQualityTemplateCommand(IColibriLoggerSingleton logger, IColorQualityFactory colorQualityFactory, OpenColorQualityWizardCommand openColorQualityWizardCommand,
        IWhiteLabelService whiteLabelService, IColorQualityRepository colorQualityRepository ,IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.colorQualityFactory = colorQualityFactory;
        this.openColorQualityWizardCommand = openColorQualityWizardCommand;
        this.whiteLabelService = whiteLabelService;
        this.colorQualityRepository = colorQualityRepository;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        var defaultColorQualityTemplate = await colorQualityRepository.GetOrCreateDefaultTemplateAsync(cancellationToken).ConfigureAwait(false);
        // FixAndUpgrade runs on the default before CreateTemplateFromTemplate, so the new template
        // is built from the upgraded data.
        defaultColorQualityTemplate.FixAndUpgrade();
        var colorQuality = colorQualityFactory.CreateTemplateFromTemplate(defaultColorQualityTemplate);
        
        // The wizard parameters bundle the new template, the host view model, the colour quality
        // template folder type and two flags, false then true, whose meaning is defined by
        // ColorQualityWizardOpenFileCommandParameters.
        var colorQualityWizardOpenFileCommandParameters = new ColorQualityWizardOpenFileCommandParameters(colorQuality, parameters, Domain.Constants.FolderType.ColorQualityTemplate, false, true);
        // Any failure result from the wizard command becomes this command's result, since it is
        // returned as is.
        return await openColorQualityWizardCommand.ExecuteAsync(colorQualityWizardOpenFileCommandParameters, cancellationToken).ConfigureAwait(false);
    }
}

/*
 * Navigates to a new QC template. The host view model first runs its artificial loading animation
 * delay with the argument 500. The main controller's ToNewQCTemplate is then called with true, and
 * success with an empty message is returned.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewQcTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, INewQcTemplateCommand
{
    private readonly IMainControllerPoco mainController;

    public NewQcTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewQcTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The continuation stays on the captured context for the controller call that follows.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        mainController.ToNewQCTemplate(true);

        return new CommandResult(true, string.Empty);
    }
}

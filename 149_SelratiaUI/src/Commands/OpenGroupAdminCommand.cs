/*
 * Opens group administration by awaiting the view model's loading-animation delay and then calling
 * the main controller, passing true as the only argument. The result is always success with an
 * empty message.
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

public class OpenGroupAdminCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenGroupAdminCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenGroupAdminCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Declares which ColibriCommandType this command handles.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenGroupAdminColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // Resumes on the captured context, since ConfigureAwait(true) is used here.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToGroupAdmin(true);
        return new CommandResult(true, string.Empty);
    }
}

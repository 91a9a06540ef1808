/*
 * Navigates to the import screen through the main controller once the view model's
 * loading-animation delay, awaited with ConfigureAwait(true), has completed. Success is reported
 * through the CommandResult factory.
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

public class OpenImatchImportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenImatchImportCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenImatchImportCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Names this command's ColibriCommandType entry.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenImatchImportColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // Navigation waits for this delay to finish and resumes on the captured context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToIMatchImport();
        return CommandResult.CreateSuccessCommandResult();
    }
}

/*
 * Opens the role administration screen. The flow matches the registration command: it awaits the
 * loading-animation delay on the parameters and calls ToRoleAdmin(true) on the controller. It then
 * returns success with an empty message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
  public class OpenRoleAdminCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenRoleAdminCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenRoleAdminCommand(IColibriLoggerSingleton logger, 
                              IMainControllerPoco mainController,
                              IObjectFactory objectFactory) : base(logger, objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenRoleAdminColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
      // No cast is needed here, because the delay method is reachable through
      // IModalStackProviderAndMainViewModel itself.
      await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToRoleAdmin(true);
      // A hand-built success result is returned, with an empty message.
      return new CommandResult(true, string.Empty);
    }
  }
}

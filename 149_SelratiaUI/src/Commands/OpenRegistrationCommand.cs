/*
 * Opens the registration screen. It awaits the artificial delay of 500 directly on the parameters,
 * then calls ToRegistration(true) on the main controller and returns a success result with an
 * empty message. No entity identifier is read from the parameters.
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
  public class OpenRegistrationCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenRegistrationCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenRegistrationCommand(IColibriLoggerSingleton logger, 
                              IMainControllerPoco mainController,
                              IObjectFactory objectFactory) : base(logger, objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenRegistrationColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
      // Resuming on the captured context ensures ToRegistration is invoked from the context that
      // executed the command.
      await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToRegistration(true);
      // The result is always success when no exception is thrown.
      return new CommandResult(true, string.Empty);
    }
  }
}

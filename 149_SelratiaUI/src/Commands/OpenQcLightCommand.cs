/*
 * Opens the QC light screen. The parameters object serves directly as the main view model, so the
 * delay of 500 is started on it without any cast. The main controller then navigates with a true
 * flag, and the command returns success.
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
  public class OpenQcLightCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenQcLightCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenQcLightCommand(IColibriLoggerSingleton logger, 
                              IMainControllerPoco mainController,
                              IObjectFactory objectFactory) : base(logger, objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenQcLightColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
      // Resuming on the captured context keeps ToQCLight on the context the command was started
      // from.
      await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToQCLight(true);
      // A success result with an empty message is built by hand here, rather than through
      // CommandResult.CreateSuccessCommandResult.
      return new CommandResult(true, string.Empty);
    }
  }
}

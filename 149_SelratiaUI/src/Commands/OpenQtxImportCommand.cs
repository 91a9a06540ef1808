/*
 * Opens the QTX import screen. It awaits a delay of 500 on the parameters, reached through a cast
 * to IMainViewModel. It then asks the main controller to navigate with a true flag. No entity Oid
 * is involved, so the parameters serve only for the delay.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui;
using System.Threading.Tasks;
using System.Threading;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
  public class OpenQtxImportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
    IOpenQtxImportCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenQtxImportCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
      IObjectFactory objectFactory) : base(logger,
      objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenQtxImportColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
      // The object passed in must also implement IMainViewModel, or the explicit cast throws
      // InvalidCastException before any navigation happens.
      await ((IMainViewModel)parameters).StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      // This call runs only after the delay has finished.
      this.mainController.ToQTXImport(true);
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

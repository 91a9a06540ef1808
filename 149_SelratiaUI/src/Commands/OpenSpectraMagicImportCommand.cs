/*
 * Opens the SpectraMagic import screen. It awaits the delay of 500 on the parameters through an
 * IMainViewModel cast. It then calls ToSpectraMagicImport on the main controller, which, unlike
 * the other import commands, takes no flag, and returns success.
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
  public class OpenSpectraMagicImportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
    IOpenSpectraMagicImportCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenSpectraMagicImportCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
      IObjectFactory objectFactory) : base(logger,
      objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenSpectraMagicImportColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
      // The parameters object must implement IMainViewModel, or the cast throws before navigation.
      await ((IMainViewModel)parameters).StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToSpectraMagicImport();
      // Success is returned unconditionally once the controller call completes.
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

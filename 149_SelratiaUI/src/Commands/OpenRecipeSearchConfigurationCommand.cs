/*
 * Opens the recipe search configuration screen. Its parameter type carries both the modal stack
 * provider and the main view model. The delay is reached by casting to IMainViewModel, and the
 * controller is then asked to navigate with a true flag. A success result with an empty message is
 * returned.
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
  public class OpenRecipeSearchConfigurationCommand : BaseCommandAsyncWithBaseResult<
    IModalStackProviderAndMainViewModel>,
    IOpenRecipeSearchConfigurationCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenRecipeSearchConfigurationCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
      IObjectFactory objectFactory) : base(logger,
      objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType
      .OpenRecipeSearchConfigurationColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
      // The cast requires the object passed in to implement IMainViewModel, otherwise an
      // InvalidCastException is thrown here.
      await ((IMainViewModel)parameters).StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToRecipeSearchConfiguration(true);
      // Success is built directly with an empty message.
      return new CommandResult(true, string.Empty);
    }
  }
}

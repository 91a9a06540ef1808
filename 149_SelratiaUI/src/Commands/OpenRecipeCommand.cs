/*
 * Opens a recipe by Oid. After awaiting the main view model's loading-animation delay, it calls
 * the controller's ToCorrectRecipeWithLoading, which chooses the recipe screen, and then returns a
 * success result.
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
  public class OpenRecipeCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenRecipeCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenRecipeCommand(IColibriLoggerSingleton logger,
      IMainControllerPoco mainController,
      IObjectFactory objectFactory) : base(logger, objectFactory)
    {
      this.mainController = mainController;
    }

    /// <summary>
    /// Identifies this command to the command infrastructure as OpenRecipeColibriCommand.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenRecipeColibriCommand;
    protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
    {
      // Context capture is kept (true) so the controller call that follows resumes where the
      // command began.
      await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToCorrectRecipeWithLoading(parameters.Oid);
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

/*
 * Opens an existing QC job for editing. Execution first awaits an artificial delay of 500 on the
 * main view model carried in the parameters. It then passes the entity Oid to the main controller
 * and reports success.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
  public class OpenQcJobCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenQcJobCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenQcJobCommand(IColibriLoggerSingleton logger,
      IMainControllerPoco mainController,
      IObjectFactory objectFactory) : base(logger, objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenQcJobColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
    {
      // ConfigureAwait(true) resumes on the captured context, so the controller call below runs on
      // the context that started the command.
      await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToEditQcJob(parameters.Oid);
      // Success is reported no matter what ToEditQcJob does, because nothing from that call is
      // inspected.
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

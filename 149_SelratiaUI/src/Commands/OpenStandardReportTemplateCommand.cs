/*
 * Opens a standard report template. It follows the same steps as the QC and recipe report-template
 * commands: it awaits the main view model's loading delay, calls ToOpenStandardReportTemplate with
 * the Oid, and returns success. Only the controller target and the command type differ.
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
  public class OpenStandardReportTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>,
    IOpenStandardReportTemplateCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenStandardReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
      IObjectFactory objectFactory) : base(logger,
      objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType
      .OpenStandardReportTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
    {
      // Awaiting with context capture keeps the controller call on the context that started the
      // command.
      await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToOpenStandardReportTemplate(parameters.Oid);
      // The outcome of the controller call is not checked before success is returned.
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

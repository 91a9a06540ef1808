/*
 * Opens a QC report template identified by the Oid in the parameters. The command awaits the
 * loading-animation delay on the parameters' MainViewModel and then lets the main controller
 * perform the navigation. It always returns success once the controller call returns without
 * throwing.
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
  public class OpenQcReportTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>,
    IOpenQcReportTemplateCommand
  {
    /// <summary>
    /// The navigation target is injected through the constructor and is never reassigned.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    public OpenQcReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
      IObjectFactory objectFactory)
      : base(logger, objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenQcReportTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
    {
      // The delay is awaited before navigation with context capture, so ToOpenQcReportTemplate
      // runs on the original context.
      await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToOpenQcReportTemplate(parameters.Oid);
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

/*
 * Opens a recipe report template. The delay runs on parameters.MainViewModel, and the Oid is then
 * handed to ToOpenRecipeReportTemplate. It shares its structure with the other report-template
 * commands and differs only in the controller method and the command type.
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
  public class OpenRecipeReportTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>,
    IOpenRecipeReportTemplateCommand
  {
    private readonly IMainControllerPoco mainController;

    public OpenRecipeReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
      IObjectFactory objectFactory)
      : base(logger, objectFactory)
    {
      this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenRecipeReportTemplateColibriCommand;

    /// <summary>
    /// Any exception from the delay or the controller propagates out of this method, and no failure
    /// result is built here.
    /// </summary>
    protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
    {
      await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
      this.mainController.ToOpenRecipeReportTemplate(parameters.Oid);
      // Success is returned without checking the outcome of the navigation.
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

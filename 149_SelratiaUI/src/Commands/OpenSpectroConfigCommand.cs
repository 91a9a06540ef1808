/*
 * Switches to instrument configuration synchronously. It closes the current live view form through
 * the injected factory and then has the main controller navigate to the instrument configuration
 * screen. No parameters or delay are involved, and success is reported once both calls return.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Commands
{
  public class OpenSpectroConfigCommand : BaseCommandSync
  {
    private readonly IMainControllerPoco mainController;
    /// <summary>
    /// Used only to close the live view form before the screen change.
    /// </summary>
    private readonly ILiveViewFormFactory liveViewFormFactory;

    public OpenSpectroConfigCommand(IColibriLoggerSingleton logger,
      IMainControllerPoco mainController,
      ILiveViewFormFactory liveViewFormFactory, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
      this.mainController = mainController;
      this.liveViewFormFactory = liveViewFormFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenSpectroConfigColibriCommand;

    protected override ICommandResultBase OnExecute()
    {
      // The close happens before navigation, so the live view form is shut by the time
      // ToInstrumentConfiguration runs.
      liveViewFormFactory.CloseCurrentLiveViewForm();
      this.mainController.ToInstrumentConfiguration();
      return CommandResult.CreateSuccessCommandResult();
    }
  }
}

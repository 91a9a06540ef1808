/*
 * Puts the third-party licenses view on the main menu by delegating to
 * OpenThirdPartyLicensesFromLoginCommand. It reports that command's ColibriCommandType as its own
 * and forwards its parameters and cancellation token unchanged to that command's ExecuteAsync. The
 * result of the inner command becomes this command's result.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
  public class OpenThirdPartyLicensesCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
    IMainMenuCommand
  {
    /// <summary>
    /// The inner command does all the work, and this class only adapts it to IMainMenuCommand.
    /// </summary>
    private readonly OpenThirdPartyLicensesFromLoginCommand openThirdPartyLicensesCommand;

    public OpenThirdPartyLicensesCommand(IColibriLoggerSingleton logger,
      OpenThirdPartyLicensesFromLoginCommand openThirdPartyLicensesCommand, IObjectFactory objectFactory) : base(
      logger, objectFactory)
    {
      this.openThirdPartyLicensesCommand = openThirdPartyLicensesCommand;
    }

    /// <summary>
    /// Taking the type from the inner command means both commands report the same
    /// ColibriCommandType.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => this.openThirdPartyLicensesCommand.ColibriCommandType;

    protected override Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
      CancellationToken cancellationToken)
    {
      // The parameters are passed on as an IModalStackProvider, which is the inner command's
      // parameter type.
      return this.openThirdPartyLicensesCommand.ExecuteAsync(parameters, cancellationToken);
    }
  }
}

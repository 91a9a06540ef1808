/*
 * Starts creating a new calibration substrate. It awaits a loading-animation delay of 500 on the
 * main view model, then calls the main controller with the flag set to true, and reports success
 * without further checks.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewCalibrationSubstrateCommand(IColibriLoggerSingleton                         logger,
                                            IMainControllerPoco                             mainController,
                                            IObjectFactory                                  objectFactory)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), INewCalibrationSubstrateCommand
{
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewCalibrationSubstrateColibriCommand;




    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // This resumes on the captured context so the controller call runs on the caller's
        // context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        // The meaning of the true argument lies in the controller; this command always passes
        // true.
        mainController.ToNewCalibrationSubstrate(true);

        // Returned unconditionally once navigation has been requested.
        return new CommandResult(true, string.Empty);
    }
}

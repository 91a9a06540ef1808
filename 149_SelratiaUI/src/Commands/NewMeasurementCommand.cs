/*
 * Navigates to a new measurement. The host view model first runs its artificial loading delay with
 * the argument 500. The main controller's ToNewMeasurement is then called with true, and a success
 * result with an empty message is returned.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewMeasurementCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, INewMeasurementCommand
{
    private readonly IMainControllerPoco mainController;
    
    public NewMeasurementCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewMeasurementColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The await resumes on the captured context, so ToNewMeasurement runs on the context the
        // command started on.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        mainController.ToNewMeasurement(true);

        return new CommandResult(true, string.Empty);
    }
}

/*
 * Swaps the current view to film thickness calibration by creating its view model through the
 * injected object factory and setting it on the parameter object. Unlike the controller-based
 * commands, it awaits no loading delay, and it reports success once the switch completes.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.WebMatching.ViewModels;

namespace Selratia.Ui.Commands;

public class OpenInkMatchFilmThicknessCalibrationCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IObjectFactory objectFactory;

    public OpenInkMatchFilmThicknessCalibrationCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Declares the ColibriCommandType this command handles.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenInkMatchFilmThicknessCalibration;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        InkMatchFilmThicknessCalibrationViewModel viewModel = objectFactory.Create<InkMatchFilmThicknessCalibrationViewModel>();
        // Waits for the view model to become current, passing the caller's token; the continuation
        // may run off the captured context.
        await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }
}

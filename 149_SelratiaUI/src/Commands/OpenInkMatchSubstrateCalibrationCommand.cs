/*
 * Opens substrate calibration by asking the object factory for a new view model and awaiting the
 * switch to it on the parameter object. The cancellation token goes to that switch, and a success
 * result is returned afterwards.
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

public class OpenInkMatchSubstrateCalibrationCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IObjectFactory objectFactory;

    public OpenInkMatchSubstrateCalibrationCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Identifies this command by its ColibriCommandType value.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenInkMatchSubstrateCalibration;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        InkMatchSubstrateCalibrationViewModel viewModel = objectFactory.Create<InkMatchSubstrateCalibrationViewModel>();
        // The view model is created per execution and becomes current here, with
        // ConfigureAwait(false) dropping the captured context.
        await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }
}

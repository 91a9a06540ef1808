/*
 * Opens the ink-match calibration templates view: a new view model comes from the object factory
 * on each run and is set as current on the modal-stack and main view model, then success is
 * reported. There is no loading delay or controller call in this path.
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

public class OpenInkMatchCalibrationTemplatesCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IObjectFactory objectFactory;

    public OpenInkMatchCalibrationTemplatesCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Selects this command's ColibriCommandType entry.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenInkMatchCalibrationTemplates;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        InkMatchCalibrationTemplatesViewModel viewModel = objectFactory.Create<InkMatchCalibrationTemplatesViewModel>();
        // The cancellation token is handed to SetCurrentViewModelAsync, and ConfigureAwait(false)
        // drops the captured context.
        await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }
}

/*
 * Opens the instrument data transfer screen. The command creates a DataTransferViewModel,
 * initializes it, makes it the current view model and then loads data through
 * InitWithDataFromDevice. It is enabled only when the app type reports IsColibri and the base
 * command is also enabled.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.InstrumentDataTransfer.ViewModels;

namespace Selratia.Ui.Commands
{
    public class InstrumentDataTransferToolsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IInstrumentDataTransferToolsCommand
    {
        private readonly IObjectFactory objectFactory;
        private readonly IAppType appType;

        public InstrumentDataTransferToolsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, IAppType appType) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
            this.appType = appType;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.InstrumentDataTransferToolsCommand;

        public override bool IsEnabled => appType.IsColibri && base.IsEnabled;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            var viewModel = this.objectFactory.Create<DataTransferViewModel>();
            // Initialization completes before SetCurrentViewModelAsync, so the screen is never
            // shown with an uninitialized instance.
            await viewModel.InitAsync(cancellationToken);

            await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

            // The background task is awaited, so the command finishes only after the 2000 ms pause
            // and the device load. Cancelling during the delay throws and skips the device load.
            await Task.Run(async () =>
            {
                await Task.Delay(2000, cancellationToken);
                await viewModel.InitWithDataFromDevice();
            }, cancellationToken);

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

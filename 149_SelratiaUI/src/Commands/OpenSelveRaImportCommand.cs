using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    /// <summary>
    /// Opens the SelveRa import screen. It awaits the loading animation delay on the main view
    /// model, then asks the main controller to show the import, and reports success through
    /// CommandResult.CreateSuccessCommandResult.
    /// </summary>
    public class OpenSelveRaImportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenSelveRaImportCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenSelveRaImportCommand(
            IColibriLoggerSingleton logger,
            IMainControllerPoco mainController,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get
            {
                return ColibriCommandType.OpenSelveRaImportColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) returns the continuation to the captured context, so
            // ToSelveRaImport is called on the context that started the command, after the delay
            // call has finished.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToSelveRaImport();
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

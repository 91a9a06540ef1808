/*
 * Opens the LargoRFL import screen. It waits on the parameters' loading-animation delay of 500 and
 * then asks the main controller to navigate there. No view model is created here, and success is
 * returned once the controller call has returned.
 */
namespace Selratia.Ui.Commands
{
    using System.Threading;
    using System.Threading.Tasks;
    using Selratia.Domain.Commands;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Domain.Interfaces.Ui;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Services;
    using Selratia.Ui.Interfaces;

#pragma warning disable CA1822
    public class OpenLargoRflImportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenLargoRflImportCommand
    {
        /// <summary>
        /// The only dependency this command keeps; the object factory is passed to the base and not
        /// stored.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public OpenLargoRflImportCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenLargoRflImportColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // Awaited first; ConfigureAwait(true) brings the continuation back to the captured
            // context before the controller is called.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            // Synchronous navigation call; if it throws, no success result is produced.
            this.mainController.ToLargoRFLImport();

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

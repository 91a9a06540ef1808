/*
 * Opens the print options screen. It waits on the parameters' loading-animation delay of 500, asks
 * the main controller to show print options with showInTaskbar true, and returns success with an
 * empty message. No view model is created here.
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

    public class OpenPrintOptionsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenPrintOptionsCommand
    {
        /// <summary>
        /// The only dependency this command keeps; the object factory is passed to the base and not
        /// stored.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public OpenPrintOptionsCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenPrintOptionsColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // Awaited before navigation; ConfigureAwait(true) returns to the captured context for
            // the controller call.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            // The named argument asks for the screen to appear in the taskbar.
            this.mainController.ToPrintOptions(showInTaskbar: true);
            // Success is built directly with an empty message, not through
            // CreateSuccessCommandResult.
            return new CommandResult(success: true, message: string.Empty);
        }
    }
}

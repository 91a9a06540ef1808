/*
 * Opens the manual tinting screen. It waits on the parameters' loading-animation delay of 500,
 * asks the main controller to show that screen with showInTaskbar set to true, and returns a
 * successful result with an empty message. No view model is created here.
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

    public class OpenManualTintingCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenManualTintingCommand
    {
        /// <summary>
        /// The only dependency this command keeps; the object factory is passed to the base and not
        /// stored.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public OpenManualTintingCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenManualTintingColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // Awaited before navigation; ConfigureAwait(true) returns to the captured context for
            // the controller call.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            // The named argument asks for the screen to appear in the taskbar.
            this.mainController.ToManualTinting(showInTaskbar: true);
            // Success is built directly with an empty message instead of through
            // CreateSuccessCommandResult.
            return new CommandResult(success: true, message: string.Empty);
        }
    }
}

/*
 * Opens the classic product template calculation screen. It waits on the parameters'
 * loading-animation delay of 500, asks the main controller to navigate there with showInTaskbar
 * true, and returns success with an empty message. No entity is loaded and no view model is
 * created in this command.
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

    public class OpenProductTemplateCalculationClassicClassicCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenProductTemplateCalculationClassicCommand
    {
        /// <summary>
        /// The only dependency this command keeps; the object factory is passed to the base and not
        /// stored.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public OpenProductTemplateCalculationClassicClassicCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenProductTemplateCalculationColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Awaited before navigation; ConfigureAwait(true) resumes on the captured context so
            // the controller call runs there.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            // The named argument asks for the screen to appear in the taskbar.
            this.mainController.ToProductTemplateCalculation(showInTaskbar: true);
            // Success is built directly with an empty message rather than through
            // CreateSuccessCommandResult.
            return new CommandResult(success: true, message: string.Empty);
        }
    }
}

/*
 * Opens the 3D object viewer. It waits on the parameters' loading-animation delay of 500, then
 * asks the main controller to navigate to the viewer and returns success. No view model is built
 * in this command.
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

    public class OpenObjectViewerCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenObjectViewerCommand
    {
        /// <summary>
        /// The only dependency this command keeps; the object factory is passed to the base and not
        /// stored.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public OpenObjectViewerCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenObjectViewerColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The delay is awaited first; ConfigureAwait(true) keeps the controller call on the
            // captured context.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            // Synchronous; an exception here prevents the success result.
            this.mainController.ToObjectViewer3D();
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

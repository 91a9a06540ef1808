/*
 * Opens the LargoMatch import screen by waiting on the parameters' loading-animation delay and
 * then asking the main controller to switch to that screen. No view model is built here; the
 * controller does the navigation, and the command always returns success once the controller call
 * has returned.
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
    public class OpenLargoMatchImportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenLargoMatchImportCommand
    {
        /// <summary>
        /// The only dependency this command keeps; the object factory is passed to the base and not
        /// stored.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public OpenLargoMatchImportCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenLargoMatchImportColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The delay is awaited before navigation, and ConfigureAwait(true) resumes on the
            // captured context, so the controller call below runs on the caller's context.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            // Synchronous call; any exception it throws escapes before the success result is
            // built.
            this.mainController.ToLargoMatchImport();

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

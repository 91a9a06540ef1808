/*
 * Shows the about box. After the main view model's loading-animation delay, it tells the main
 * controller to open the about screen and returns success with an empty message. Its command type
 * is declared after the execution method, and the controller's outcome is not checked.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenAboutColibriCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenAboutColibriCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenAboutColibriCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

            // This runs after the delay, on the context captured when the await began.
            mainController.ToAboutBox(true);

            return new CommandResult(true, string.Empty);
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenAboutColibriColibriCommand;
    }
}

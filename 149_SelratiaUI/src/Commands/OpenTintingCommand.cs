/*
 * Switches the main controller to the tinting view after a short loading animation. The injected
 * controller is its only state, and a completed run ends in a successful result with an empty
 * message.
 */
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenTintingCommand : 
        BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenTintingCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenTintingCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenTintingColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Waits 500 ms so the loading animation can show. ConfigureAwait(true) resumes on the
            // captured context, so ToTinting runs on the context that started the command.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);


            mainController.ToTinting(true);

            return new CommandResult(true, string.Empty);
        }
    }
}

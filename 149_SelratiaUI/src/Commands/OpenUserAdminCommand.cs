/*
 * Sends the main controller to the user administration view once a short loading animation has
 * run. Apart from the injected controller it keeps no state, and a completed run reports success
 * with an empty message.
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
    public class OpenUserAdminCommand :
        BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenUserAdminCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenUserAdminCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenUserAdminColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // The 500 ms delay is awaited with ConfigureAwait(true), so ToUserAdmin is called back
            // on the context that started the command.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

            mainController.ToUserAdmin(true);

            return new CommandResult(true, string.Empty);
        }
    }
}

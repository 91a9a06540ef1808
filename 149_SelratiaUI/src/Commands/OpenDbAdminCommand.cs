/*
 * Switches the application to database administration through the main controller. It first awaits
 * the loading animation delay call, passing 1 where the neighbouring open commands pass 500.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenDbAdminCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDbAdminCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenDbAdminCommand(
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
                return ColibriCommandType.OpenDbAdminColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) keeps the continuation on the captured context, so ToDBAdmin is
            // called there. The true argument is passed through as written.
            await parameters.StartArtificialDelayForLoadingAnimation(1).ConfigureAwait(true);
            mainController.ToDBAdmin(true);
            return new CommandResult(true, string.Empty);
        }
    }
}

/*
 * Navigates the main view to cost editing. After a 500 ms artificial delay that drives the passed
 * view model's loading animation, it calls the main controller's ToEditCosts with true and returns
 * success with an empty message.
 */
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
    public class EditCostsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IEditCostsCommand
    {
        private readonly IMainControllerPoco mainController;

        public EditCostsCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : 
            base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditCostsColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) returns to the captured synchronization context, so the
            // controller call runs on the context that started the command.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToEditCosts(true);
            return new CommandResult(true, string.Empty);
        }
    }
}

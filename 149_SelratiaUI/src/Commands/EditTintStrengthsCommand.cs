/*
 * Switches the main controller into tint-strength editing: OnExecuteAsync awaits the parameter's
 * StartArtificialDelayForLoadingAnimation, then calls ToEditTintStrengths on the injected
 * IMainControllerPoco, and then returns a successful result with an empty message.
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
    public class EditTintStrengthsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditTintStrengthsCommand
    {
        private readonly IMainControllerPoco mainController;

        public EditTintStrengthsCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditTintStrengthsColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // The controller call waits for this delay to finish; the cancellation token is not
            // forwarded, and any exception here skips both the controller call and the result.
            await parameters.StartArtificialDelayForLoadingAnimation();

            mainController.ToEditTintStrengths();

            return new CommandResult(true, string.Empty);
        }
    }
}

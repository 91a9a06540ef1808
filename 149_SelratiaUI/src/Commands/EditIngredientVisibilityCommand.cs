/*
 * Switches the main controller into visibility editing: OnExecuteAsync first awaits the
 * parameter's StartArtificialDelayForLoadingAnimation, then calls ToEditVisibility on the injected
 * IMainControllerPoco, and then reports success with an empty message.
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
    public class EditIngredientVisibilityCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditIngredientVisibilityCommand
    {
        private readonly IMainControllerPoco mainController;

        public EditIngredientVisibilityCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditIngredientVisibilityColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // The delay is awaited before the controller call, so the switch happens only after
            // that task completes; the cancellation token is not passed to either step, and an
            // exception from either leaves the method before any result is built.
            await parameters.StartArtificialDelayForLoadingAnimation();

            mainController.ToEditVisibility();

            return new CommandResult(true, string.Empty);
        }
    }
}

/*
 * Opens the batch recipe calculation screen. It awaits the main view model's loading-animation
 * delay and then calls the main controller to switch to that screen. The command returns success
 * with an empty message, and the outcome of the navigation is not inspected.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenBatchRecipeCalculationCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenBatchRecipeCalculationCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenBatchRecipeCalculationCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenBatchRecipeCalculationColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Awaiting the delay first lets the loading animation start before the screen switch,
            // and the switch then runs on the captured context.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

            mainController.ToBatchRecipeCalculation(true);

            return new CommandResult(true, string.Empty);
        }
    }
}

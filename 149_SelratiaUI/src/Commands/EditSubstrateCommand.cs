/*
 * Switches the main controller into substrate editing: OnExecuteAsync awaits the parameter's
 * StartArtificialDelayForLoadingAnimation, then calls ToEditSubstrate on the injected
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
    public class EditSubstrateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditSubstrateCommand
    {
        private readonly IMainControllerPoco mainController;

        public EditSubstrateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditSubstrateColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            await parameters.StartArtificialDelayForLoadingAnimation();

            mainController.ToEditSubstrate();

            // The result is always successful; a failure in the delay or in ToEditSubstrate
            // surfaces as an exception, not as a failed CommandResult.
            return new CommandResult(true, string.Empty);
        }
    }
}

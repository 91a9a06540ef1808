/*
 * Opens the dispenser machine configuration. The command first awaits the main view model's
 * artificial loading delay, then asks the injected main controller to navigate there. It returns a
 * successful result with an empty message.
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
    public class DispenserMachineConfigCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IDispenserMachineConfigCommand
    {
        /// <summary>
        /// Injected in the constructor and used only to perform the view switch in OnExecuteAsync.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public DispenserMachineConfigCommand(
            IColibriLoggerSingleton logger,
            IMainControllerPoco mainController,
                       IObjectFactory objectFactory
        )
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Navigation below runs only after this delay task has completed; if the task faults,
            // the controller is never called.
            await parameters.StartArtificialDelayForLoadingAnimation();

            mainController.ToDispenserMachineConfig();

            // Success is returned without checking whether the navigation took effect.
            return new CommandResult(true, string.Empty);
        }


        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.DispenserMachineConfigColibriCommand; }
        }
    }
}

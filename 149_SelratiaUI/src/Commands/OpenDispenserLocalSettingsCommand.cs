using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    /// <summary>
    /// Opens the dispenser local settings screen. It awaits the loading animation delay on the main
    /// view model, asks the main controller for the local settings view with a true argument, and
    /// then returns a CommandResult constructed with true.
    /// </summary>
    public class OpenDispenserLocalSettingsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDispenserLocalSettingsCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenDispenserLocalSettingsCommand(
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
                return ColibriCommandType.OpenDispenserLocalSettingsColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) brings the continuation back to the captured context, so the
            // controller navigation never runs on a background continuation after the delay.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToDispenserLocalSettings(true);
            return new CommandResult(true, string.Empty);
        }
    }
}

/*
 * Opens the default standard settings screen. The loading animation delay on the main view model
 * is awaited, then the main controller is told to show the standard settings, and a CommandResult
 * built with true is returned.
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
    public class OpenDefaultStandardSettingsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDefaultStandardSettingsCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenDefaultStandardSettingsCommand(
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
                return ColibriCommandType.OpenDefaultStandardSettingsColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // Using ConfigureAwait(true) here keeps ToDefaultStandardSettings on the captured
            // context instead of letting it continue on a pool thread after the delay.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToDefaultStandardSettings(true);
            return new CommandResult(true, string.Empty);
        }
    }
}

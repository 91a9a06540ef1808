/*
 * Opens the default QC settings screen. After awaiting the loading animation delay on the main
 * view model, it asks the main controller to show QC settings and returns a CommandResult
 * constructed with true.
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
    public class OpenDefaultQcSettingsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDefaultQcSettingsCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenDefaultQcSettingsCommand(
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
                return ColibriCommandType.OpenDefaultQcSettingsColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // The delay call is awaited first and resumes on the captured context, so ToQcSettings
            // runs on the context that started the command, and only after the delay has finished.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToQcSettings(true);
            return new CommandResult(true, string.Empty);
        }
    }
}

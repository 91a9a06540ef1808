/*
 * Opens the editor for the default color match template through the main controller, once the
 * loading animation delay on the main view model has been awaited. The parameters are used only
 * for that delay call.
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
    public class OpenDefaultColorMatchSettingsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDefaultColorMatchSettingsCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenDefaultColorMatchSettingsCommand(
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
                return ColibriCommandType.OpenDefaultColorMatchSettingsColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // Because the continuation stays on the captured context, the controller navigation
            // runs there and not on a thread-pool thread.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            // ToEditDefaultCMTemplate takes no argument, unlike the other default-settings calls,
            // which pass true.
            mainController.ToEditDefaultCMTemplate();
            return new CommandResult(true, string.Empty);
        }
    }
}

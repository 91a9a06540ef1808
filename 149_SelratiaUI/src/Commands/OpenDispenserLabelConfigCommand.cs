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
    /// Opens the dispenser label configuration through the main controller. Only the loading
    /// animation delay is requested from the main view model beforehand, and the command returns a
    /// CommandResult built with true once the controller call completes.
    /// </summary>
    public class OpenDispenserLabelConfigCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDispenserLabelConfigCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenDispenserLabelConfigCommand(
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
                return ColibriCommandType.OpenDispenserLabelConfigColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // The awaited delay resumes on the captured context, so ToDispenserLabelConfig
            // executes on the same context that launched the command.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToDispenserLabelConfig();
            return new CommandResult(true, string.Empty);
        }
    }
}

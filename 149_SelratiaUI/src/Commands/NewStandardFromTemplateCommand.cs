/*
 * Opens the screen for creating a standard from a template. It awaits the main view model's
 * loading-animation delay, then calls the injected main controller to navigate there. It reports
 * success with an empty message, and the controller's outcome is not inspected.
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
    public class NewStandardFromTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, INewStandardFromTemplateCommand
    {
        private readonly IMainControllerPoco mainController;

        public NewStandardFromTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewStandardFromTemplateColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // The delay is awaited before navigation, so the loading animation has started before
            // the new screen is requested.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

            mainController.ToNewStandardFromTemplate(true);

            return new CommandResult(true, string.Empty);
        }
    }
}

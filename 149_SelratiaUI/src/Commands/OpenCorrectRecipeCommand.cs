/*
 * Sends the application to the correct-recipe screen through the main controller, but only after
 * it awaits the loading animation delay on the main view model. Apart from that delay call the
 * parameters are not used, and a CommandResult built with true is returned once the controller
 * returns.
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
    public class OpenCorrectRecipeCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenCorrectRecipeCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenCorrectRecipeCommand(IColibriLoggerSingleton logger,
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
                return ColibriCommandType.OpenCorrectRecipeColibriCommand;
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, so ToCorrectRecipe runs on the
            // context that started the command, and only after the delay call has completed.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToCorrectRecipe();
            return new CommandResult(true, string.Empty);
        }
    }
}

/*
 * Starts the workflow for a new master standard. It awaits the loading-animation delay on the main
 * view model and then asks the main controller to switch to the new-standard screen. It returns a
 * success result with an empty message, and nothing in between can change that result.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class NewStandardCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, INewStandardCommand
    {
        private readonly IMainControllerPoco mainController;

        public NewStandardCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewStandardColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Resuming on the captured context keeps the controller call on the context the
            // command was started from.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

            mainController.ToNewMasterStandard(true);

            return new CommandResult(true, string.Empty);
        }
    }
}

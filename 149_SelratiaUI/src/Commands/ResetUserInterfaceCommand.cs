/*
 * Main-menu command that awaits a delay call with 500 on the main view model, then asks the main
 * controller to reset the UI, and always reports success with an empty message.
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
    public class ResetUserInterfaceCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IResetUserInterfaceCommand, IMainMenuCommand
    {
        private readonly IMainControllerPoco mainControllerPoco;

        public ResetUserInterfaceCommand(
            IColibriLoggerSingleton logger,
            IMainControllerPoco mainControllerPoco,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainControllerPoco = mainControllerPoco;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType
            .ResetUserInterfaceColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // The parameter is cast to IMainViewModel, so an object that does not implement it
            // throws InvalidCastException here. ConfigureAwait(true) resumes on the captured
            // context, so the reset below runs back on the caller's context.
            await ((IMainViewModel)parameters).StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainControllerPoco.ToResetUI();
            return new CommandResult(true, string.Empty);
        }
    }
}

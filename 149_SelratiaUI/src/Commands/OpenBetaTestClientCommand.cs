/*
 * Replaces the main view's current content with a beta test client view model. That view model is
 * created fresh through the object factory on every run. Unlike the navigation commands that go
 * through a main controller, this command starts no loading-animation delay before switching.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.BetaTestClient.ViewModels;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenBetaTestClientCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        /// <summary>
        /// A separate reference to the same factory that is also passed to the base constructor.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OpenBetaTestClientCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenBetaTestClientColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            var vm = objectFactory.Create<BetaTestClientViewModel>();

            // ConfigureAwait(false) lets the continuation run off the captured context; only the
            // success result is built after it.
            await parameters.SetCurrentViewModelAsync(vm, cancellationToken).ConfigureAwait(false);

            return await Task.FromResult<ICommandResultBase>(new CommandResult(true, string.Empty));
        }
    }
}

/*
 * Opens the ink match ticket template screen from the main menu: each run asks the object factory
 * for an InkMatchTicketTemplateViewModel and sets it as the current view model on the parameters
 * object, then reports success.
 */
namespace Selratia.Ui.Commands
{
    using System.Threading;
    using System.Threading.Tasks;
    using Selratia.Domain.Commands;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Ui.Interfaces;
    using Selratia.Ui.WebMatching.ViewModels;

    public class OpenInkMatchTicketTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        /// <summary>
        /// Kept so that each execution can request a view model; the same factory is also handed to
        /// the base.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OpenInkMatchTicketTemplateCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenInkMatchTicketTemplateCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The view model is requested on every execution, not cached, so each opening gets
            // whatever instance the factory returns.
            var vm = this.objectFactory.Create<InkMatchTicketTemplateViewModel>();
            // ConfigureAwait(false) lets the continuation leave the caller's context; nothing
            // after it touches the view.
            await parameters.SetCurrentViewModelAsync(vm, cancellationToken)
                .ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

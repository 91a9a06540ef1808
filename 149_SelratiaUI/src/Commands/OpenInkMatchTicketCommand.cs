/*
 * Opens the ink match ticket screen from the main menu: each run asks the object factory for an
 * InkMatchTicketViewModel and makes it the current view model of the parameters object, which
 * serves as both modal stack provider and main view model.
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

    public class OpenInkMatchTicketCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        /// <summary>
        /// Kept so that each execution can request a view model; the same factory is also handed to
        /// the base.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OpenInkMatchTicketCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenInkMatchTicketCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The view model is requested on every execution rather than cached in a field.
            var vm = this.objectFactory.Create<InkMatchTicketViewModel>();
            // With ConfigureAwait(false) the code after this await may resume off the caller's
            // context; only the result is built after it.
            await parameters.SetCurrentViewModelAsync(vm, cancellationToken)
                .ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

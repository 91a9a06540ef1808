/*
 * Opens the production assessment screen by asking the object factory for a
 * NewProductionAssessmentViewModel, initialising it, and then making it the current view model on
 * the parameters object. Success is returned with an empty message once the view model is shown.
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
    using Selratia.Ui.ProductionAssessment.ViewModels;

    public class OpenProductionAssessmentCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenProductionAssessmentCommand
    {
        /// <summary>
        /// Used only to create the view model on each execution.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OpenProductionAssessmentCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenProductionAssessmentColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // A new view model is requested on every execution, so each opening is initialised on
            // its own.
            var viewModel = this.objectFactory
                .Create<NewProductionAssessmentViewModel>();

            // Initialisation finishes before the view model is shown. With no ConfigureAwait, the
            // show call starts on the captured context, and an exception here stops the screen
            // from opening at all.
            await viewModel.InitAsync();

            // ConfigureAwait(false); only the result is built after this await.
            await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken)
                .ConfigureAwait(false);

            // Success is built directly with an empty message rather than through
            // CreateSuccessCommandResult.
            return new CommandResult(success: true, message: string.Empty);
        }
    }
}

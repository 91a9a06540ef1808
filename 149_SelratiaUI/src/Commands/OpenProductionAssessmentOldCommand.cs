/*
 * Opens the older production assessment screen. It reverses the order used by the newer command:
 * the ProductionAssessmentViewModel is made current first and only then initialised. Success is
 * returned with an empty message after both steps finish.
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

    public class OpenProductionAssessmentOldCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenProductionAssessmentOldCommand
    {
        /// <summary>
        /// Used only to create the view model on each execution.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OpenProductionAssessmentOldCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenProductionAssessmentOldColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // A new view model is requested on every execution.
            var viewModel = this.objectFactory
                .Create<ProductionAssessmentViewModel>();

            // The view model is shown before InitAsync runs, so the screen can be visible while
            // its data is still loading.
            await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken)
                .ConfigureAwait(false);

            // Because the view model is already current, an exception here leaves it on screen
            // without initialisation, and no success result is returned. ConfigureAwait(false) may
            // move the final line off the caller's context.
            await viewModel.InitAsync().ConfigureAwait(false);

            return new CommandResult(success: true, message: string.Empty);
        }
    }
}

/*
 * Builds an embedded data analytics dashboard. It asks the Power BI service for an embedding
 * configuration, applies that to a DashboardViewModel, logs what was applied and shows the view
 * model as the current view. IsEnabled is fixed at false, so the command reports itself disabled
 * in every state.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.DataAnalytics.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenDataAnalyticsDashboardCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly IObjectFactory objectFactory;

        public OpenDataAnalyticsDashboardCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get
            {
                return ColibriCommandType.OpenDataAnalyticsDashboardColibriCommand;
            }
        }

        public override bool IsEnabled => false;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // The Power BI service is resolved on each run rather than injected. The cancellation
            // token goes to the configuration request, so a cancelled open stops before any view
            // model is created.
            var powerBiService = objectFactory.Create<IPowerBiService>();
            var embeddingConfig = await powerBiService.CreateDashboardEmbeddingConfigByDefaultsAsync(cancellationToken).ConfigureAwait(false);

            var dashboardViewModel = objectFactory.Create<DashboardViewModel>();
            dashboardViewModel.SetConfig(embeddingConfig);
            // Only the presence of a token is logged, never its value, together with the embed URL
            // and the dashboard id.
            Logger.DebugFormat("OpenDataAnalyticsDashboardCommand -> {0}; has token: {1}; ElemId: {2}", dashboardViewModel.EmbedUrl, !string.IsNullOrEmpty(dashboardViewModel.EmbedToken), dashboardViewModel.DashboardId);

            await parameters.SetCurrentViewModelAsync(dashboardViewModel, cancellationToken).ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

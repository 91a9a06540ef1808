/*
 * Opens the embedded data analytics report. The Power BI service returns an embedding
 * configuration, and its token, URL, id and element type are assigned to a ReportViewModel along
 * with a white-labelled title. The view model is then shown as the current view. The menu label
 * also comes from the white-label service.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.DataAnalytics.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenDataAnalyticsReportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly IObjectFactory objectFactory;
        private readonly IWhiteLabelService whiteLabelService;

        public OpenDataAnalyticsReportCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            IWhiteLabelService whiteLabelService)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
            this.whiteLabelService = whiteLabelService;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get
            {
                return ColibriCommandType.OpenDataAnalyticsReportColibriCommand;
            }
        }

        public override string DisplayName => whiteLabelService.OpenDataAnalyticsReport();

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            var powerBiService = objectFactory.Create<IPowerBiService>();
            // A logger for this command's runtime type is created here instead of using the base
            // Logger.
            var logger = objectFactory.CreateLogger(GetType());

            // This call is awaited before any view model exists, so a failed or cancelled
            // configuration request leaves the current view untouched.
            var embeddingConfig = await powerBiService.CreateReportEmbeddingConfigByDefaultsAsync(cancellationToken).ConfigureAwait(false);

            var reportViewModel = objectFactory.Create<ReportViewModel>();
            reportViewModel.EmbedToken = embeddingConfig.Token;
            reportViewModel.EmbedUrl = embeddingConfig.EmbedUrl;
            reportViewModel.ReportId = embeddingConfig.Id;
            reportViewModel.ElemType = embeddingConfig.ElemType;
            // The report title comes from its own white-label call, separate from the command's
            // DisplayName.
            reportViewModel.Tittle = whiteLabelService.DataAnalyticsReport();
            // The log records whether a token is set, not the token itself.
            logger.Debug($"OpenDataAnalyticsReportCommand -> {reportViewModel.EmbedUrl};has token: {!string.IsNullOrEmpty(reportViewModel.EmbedToken)}; ElemId: {reportViewModel.ReportId}");

            await parameters.SetCurrentViewModelAsync(reportViewModel, cancellationToken).ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}

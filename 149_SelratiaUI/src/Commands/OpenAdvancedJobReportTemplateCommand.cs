/*
 * Opens an existing advanced job report template for editing. It awaits the loading-animation
 * delay on the main view model from the parameters. Then it passes the entity's Oid to the main
 * controller and turns the controller's boolean answer into the command result.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenAdvancedJobReportTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenAdvancedJobReportTemplateCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenAdvancedJobReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenAdvancedJobReportTemplateColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
        {
            await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

            // Success mirrors the controller's return value. The NotAllowed message is attached in
            // both cases, so a false return becomes a failed result that carries that message.
            return new CommandResult(mainController.ToEditAdvancedJobReport(parameters.Oid), LiteralsResx.NotAllowed);
        }
    }
}

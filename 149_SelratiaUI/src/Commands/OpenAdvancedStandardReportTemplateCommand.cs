/*
 * Opens an existing advanced standard report template for editing. It waits on the
 * loading-animation delay of the parameters' main view model and then passes the entity's Oid to
 * the main controller. The controller's boolean reply decides whether the command succeeds.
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
    public class OpenAdvancedStandardReportTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenAdvancedStandardReportTemplateCommand
    {
        private readonly IMainControllerPoco mainController;

        public OpenAdvancedStandardReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenAdvancedStandardReportTemplateColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
        {
            await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

            // The success flag comes straight from the controller call, and
            // LiteralsResx.NotAllowed is set as the message whatever that flag is, so a refused
            // edit is reported as failure with that message.
            return new CommandResult(mainController.ToEditAdvancedStandardReport(parameters.Oid), LiteralsResx.NotAllowed);
        }
    }
}

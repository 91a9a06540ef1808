/*
 * Opens the job report template editor. It awaits the artificial loading-animation delay on the
 * given main view model, then tells the main controller to navigate to the editor. It returns a
 * successful result with an empty message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class EditJobReportTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditJobReportTemplateCommand
    {
        private readonly IMainControllerPoco mainController;

        public EditJobReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }
        
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditJobReportTemplateColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel? parameters, CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) keeps the navigation call on the context that was captured
            // before the delay.
            await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
            mainController.ToEditJobReportTemplate();

            return new CommandResult(true, "");
        }
    }
}

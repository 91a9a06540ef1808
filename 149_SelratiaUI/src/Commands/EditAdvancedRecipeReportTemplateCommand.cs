/*
 * Opens the advanced recipe report template editor. The command awaits the main view model's
 * artificial loading delay, then calls the main controller's navigation method. It reports success
 * with an empty message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditAdvancedRecipeReportTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditAdvancedRecipeReportTemplateCommand
    {
        /// <summary>
        /// Injected controller whose ToEditAdvancedRecipeReportTemplate performs the view change.
        /// </summary>
        private readonly IMainControllerPoco mainController;

        public EditAdvancedRecipeReportTemplateCommand(
            IColibriLoggerSingleton logger,
            IMainControllerPoco mainController,
                       IObjectFactory objectFactory

        )
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Awaited to completion before the controller is called, so the delay always precedes
            // navigation.
            await parameters.StartArtificialDelayForLoadingAnimation();

            mainController.ToEditAdvancedRecipeReportTemplate();

            // Success is fixed here; nothing from the navigation call feeds into the result.
            return new CommandResult(true, string.Empty);
        }

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditAdvancedRecipeReportTemplateColibriCommand; }
        }
    }
}

/*
 * Switches the main view to color-match template editing. Execution first awaits a 500 ms
 * artificial delay on the passed view model so its loading animation can run. It then tells the
 * main controller to navigate and reports success with an empty message. The display name is the
 * command type's own display name passed through the white-label service.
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
    public class EditColorMatchTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IEditColorMatchTemplateCommand
    {
        private readonly IMainControllerPoco mainController;
        private readonly IWhiteLabelService whiteLabelService;

        public EditColorMatchTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController,
            IWhiteLabelService whiteLabelService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
            this.whiteLabelService = whiteLabelService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditColorMatchTemplateColibriCommand;

        public override string DisplayName => whiteLabelService.Whiten(ColibriCommandType.DisplayName);

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured synchronization context, so the
            // controller call below runs back on the context that started the command rather than
            // on a pool thread.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToEditCMTemplate();
            return new CommandResult(true, string.Empty);
        }
    }
}

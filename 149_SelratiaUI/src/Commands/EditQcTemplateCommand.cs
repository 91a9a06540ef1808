/*
 * Opens the QC template editor. It awaits the artificial loading-animation delay on the given main
 * view model, then calls the main controller's QC template navigation with the argument true. It
 * returns a successful result with an empty message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class EditQcTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditQcTemplateCommand
    {
        private readonly IMainControllerPoco mainController;

        public EditQcTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.mainController = mainController;
        }
        
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditQcTemplateColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, so the navigation call after
            // the delay runs there.
            await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
            mainController.ToEditQCTemplate(true);

            return new CommandResult(true, "");
        }
    }
}

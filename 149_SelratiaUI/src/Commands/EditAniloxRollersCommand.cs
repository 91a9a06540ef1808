/*
 * Opens the anilox roller editor. The command creates a fresh editor view model through the object
 * factory and awaits its initialisation. Only then does it make that model the main view model's
 * current view, so the host never receives an uninitialised instance.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.AniloxRollerEditor.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditAniloxRollersCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        public EditAniloxRollersCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
        {
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Each execution builds a new view model; no instance is kept or reused between runs.
            var viewModel = await CreateAsync().ConfigureAwait(false);

            // The cancellation token is passed only to this call; creation and initialisation run
            // regardless of it.
            await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }

        private async Task<AniloxRollerEditorBaseViewModel> CreateAsync()
        {
            var viewModel = ObjectFactory.Create<AniloxRollerEditorBaseViewModel>();

            // Initialisation must finish before the instance is returned, because the caller
            // displays it right away.
            await viewModel.InitAsync().ConfigureAwait(false);

            return viewModel;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditAniloxRollersColibriCommand; }
        }
    }
}

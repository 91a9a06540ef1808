/*
 * Main-menu command that replaces the current view with a thickness-definition editor. Each run
 * asks the injected ThicknessDefinitionEditorWindowModel for a
 * ThicknessDefinitionEditorBaseViewModel, awaits its InitAsync, and only then passes it to the
 * parameter's SetCurrentViewModelAsync, returning success with an empty message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;
using Selratia.Ui.ThicknessDefinitionEditor.App;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;

namespace Selratia.Ui.Commands
{
    public class EditThicknessDefinitionsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly ThicknessDefinitionEditorWindowModel thicknessDefinitionEditorWindowModel;

        public EditThicknessDefinitionsCommand(IColibriLoggerSingleton logger, ThicknessDefinitionEditorWindowModel thicknessDefinitionEditorWindowModel, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.thicknessDefinitionEditorWindowModel = thicknessDefinitionEditorWindowModel;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditThicknessDefinitionsColibriCommand;

        /// <summary>
        /// Delegates creation to the window model; this wrapper adds no state of its own.
        /// </summary>
        private ThicknessDefinitionEditorBaseViewModel Create()
        {
            return thicknessDefinitionEditorWindowModel.CreateThicknessDefinitionEditorBaseViewModel();
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel = Create();
            // Initialisation finishes before the view model is set as current, so the view is
            // handed an editor whose InitAsync has completed; the cancellation token reaches only
            // SetCurrentViewModelAsync, not InitAsync.
            await thicknessDefinitionEditorBaseViewModel.InitAsync().ConfigureAwait(false);
            await parameters.SetCurrentViewModelAsync(thicknessDefinitionEditorBaseViewModel, cancellationToken).ConfigureAwait(false);

            return new CommandResult(true, string.Empty);
        }
    }
}

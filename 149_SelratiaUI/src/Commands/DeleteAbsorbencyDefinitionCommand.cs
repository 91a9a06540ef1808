/*
 * Context-menu command that deletes the selected absorbency definitions. It holds no state and
 * delegates the deletion to the editor view model's own DeleteCommand. CanExecute allows it only
 * while the editor reports at least one selected definition Oid.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.AbsorbencyDefinitionEditor.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class DeleteAbsorbencyDefinitionCommand : BaseCommandAsyncWithBaseResult<DeleteAbsorbencyDefinitionCommand.Parameters>,
        IContextMenuCommand<DeleteAbsorbencyDefinitionCommand.Parameters>
    {
        public DeleteAbsorbencyDefinitionCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // Success is returned once the view model's command finishes; this method does not
            // inspect what that command did.
            await parameters.AbsorbencyDefinitionEditorMainViewModel.DeleteCommand.Execute().ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // The selection is read again on every CanExecute call, so the answer follows the
            // editor's current selection.
            return contextMenuParameters.AbsorbencyDefinitionEditorMainViewModel.GetAllSelectedAbsorbencyDefinitionOids().Count>0;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteAbsorbencyDefinitionColibriCommand;

        public class Parameters : ContextMenuParameters
        {
            public AbsorbencyDefinitionEditorMainViewModel AbsorbencyDefinitionEditorMainViewModel { get; }

            public Parameters(AbsorbencyDefinitionEditorMainViewModel absorbencyDefinitionEditorMainViewModel)
            {
                AbsorbencyDefinitionEditorMainViewModel = absorbencyDefinitionEditorMainViewModel;
            }
        }
    }
}

/*
 * Context-menu command that hands deletion of the selected thickness definitions to the editor
 * view model by calling its ConfirmDelete. The command is enabled only while the view model
 * reports at least one selected definition oid. Execution finishes synchronously and returns a
 * success result wrapped in an already completed task.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class DeleteThicknessDefinitionCommand
    : BaseCommandAsyncWithBaseResult<DeleteThicknessDefinitionCommand.Parameters>, IContextMenuCommand<DeleteThicknessDefinitionCommand.Parameters>
    {
        /// <summary>
        /// Carries the editor view model that both CanExecute and OnExecuteAsync read; it is set
        /// once, in the constructor.
        /// </summary>
        public class Parameters : ContextMenuParameters
        {
            public ThicknessDefinitionEditorBaseViewModel ThicknessDefinitionEditorBaseViewModel { get; }

            public Parameters(ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel)
            {
                ThicknessDefinitionEditorBaseViewModel = thicknessDefinitionEditorBaseViewModel;
            }
        }

        public DeleteThicknessDefinitionCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
        {
        }

        protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // Whatever ConfirmDelete does, this command reports success as soon as the call
            // returns.
            parameters.ThicknessDefinitionEditorBaseViewModel.ConfirmDelete();

            // The cast makes Task.FromResult produce Task<ICommandResultBase> rather than a task
            // of the concrete result type, because Task<T> is not covariant and would not match
            // the override's return type.
            return Task.FromResult((ICommandResultBase)CommandResult.CreateSuccessCommandResult());
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // With an empty selection this returns false and the menu entry is disabled; one or
            // more oids enable it.
            return contextMenuParameters.ThicknessDefinitionEditorBaseViewModel.AllSelectedThicknessDefinitionsOids.Any();
        }

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.DeleteThicknessDefinitionColibriCommand; }
        }
    }
}

/*
 * Context-menu command that starts editing an absorbency definition by running the main editor
 * view model's own EditCommand. CanExecute enables the command only when
 * SingleSelectedAbsorbencyDefinitionOrEmpty holds a non-empty Guid. Execution awaits the delegated
 * command and then reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.AbsorbencyDefinitionEditor.ViewModels;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditAbsorbencyDefinitionCommand
    : BaseCommandAsyncWithBaseResult<EditAbsorbencyDefinitionCommand.Parameters>, IContextMenuCommand<EditAbsorbencyDefinitionCommand.Parameters>
    {
        /// <summary>
        /// Wraps the editor main view model whose selection and EditCommand this command reuses;
        /// the reference is fixed at construction.
        /// </summary>
        public class Parameters : ContextMenuParameters
        {
            public AbsorbencyDefinitionEditorMainViewModel AbsorbencyDefinitionEditorMainViewModel { get; }

            public Parameters(AbsorbencyDefinitionEditorMainViewModel absorbencyDefinitionEditorMainViewModel)
            {
                AbsorbencyDefinitionEditorMainViewModel = absorbencyDefinitionEditorMainViewModel;
            }
        }

        public EditAbsorbencyDefinitionCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
        {
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // Because of ConfigureAwait(false), the continuation that builds the result does not
            // need to resume on the captured context.
            await parameters.AbsorbencyDefinitionEditorMainViewModel.EditCommand.Execute().ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Guid.Empty serves as the "no usable single selection" marker, so when it is returned
            // the menu entry is disabled.
            return contextMenuParameters.AbsorbencyDefinitionEditorMainViewModel.SingleSelectedAbsorbencyDefinitionOrEmpty != Guid.Empty;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditAbsorbencyDefinitionColibriCommand; }
        }
    }
}

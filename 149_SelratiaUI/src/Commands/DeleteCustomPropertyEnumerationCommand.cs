/*
 * Context-menu command that passes deletion of the currently selected custom property enumeration
 * to the editor view model's confirmation method. It completes synchronously with a success result
 * wrapped in a finished task. It is enabled only while an enumeration is selected, i.e. its Oid is
 * not empty.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;
#nullable enable
public class DeleteCustomPropertyEnumerationCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : BaseCommandAsyncWithBaseResult<DeleteCustomPropertyEnumerationCommand.Parameters>(logger, objectFactory), IContextMenuCommand<DeleteCustomPropertyEnumerationCommand.Parameters>
{
    /// <summary>
    /// Carries the editor view model whose selected enumeration the command acts on.
    /// </summary>
    public class Parameters : ContextMenuParameters
    {
        public CustomPropertyEditorBaseViewModel CustomPropertyEditorBaseViewModel { get; }

        public Parameters(CustomPropertyEditorBaseViewModel customPropertyEditorBaseViewModel)
        {
            this.CustomPropertyEditorBaseViewModel = customPropertyEditorBaseViewModel;
        }
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteCustomPropertyEnumerationColibriCommand;

    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // Runs on the caller's thread before the already-completed task is returned, so no
        // awaiting is involved and the token is not used.
        parameters.CustomPropertyEditorBaseViewModel.ConfirmDeleteOfCurrentPropertyEnumeration();
        return Task.FromResult((ICommandResultBase)CommandResult.CreateSuccessCommandResult());
    }

    /// <summary>
    /// An empty enumeration Oid means nothing is selected, which disables the command.
    /// </summary>
    public bool CanExecute(Parameters contextMenuParameters)
    {
        return contextMenuParameters.CustomPropertyEditorBaseViewModel.CurrentPropertyEnumerationOid !=
               Guid.Empty;
    }
}

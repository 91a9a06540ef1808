/*
 * Context-menu command that hands deletion of the custom property type currently selected in the
 * editor to the editor view model's confirmation method, then reports success. It is enabled only
 * while a property type is selected, i.e. its Oid is not empty. The command result never reflects
 * what the confirmation leads to.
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
public class DeleteCustomPropertyCommand(
    IColibriLoggerSingleton logger,
    IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<DeleteCustomPropertyCommand.Parameters>(logger, objectFactory), IContextMenuCommand<DeleteCustomPropertyCommand.Parameters>
{
    /// <summary>
    /// Carries the editor view model whose current selection is the target of the command.
    /// </summary>
    public class Parameters : ContextMenuParameters
    {
        public CustomPropertyEditorBaseViewModel CustomPropertyEditorBaseViewModel { get; }

        public Parameters(CustomPropertyEditorBaseViewModel customPropertyEditorBaseViewModel)
        {
            this.CustomPropertyEditorBaseViewModel = customPropertyEditorBaseViewModel;
        }
    }

    public override ColibriCommandType ColibriCommandType =>
        ColibriCommandType.DeleteCustomPropertyColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // NOTE: Hack because this method wants to be an async method.
        await Task.Delay(0, cancellationToken).ConfigureAwait(false);
        // Returns success as soon as this call returns, regardless of what the user decides in the
        // confirmation.
        parameters.CustomPropertyEditorBaseViewModel.ConfirmDeleteOfCurrentPropertyType();
        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// An empty Oid means no property type is selected, which disables the command.
    /// </summary>
    public bool CanExecute(Parameters contextMenuParameters)
    {
        return contextMenuParameters.CustomPropertyEditorBaseViewModel.CurrentPropertyTypeOid != Guid.Empty;
    }
}

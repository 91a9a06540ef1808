/*
 * Context-menu command that edits the property type currently chosen in a custom property editor
 * view model. CanExecute checks that the view model's CurrentPropertyTypeOid is not Guid.Empty.
 * Execution awaits the view model's EditCurrentPropertyTypeAsync and returns a success result.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditCustomPropertyCommand : BaseCommandAsyncWithBaseResult<EditCustomPropertyCommand.Parameters>,
        IContextMenuCommand<EditCustomPropertyCommand.Parameters>
    {
        public EditCustomPropertyCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : 
            base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditCustomPropertyColibriCommand;
        
        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, 
            CancellationToken cancellationToken)
        {
            // Only the edit itself is awaited; the returned success result does not depend on what
            // the edit did.
            await parameters.CustomPropertyEditorBaseViewModel.EditCurrentPropertyTypeAsync().ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Guid.Empty acts as the no-selection marker: for example, a default Guid gives false
            // here, and any other value gives true.
            return contextMenuParameters.CustomPropertyEditorBaseViewModel.CurrentPropertyTypeOid != 
                Guid.Empty;
        }
        
        /// <summary>
        /// Parameter type for both CanExecute and OnExecuteAsync, wrapping the editor view model
        /// that both methods read from.
        /// </summary>
        public class Parameters : ContextMenuParameters
        {
            public CustomPropertyEditorBaseViewModel CustomPropertyEditorBaseViewModel { get; }

            public Parameters(CustomPropertyEditorBaseViewModel customPropertyEditorBaseViewModel)
            {
                CustomPropertyEditorBaseViewModel = customPropertyEditorBaseViewModel;
            }
        }
    }
}

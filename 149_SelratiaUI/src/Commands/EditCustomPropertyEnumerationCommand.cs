/*
 * Context-menu command for editing the property enumeration currently chosen in a custom property
 * editor view model. CanExecute requires CurrentPropertyEnumerationOid to differ from Guid.Empty.
 * Execution calls the view model's EditPropertyEnumeration and returns a success result.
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
    public class EditCustomPropertyEnumerationCommand : BaseCommandAsyncWithBaseResult<EditCustomPropertyEnumerationCommand.Parameters>,
        IContextMenuCommand<EditCustomPropertyEnumerationCommand.Parameters>
    {
        public EditCustomPropertyEnumerationCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : 
            base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditCustomPropertyEnumerationColibriCommand;
        
        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, 
            CancellationToken cancellationToken)
        {
            // This body has no await, so EditPropertyEnumeration runs synchronously and the method
            // returns an already completed task. Any exception is stored in that task instead of
            // being thrown at the call.
            parameters.CustomPropertyEditorBaseViewModel.EditPropertyEnumeration();
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Checks the enumeration id, not the property type id: for example, a selected type
            // with Guid.Empty as the enumeration id gives false.
            return contextMenuParameters.CustomPropertyEditorBaseViewModel.CurrentPropertyEnumerationOid != 
                Guid.Empty;
        }
        
        /// <summary>
        /// Wraps the editor view model for CanExecute and OnExecuteAsync.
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

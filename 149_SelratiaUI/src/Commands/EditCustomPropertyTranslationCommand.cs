/*
 * Context-menu command for editing the translation of the current custom property. CanExecute
 * requires the editor view model's CurrentPropertyTypeOid to be non-empty. Execution awaits
 * EditCurrentPropertyTranslationAsync on that view model and returns a success result.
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
    public class EditCustomPropertyTranslationCommand : BaseCommandAsyncWithBaseResult<EditCustomPropertyTranslationCommand.Parameters>,
        IContextMenuCommand<EditCustomPropertyTranslationCommand.Parameters>
    {
        public EditCustomPropertyTranslationCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : 
            base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditCustomPropertyTranslationColibriCommand;
        
        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, 
            CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the result be built on any thread once the translation
            // edit finishes.
            await parameters.CustomPropertyEditorBaseViewModel.EditCurrentPropertyTranslationAsync()
                .ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Gated on the property type id, the same check the property edit command uses, so
            // Guid.Empty there gives false.
            return contextMenuParameters.CustomPropertyEditorBaseViewModel.CurrentPropertyTypeOid != 
                Guid.Empty;
        }
        
        /// <summary>
        /// Holds the editor view model read by both CanExecute and OnExecuteAsync.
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

/*
 * Context-menu command that asks a custom property editor view model to clone its currently
 * selected property type. The cloning itself is done by the view model. CanExecute enables the
 * entry only while a property type is selected.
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

namespace Selratia.Ui.Commands
{
    public class CloneCustomPropertyCommand : BaseCommandAsyncWithBaseResult<CloneCustomPropertyCommand.Parameters>, IContextMenuCommand<CloneCustomPropertyCommand.Parameters>
    {
        public CloneCustomPropertyCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(
            logger,
            objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.CloneCustomPropertyColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            Parameters parameters,
            CancellationToken cancellationToken)
        {
            // Waits for the clone to finish before reporting success; exceptions from
            // CloneCurrentPropertyTypeAsync propagate to the caller.
            await parameters.CustomPropertyEditorBaseViewModel.CloneCurrentPropertyTypeAsync().ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Guid.Empty stands for no selected property type, so the entry is disabled then; a
            // null editor view model in the parameters would throw here.
            return contextMenuParameters.CustomPropertyEditorBaseViewModel.CurrentPropertyTypeOid != Guid.Empty;
        }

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

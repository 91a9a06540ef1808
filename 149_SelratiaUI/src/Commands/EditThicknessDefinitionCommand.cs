/*
 * Context-menu command that starts editing the thickness definition held by a
 * ThicknessDefinitionEditorBaseViewModel. The caller wraps that view model in the nested
 * Parameters class. CanExecute inspects its CurrentThicknessDefinitionOid, and OnExecuteAsync
 * hands all the work to the view model's EditAsync and then reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using System;
using System.Threading.Tasks;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;

namespace Selratia.Ui.Commands
{
    public class EditThicknessDefinitionCommand : BaseCommandAsyncWithBaseResult<EditThicknessDefinitionCommand.Parameters>,
        IContextMenuCommand<EditThicknessDefinitionCommand.Parameters>
    {
        public EditThicknessDefinitionCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditThicknessDefinitionColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the rest of the method resume off the captured context;
            // only a success result is built here, so a failing EditAsync propagates as an
            // exception.
            await parameters.ThicknessDefinitionEditorBaseViewModel.EditAsync().ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Returns false while CurrentThicknessDefinitionOid equals Guid.Empty, and true for
            // any other value.
            return contextMenuParameters.ThicknessDefinitionEditorBaseViewModel.CurrentThicknessDefinitionOid != Guid.Empty;
        }

        public class Parameters : ContextMenuParameters
        {
            public ThicknessDefinitionEditorBaseViewModel ThicknessDefinitionEditorBaseViewModel { get; }

            public Parameters(ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel)
            {
                ThicknessDefinitionEditorBaseViewModel = thicknessDefinitionEditorBaseViewModel;
            }
        }
    }
}

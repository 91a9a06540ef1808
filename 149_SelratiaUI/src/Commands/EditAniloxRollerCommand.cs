/*
 * Context-menu command that edits the anilox roller currently shown in an anilox roller editor
 * view model. CanExecute enables the command only when the view model's current roller oid is not
 * Guid.Empty. Execution awaits the view model's EditAniloxRollerAsync and then reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.AniloxRollerEditor.ViewModels;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditAniloxRollerCommand
    : BaseCommandAsyncWithBaseResult<EditAniloxRollerCommand.Parameters>, IContextMenuCommand<EditAniloxRollerCommand.Parameters>
    {
        /// <summary>
        /// Holds the editor view model that the command reads from in CanExecute and acts on in
        /// OnExecuteAsync.
        /// </summary>
        public class Parameters : ContextMenuParameters
        {
            public AniloxRollerEditorBaseViewModel AniloxRollerEditorBaseViewModel { get; }

            public Parameters(AniloxRollerEditorBaseViewModel aniloxRollerEditorBaseViewModel)
            {
                AniloxRollerEditorBaseViewModel = aniloxRollerEditorBaseViewModel;
            }
        }

        public EditAniloxRollerCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
        {
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // The editing work lives in the view model; with ConfigureAwait(false), the result is
            // produced on whatever context the awaited task completes on.
            await parameters.AniloxRollerEditorBaseViewModel.EditAniloxRollerAsync().ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Guid.Empty stands for "no current roller" and disables the entry; any other oid
            // enables it.
            return contextMenuParameters.AniloxRollerEditorBaseViewModel.CurrentAniloxRollerOid != Guid.Empty;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditAniloxRollerColibriCommand; }
        }
    }
}

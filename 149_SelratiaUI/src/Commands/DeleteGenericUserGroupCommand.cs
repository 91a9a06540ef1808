/*
 * A generic context-menu command that deletes the selected user group through a user-group editing
 * view model, for any entity that derives from ModelBase and is nameable. CanExecute reads the
 * grid's first selected id, and OnExecuteAsync awaits the view model's deletion before reporting
 * success.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;

namespace Selratia.Ui.Commands;

public class DeleteGenericUserGroupCommand<TEntity> : BaseCommandAsyncWithBaseResult<DeleteGenericUserGroupCommand<TEntity>.Parameters>, IContextMenuCommand<DeleteGenericUserGroupCommand<TEntity>.Parameters> where TEntity : ModelBase, INameable
{
    public DeleteGenericUserGroupCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // The deletion is awaited, so a failure in DeleteUserGroup surfaces through this command's
        // task instead of being lost.
        await parameters.BaseEditUserGroupViewModel.DeleteUserGroup();
        return CommandResult.CreateSuccessCommandResult();
    }

    public bool CanExecute(Parameters contextMenuParameters)
    {
        // Only the first selected element is checked. The command stays disabled when that id is
        // Guid.Empty.
        return contextMenuParameters.BaseEditUserGroupViewModel.UserGroupsGridViewModel.FirstSelectedElementOid != Guid.Empty;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteGenericUserGroupColibriCommand;

    public class Parameters : ContextMenuParameters
    {
        /// <summary>
        /// Shared by CanExecute, which reads its grid selection, and OnExecuteAsync, which triggers
        /// the deletion.
        /// </summary>
        public BaseEditUserGroupViewModel<TEntity> BaseEditUserGroupViewModel { get; }
        public Parameters(BaseEditUserGroupViewModel<TEntity> editPriceGroupViewModel)
        {
            BaseEditUserGroupViewModel = editPriceGroupViewModel;
        }
    }
}

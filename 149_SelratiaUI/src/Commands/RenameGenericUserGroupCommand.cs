/*
 * Renames the selected entity of a generic user-group editor through a small modal dialog.
 * OnExecuteAsync prefills a ChangeNameViewModel with the selected entity's current name and pushes
 * it onto the modal stack of the editor's root. The rename itself happens later, in the accept
 * callback, which writes the dialog's name back to that same selected entity. The command
 * therefore reports success as soon as the dialog is pushed, not when the user accepts or cancels.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Ui.ContextMenu;

namespace Selratia.Ui.Commands;

public class RenameGenericUserGroupCommand<TEntity> : BaseCommandAsyncWithBaseResult<RenameGenericUserGroupCommand<TEntity>.Parameters>, IContextMenuCommand<RenameGenericUserGroupCommand<TEntity>.Parameters>
    where TEntity : ModelBase, INameable
{
    private readonly IObjectFactory objectFactory;

    public RenameGenericUserGroupCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.RenameGenericUserGroupColibriCommand;

    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        ChangeNameViewModel changeNameViewModel = objectFactory.Create<ChangeNameViewModel>();
        changeNameViewModel.NameLabelText = LiteralsResx.NAME;
        changeNameViewModel.NameLabelText = string.Format(LiteralsResx.New0Name, LiteralsResx.UserGroup);
        changeNameViewModel.Name = parameters.EditPriceGroupViewModel.SelectedEntity.Name;

        TriggerModalDialog(() =>
        {
            // Empty or whitespace-only input leaves the entity's name unchanged and shows an error
            // toast on the editor instead.
            if (!string.IsNullOrWhiteSpace(changeNameViewModel.Name))
            {
                parameters.EditPriceGroupViewModel.SelectedEntity.Name = changeNameViewModel.Name;
            }
            else
            {
                parameters.EditPriceGroupViewModel.ShowMessage(LiteralsResx.PropertyValueCannotBeEmpty, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Error,
                                                               ToastModel.ToastrMessageTypeEnum.Message);
            }

            // The callback hands true to the modal stack in both branches, including the one where
            // the name was rejected.
            return Task.FromResult(true);
        }, parameters, changeNameViewModel, LiteralsResx.RENAME);

        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
    }

    /// <summary>
    /// Throws InvalidOperationException when no editor view model is set. If the editor's root does
    /// not provide a modal stack, the null-conditional call skips the push and no dialog appears.
    /// </summary>
    private void TriggerModalDialog(Func<Task<bool>> modalAction, Parameters parameters, ChangeNameViewModel folderNameViewModel, string acceptButtonString)
    {
        if (parameters.EditPriceGroupViewModel == null)
        {
            throw new InvalidOperationException();
        }

        (parameters.EditPriceGroupViewModel.Root as IModalStackProvider)?.ModalStackViewModel.PushModalDialog(LiteralsResx.RENAME, folderNameViewModel, acceptButtonString,
                                                                                                               LiteralsResx.CANCEL, modalAction, () => true, ModalDialogSize.Small);
    }

    /// <summary>
    /// Enabled only while the editor's user-groups grid reports a first selected element whose Oid
    /// is not Guid.Empty.
    /// </summary>
    public bool CanExecute(Parameters contextMenuParameters)
    {
        return contextMenuParameters.EditPriceGroupViewModel.UserGroupsGridViewModel.FirstSelectedElementOid != Guid.Empty;
    }

    /// <summary>
    /// Carries the editor view model, which supplies the selected entity, the grid selection and
    /// the root that owns the modal stack.
    /// </summary>
    public class Parameters : ContextMenuParameters
    {
        public BaseEditUserGroupViewModel<TEntity> EditPriceGroupViewModel
        {
            get;
        }

        public Parameters(BaseEditUserGroupViewModel<TEntity> editPriceGroupViewModel)
        {
            EditPriceGroupViewModel = editPriceGroupViewModel;
        }
    }
}

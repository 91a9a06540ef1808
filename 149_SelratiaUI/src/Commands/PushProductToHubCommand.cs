/*
 * Pushes the single selected product template to the hub. If a template with that Oid already
 * exists in the hub, it re-pushes at once under the current name and shows a toast. Otherwise it
 * opens a small modal dialog where the user confirms or edits the name. The modal's accept
 * callback checks that the name is filled in and unused in the hub before pushing. ExecuteAsync
 * returns as soon as the dialog is queued, so the outcome of the dialog path is reported only by
 * toasts.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Toastr;
using ObriLin.Core.MessageBox;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class PushProductToHubCommand : BaseCommandAsyncWithBaseResult<PushProductToHubCommandParameters>, IContextMenuCommand<PushProductToHubCommandParameters>
{
    private readonly IHubProductService hubProductService;

    public PushProductToHubCommand(IColibriLoggerSingleton logger, IHubProductService hubProductService, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.hubProductService = hubProductService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushProductToHubCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(PushProductToHubCommandParameters commandParameters, CancellationToken cancellationToken)
    {
        ChangeNameViewModel nameViewModel = new ChangeNameViewModel(Logger);
        // CanExecute lets this run only when there is exactly one item, so the first item is the
        // whole selection.
        var selectedTemplate = commandParameters.Items.FirstOrDefault();

        if (selectedTemplate == null)
        {
            // An empty item list ends here with an exception, before any hub call.
            throw new ArgumentNullException();
        }

        // Only a ProductTemplate seeds the dialog with its current name. Other item types start
        // with whatever name ChangeNameViewModel holds by default.
        if (selectedTemplate is ProductTemplate template)
        {
            nameViewModel.Name = template.Name;
        }

        // Existence is checked by Oid, so an already known template skips the naming dialog
        // entirely.
        if (await this.hubProductService.ProductTemplateExistsInHubAsync(selectedTemplate.Oid, cancellationToken))
        {
            if (await this.hubProductService.PushProductToHubAsync(selectedTemplate.Oid, nameViewModel.Name, cancellationToken))
            {
                commandParameters
                    .MainViewModel
                    .CurrentViewModel
                    .CreateToastr(LiteralsResx.ProductPushSuccessMessage, LiteralsResx.ProductPushSuccessTitle, ToastModel.ToastrTypeEnum.ToastColibri,
                        ToastModel.ToastrMessageTypeEnum.ToastSuccess);

                return CommandResult.CreateSuccessCommandResult();
            }

            // This is the only path that returns a failed result. The dialog path below always
            // returns success.
            return CommandResult.CreateFailedCommandResult(LiteralsResx.ProductPushFailedMessage);
        }

        // The accept callback runs later, when the user confirms. Returning false after a message
        // box leaves the name unpushed. Returning true comes after a push attempt, whether that
        // push succeeded or not.
        TriggerModalDialog(async () =>
        {
            // Both the empty-name and duplicate-name checks run before PushProductToHubAsync, so
            // an invalid name never reaches the hub.
            if (string.IsNullOrEmpty(nameViewModel.Name))
            {
                commandParameters.RamphastosNameExistsMessageBox.Show(LiteralsResx.ProductNameCannotBeEmpty, "",
                    MessageBoxButtons.Ok, null);

                return false;
            }

            if (await this.hubProductService.ProductNameExistsInHubAsync(nameViewModel.Name, cancellationToken))
            {
                commandParameters.RamphastosNameExistsMessageBox.Show(LiteralsResx.ProductNameExistsInHub, "",
                    MessageBoxButtons.Ok, null);

                return false;
            }

            if (await this.hubProductService.PushProductToHubAsync(selectedTemplate.Oid, nameViewModel.Name, cancellationToken))
            {
                commandParameters
                    .MainViewModel
                    .CurrentViewModel
                    .CreateToastr(LiteralsResx.ProductPushSuccessMessage, LiteralsResx.ProductPushSuccessTitle, ToastModel.ToastrTypeEnum.HubPushSuccess,
                        ToastModel.ToastrMessageTypeEnum.ToastSuccess);
            }
            else
            {
                commandParameters
                    .MainViewModel
                    .CurrentViewModel
                    .CreateToastr(LiteralsResx.ProductPushFailedMessage, LiteralsResx.ProductPushFailedTitle, ToastModel.ToastrTypeEnum.HubPushSuccess,
                        ToastModel.ToastrMessageTypeEnum.ToastError);
            }

            return true;
        }, nameViewModel,
            LiteralsResx.PushProductToColorManager,
            LiteralsResx.PushProductToColorManager,
            LiteralsResx.CANCEL, commandParameters.ModalStackProvider);

        // Success here only means the dialog was handed to the modal stack, or skipped because a
        // provider was missing. It does not mean the product was pushed.
        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Shows the name dialog on the given modal stack. If either the view model or the provider is
    /// null, it logs and returns without showing anything, and the caller still reports success.
    /// </summary>
    private void TriggerModalDialog(Func<Task<bool>> modalAction, ChangeNameViewModel? folderNameViewModel, string title, string acceptButtonString,
        string cancelButtonName, IModalStackProvider? modalStackProvider)
    {
        if (folderNameViewModel == null)
        {
            Logger.Debug("folderNameViewModel was null. No modal dialog.");
            return;
        }

        if (modalStackProvider == null)
        {
            Logger.Warn("Root is not an IModalStackProvider. No modal dialog.");
            return;
        }

        // The cancel callback awaits a 1 ms delay and then returns true. It pushes nothing.
        modalStackProvider.ModalStackViewModel.PushModalDialog(title, folderNameViewModel, acceptButtonString, cancelButtonName, modalAction, async () =>
        {
            await Task.Delay(1)
                .ConfigureAwait(false);
            return true;
        }, ModalDialogSize.Small);
    }

    /// <summary>
    /// Available only in product template folders and only with exactly one selected item. A null
    /// or multi-item collection fails the property pattern.
    /// </summary>
    public bool CanExecute(PushProductToHubCommandParameters contextMenuCommandParameters)
    {
        if (contextMenuCommandParameters.FolderType != FolderType.ProductTemplate)
        {
            return false;
        }

        return contextMenuCommandParameters.Items is { Count: 1 };
    }
}

/*
 * A main-menu command that lets the current user change their default groups in a small modal
 * dialog. Execution builds a new EditDefaultGroupViewModel and loads the user and the user's
 * groups through AdministrationUiService. It fills the view model with a combined UI model and
 * triggers the dialog with save and cancel callbacks. The command returns success right after
 * triggering; saving or resetting happens later in those callbacks. IsEnabled turns the command
 * off when SAML SSO is enabled and a folder-access default group is defined.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Administration.Models;
using Selratia.Ui.Administration.Service;
using Selratia.Ui.Administration.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;

namespace Selratia.Ui.Commands;

public class ChangeDefaultGroupCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly AdministrationUiService administrationUiService;
    private readonly IObjectFactory objectFactory;
    private readonly ISamlSsoConfiguration samlSsoConfiguration;

    public ChangeDefaultGroupCommand(IColibriLoggerSingleton logger,
                                     IObjectFactory objectFactory,
                                     AdministrationUiService administrationUiService,
                                     ISamlSsoConfiguration samlSsoConfiguration) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
        this.administrationUiService = administrationUiService;
        this.samlSsoConfiguration = samlSsoConfiguration;
    }

    /// <summary>
    /// Both SSO conditions must hold to force the command off. If either is false, the base class
    /// decides.
    /// </summary>
    public override bool IsEnabled
    {
        get
        {
            if (samlSsoConfiguration.SamlSsoEnabled && samlSsoConfiguration.IsFolderAccessDefaultGroupDefined)
            {
                return false;
            }

            return base.IsEnabled;
        }
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
                                                                     CancellationToken cancellationToken)
    {
        // A fresh view model on every execution, so edits from an earlier dialog are not carried
        // over.
        var viewModel = objectFactory.Create<EditDefaultGroupViewModel>();
        // The user id and group list both come from IUserState instances created through the
        // object factory at this point, so they reflect the state when the command runs.
        var userUserWithDefaultGroups = await administrationUiService.GetUserAsync(objectFactory.Create<IUserState>().GetUserId(), cancellationToken)
                                                                      .ConfigureAwait(false);

        var groups = await administrationUiService.GetUserGroupsAsync(objectFactory.Create<IUserState>().GetUserGroups(), cancellationToken)
                                                  .ConfigureAwait(false);

        // The view model needs the user and the resolved group objects together, so both awaits
        // above must complete before this call.
        viewModel.SetUser(new ColibriUserWithGroupsUiModel(userUserWithDefaultGroups, groups));

        // TriggerModalDialog is not awaited. The lambdas capture this execution's view model and
        // cancellation token, and the token is used later by the save callback.
        parameters.TriggerModalDialog(
                                      () => { return SaveDefaultGroupsAsync(viewModel, cancellationToken); },
                                      () => { return CancelAsync(viewModel); },
                                      viewModel,
                                      LiteralsResx.ChangeDefaultGroup,
                                      LiteralsResx.OK,
                                      LiteralsResx.CANCEL,
                                      ModalDialogSize.Small);

        // Success means only that the dialog was shown; the user's choice is handled by the
        // callbacks.
        return new CommandResult(true, string.Empty);
    }

    /// <summary>
    /// Saves whatever the view model reports as edited and returns true. An exception from the
    /// service propagates to the dialog's caller instead of returning false.
    /// </summary>
    private async Task<bool> SaveDefaultGroupsAsync(EditDefaultGroupViewModel viewModel, CancellationToken cancellationToken)
    {
        var user = viewModel.GetEditedUser();

        await administrationUiService.SaveDefaultGroupsAsync(user, cancellationToken).ConfigureAwait(false);

        return true;
    }

    /// <summary>
    /// Static because it touches only the passed view model. Reset discards the edits, and the
    /// completed true result is returned without any await.
    /// </summary>
    private static Task<bool> CancelAsync(EditDefaultGroupViewModel viewModel)
    {
        viewModel.Reset();

        return Task.FromResult(true);
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.ChangeDefaultGroupColibriCommand;
}

/*
 * Context-menu command that opens group-access editing for a library folder. The parameters
 * capture the folder's id and folder type when they are built. CanExecuteCommand refuses a folder
 * whose type has no read-write permission, and also the root folder of that type. Otherwise it
 * asks whether the current user's principal holds that permission. OnExecuteAsync waits for the
 * loading animation and then tells the main controller to navigate to group-access editing for the
 * captured id.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;

namespace Selratia.Ui.Commands;

public class EditGroupAccessCommand : ContextMenuBaseCommand<EditGroupAccessCommand.GroupAccessCommandParameters>, IEditGroupAccessCommand
{
    private readonly IMainControllerPoco mainController;
    private readonly IObjectFactory objectFactory;

    public EditGroupAccessCommand(IColibriLoggerSingleton logger,
        IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
        this.objectFactory = objectFactory;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(
        GroupAccessCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the captured context, so the navigation call below runs
        // there.
        await SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(true);
        mainController.ToEditGroupAccess(parameters.Oid);

        return new CommandResult(true, string.Empty);
    }


    protected override bool CanExecuteCommand(GroupAccessCommandParameters contextMenuParameters)
    {
        // The checks run in order: a missing permission or the root folder returns false before
        // any user state is requested from the factory.
        var permission = contextMenuParameters.FolderType.FolderReadWritePermission;
        if (permission == null)
        {
            return false;
        }

        if (contextMenuParameters.FolderType.RootFolderOid == contextMenuParameters.Oid)
        {
            return false;
        }

        // An IUserState is requested from the factory on each check, so the result depends on the
        // principal that object exposes at that moment.
        return ClaimsPrincipalExtensions.HasColibriPermission(objectFactory.Create<IUserState>().Principal, permission);
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditGroupAccessColibriCommand;

    /// <summary>
    /// Oid and FolderTypeClass are read once, at construction. From then on the command works from
    /// these two stored values rather than from the folder.
    /// </summary>
    public class GroupAccessCommandParameters : ContextMenuParameters
    {
        public GroupAccessCommandParameters(IPreviewFolder folder)
        {
            Oid = folder.Oid;
            FolderType = folder.FolderTypeClass;
        }

        public Guid Oid { get; }
        public FolderType FolderType { get; }
    }
}

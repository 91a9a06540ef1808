/*
 * Shared base for the recipe hub commands. Execution passes the context-menu parameters and the
 * subclass's Mode to PushRecipeToColorHubUiService.PushRecipesToHubAsync. The base also decides
 * when the menu entry is available: the folder type must be Result, taken either from the
 * parameters or from the first search result. The menu is then hidden on the root folder and shown
 * for a non-root folder or a pushable first item.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;
using Selratia.Domain.DbModelFragments.SpectralPrediction;

namespace Selratia.Ui.Commands;

public abstract class PushRecipeToHubCommandBase : BaseCommandAsyncWithBaseResult<PushRecipeToHubCommandParameters>, IContextMenuCommand<PushRecipeToHubCommandParameters>
{
    private readonly PushRecipeToColorHubUiService pushRecipeToPosUiService;

    protected PushRecipeToHubCommandBase(IColibriLoggerSingleton logger, IObjectFactory objectFactory, PushRecipeToColorHubUiService pushRecipeToPosUiService)
        : base(logger, objectFactory)
    {
        this.pushRecipeToPosUiService = pushRecipeToPosUiService;
    }

    protected override Task<ICommandResultBase> OnExecuteAsync(PushRecipeToHubCommandParameters parameters, CancellationToken cancellationToken)
    {
        return this.pushRecipeToPosUiService.PushRecipesToHubAsync(parameters, this.Mode, cancellationToken);
    }

    public bool CanExecute(PushRecipeToHubCommandParameters contextMenuParameters)
    {
        return this.IsPushToPosAllowed(contextMenuParameters);
    }

    protected abstract HubRecipePushMode Mode { get; }

    private bool IsPushToPosAllowed(PushRecipeToHubCommandParameters parameters)
    {
        // When the parameters carry no folder type, a first item that is a search result supplies
        // one through its search data type.
        FolderType? folderType = parameters.FolderType;
        var firstItem = parameters.Items.FirstOrDefault();
        var result = firstItem as IPreviewSearchResult;

        if (folderType == null && result != null)
        {
            folderType = FolderType.GetFolderType(result.SearchDataTypeSafe.TypeEnum);
        }

        if (folderType != FolderType.Result)
        {
            return false;
        }

        // This compares the folder type as passed in, not the derived one. When that is null,
        // null?.RootFolderOid gives null and never equals a Guid, so this check is passed.
        if (parameters.FolderType?.RootFolderOid == parameters.FolderOid)
        {
            return false;
        }

        // Example: a Result folder with a non-empty Oid that is not its root gives true here,
        // whatever the items are. With an empty Oid, the first item must be a Result, Recipe or
        // LibraryRecipeDto.
        var isRoot = parameters.FolderOid != Guid.Empty;
        var isItemPushable = firstItem is Result || firstItem is Recipe || firstItem is LibraryRecipeDto;

        return isRoot || isItemPushable;
    }
}

/*
 * Shared base for pushing standards to the hub. Execution awaits PushStandardUiService, which lets
 * the user select a collection and pushes with the subclass's PushMode. The command then reports
 * success, and a service exception propagates. CanExecute accepts only Standard or Catalog
 * folders, rules out the root folder, and needs either a folder Oid or a pushable first item.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public abstract class PushStandardToHubCommandBase :
    BaseCommandAsyncWithBaseResult<PushStandardToHubCommandParameters>,
    IContextMenuCommand<PushStandardToHubCommandParameters>
{
    private readonly PushStandardUiService pushStandardUiService;

    protected PushStandardToHubCommandBase(IColibriLoggerSingleton logger, IObjectFactory objectFactory, PushStandardUiService pushStandardUiService)
        : base(logger, objectFactory)
    {
        this.pushStandardUiService = pushStandardUiService;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(PushStandardToHubCommandParameters parameters, CancellationToken cancellationToken)
    {
        await this.pushStandardUiService.SelectCollectionAndPushStandardToHubAsync(parameters, PushMode, cancellationToken);
        return CommandResult.CreateSuccessCommandResult();
    }

    public bool CanExecute(PushStandardToHubCommandParameters contextMenuParameters)
    {
        var firstItem = contextMenuParameters.Items.FirstOrDefault();
        var libraryPreviewElement = firstItem as IPreviewSearchResult;
        var folderType = contextMenuParameters.FolderType;

        // The root check runs before the folder type is derived, so it uses only the folder type
        // that was passed in. A null type skips this check because a null RootFolderOid never
        // equals the Oid.
        if (contextMenuParameters.FolderType?.RootFolderOid == contextMenuParameters.FolderOid)
        {
            return false;
        }

        // With no folder type given, a first item that is a search result supplies the type from
        // its search data type. Example: a catalog search result makes this Catalog and passes the
        // next check.
        if (folderType == null && libraryPreviewElement != null)
        {
            folderType = FolderType.GetFolderType(libraryPreviewElement.SearchDataTypeSafe.TypeEnum);
        }

        if (folderType != FolderType.Standard && folderType != FolderType.Catalog)
        {
            return false;
        }

        // A non-empty folder Oid allows pushing the whole folder; otherwise the first item must be
        // a sample, a standard or a search result.
        var isFolderStandard = contextMenuParameters.FolderOid != Guid.Empty;
        // Any search result counts as pushable here. Its type has already been narrowed to
        // Standard or Catalog above whenever it supplied the folder type.
        var isItemPushable = firstItem is IPreviewSample || firstItem is IPreviewSearchResult || firstItem is IPreviewStandard;

        return isFolderStandard || isItemPushable;
    }

    protected abstract HubStandardPushMode PushMode { get; }
}

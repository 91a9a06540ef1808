/*
 * Pushes standards to the hub after creating a new collection for them, through
 * PushStandardUiService. Success is reported once that call completes. Its CanExecute is stricter
 * than the shared standard base: the folder type is not derived from the items, so the type passed
 * in must already be Standard or Catalog.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class PushStandardToHubWithNewCollectionCommand :
    BaseCommandAsyncWithBaseResult<PushStandardToNewCollectionCommandParameters>,
    IContextMenuCommand<PushStandardToNewCollectionCommandParameters>
{
    private readonly PushStandardUiService pushStandardUiService;

    public PushStandardToHubWithNewCollectionCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, PushStandardUiService pushStandardUiService)
        : base(logger, objectFactory)
    {
        this.pushStandardUiService = pushStandardUiService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushStandardToNewCollectionHubCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(PushStandardToNewCollectionCommandParameters parameters, CancellationToken cancellationToken)
    {
        await this.pushStandardUiService.CreateNewCollectionAndPushStandardToHubAsync(parameters, cancellationToken);
        return CommandResult.CreateSuccessCommandResult();
    }

    public bool CanExecute(PushStandardToNewCollectionCommandParameters contextMenuParameters)
    {
        // There is no fallback to the first item's search data type here. The folder type as given
        // must be Standard or Catalog.
        if (contextMenuParameters.FolderType != FolderType.Standard && contextMenuParameters.FolderType != FolderType.Catalog)
        {
            return false;
        }

        if (contextMenuParameters.FolderType?.RootFolderOid == contextMenuParameters.FolderOid)
        {
            return false;
        }

        // A search result qualifies only when its own data type is Standard or Catalog. In that
        // case it is accepted without looking at the folder Oid.
        if (contextMenuParameters.Items?.FirstOrDefault() is IPreviewSearchResult libraryPreviewElement)
        {
            if (libraryPreviewElement.SearchDataTypeSafe == SearchDataType.Standard || libraryPreviewElement.SearchDataTypeSafe == SearchDataType.Catalog)
            {
                return true;
            }
        }

        var isFolderStandard = contextMenuParameters.FolderOid != Guid.Empty;
        // Unlike the shared base, a search result of another type is not pushable by item. Without
        // a folder Oid, only a first item that is a sample or a standard allows the command.
        var isItemPushable = contextMenuParameters.Items?.FirstOrDefault() is IPreviewSample || contextMenuParameters.Items?.FirstOrDefault() is IPreviewStandard;

        return isFolderStandard || isItemPushable;
    }
}

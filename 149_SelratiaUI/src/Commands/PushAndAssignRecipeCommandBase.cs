/*
 * Shared base for context-menu commands that push and assign recipes through
 * PushAndAssignRecipeUiService; subclasses supply only the HubRecipePushMode. Execution forwards
 * the parameters and mode to the service and reports success after it completes. Exceptions from
 * the service are not caught here. CanExecute decides availability from the folder type and the
 * first selected item.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public abstract class PushAndAssignRecipeCommandBase : BaseCommandAsyncWithBaseResult<PushAndAssignRecipesCommandParameters>,
        IContextMenuCommand<PushAndAssignRecipesCommandParameters>
    {
        private readonly PushAndAssignRecipeUiService pushAndAssignRecipeUiService;
        /// <summary>
        /// Each subclass picks the push mode that is handed to the service.
        /// </summary>
        protected abstract HubRecipePushMode Mode { get; }

        protected PushAndAssignRecipeCommandBase(IColibriLoggerSingleton logger, IObjectFactory objectFactory,
                                                 PushAndAssignRecipeUiService pushAndAssignRecipeUiService) : base(logger, objectFactory)
        {
            this.pushAndAssignRecipeUiService = pushAndAssignRecipeUiService;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(PushAndAssignRecipesCommandParameters parameters, CancellationToken cancellationToken)
        {
            await pushAndAssignRecipeUiService.PushAndAssignAsync(parameters, Mode, cancellationToken);
            return CommandResult.CreateSuccessCommandResult();
        }


        /// <summary>
        /// Only the first item is inspected. The folder type comes from the parameters; if that is
        /// null and the first item is a search result, it comes from the search data type. Any type
        /// other than Result is rejected, and so is a folder id equal to the root folder of the
        /// parameters' folder type. Otherwise, a non-empty folder id or a Result, Recipe or
        /// LibraryRecipeDto item enables the command. For example, a Recipe with Guid.Empty as
        /// folder id returns true, but an item of none of those types with Guid.Empty returns
        /// false.
        /// </summary>
        public bool CanExecute(PushAndAssignRecipesCommandParameters contextMenuParameters)
        {
            var item = contextMenuParameters.Items.FirstOrDefault();
            var searchResult = item as IPreviewSearchResult;
            var folderType = contextMenuParameters.FolderType;
            if (folderType == null && searchResult != null)
            {
                folderType = FolderType.GetFolderType(searchResult.SearchDataTypeSafe.TypeEnum);
            }

            if (folderType != FolderType.Result)
            {
                return false;
            }

            if (contextMenuParameters.FolderType?.RootFolderOid == contextMenuParameters.FolderOid)
            {
                return false;
            }

            var isFolder = contextMenuParameters.FolderOid != Guid.Empty;

            var isRecipe = item is Result || item is Recipe || item is LibraryRecipeDto;

            return isFolder || isRecipe;
        }
    }
}

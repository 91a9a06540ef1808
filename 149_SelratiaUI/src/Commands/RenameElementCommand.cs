/*
 * Renames a library preview element after checking the input, the root-folder status and a
 * per-folder-type rename permission for the current claims principal. IsRenameAllowed holds these
 * checks and is shared by two callers: CanRename, which lets callers ask for the outcome without
 * running the command, and OnExecuteAsync, which runs the checks again before changing anything.
 * Execution then takes one of three paths. Brands go to the brand-and-design service, results have
 * their recipe loaded and saved under the new name, and every other entity is renamed through the
 * repository service, after being loaded first if the passed element lacks parent-folder
 * information.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

public class RenameElementCommand : BaseCommandAsyncWithBaseResult<RenameElementCommand.Parameters>
{
    private readonly IRenamePermissionMap renamePermissionMap;
    private readonly IRepositoryService repositoryService;
    private readonly IBrandAndDesignService brandAndDesignService;
    private readonly IRecipeRepository recipeRepository;
    private readonly IObjectFactory objectFactory;
    private readonly IDataBrowserBizService dataBrowserBizService;

    public RenameElementCommand(IColibriLoggerSingleton logger,
                                IRenamePermissionMap renamePermissionMap,
                                IRepositoryService repositoryService,
                                IBrandAndDesignService brandAndDesignService,
                                IRecipeRepository recipeRepository,
                                IObjectFactory objectFactory,
                                IDataBrowserBizService dataBrowserBizService)
        : base(logger, objectFactory)
    {
        this.renamePermissionMap = renamePermissionMap;
        this.repositoryService = repositoryService;
        this.brandAndDesignService = brandAndDesignService;
        this.recipeRepository = recipeRepository;
        this.objectFactory = objectFactory;
        this.dataBrowserBizService = dataBrowserBizService;
    }

    /// <summary>
    /// Returns only the Success flag of the checks that OnExecuteAsync also applies, so an entry
    /// enabled by this method can still fail later during loading or saving.
    /// </summary>
    public bool CanRename(IPreviewElement entity, FolderType folderType)
    {
        return IsRenameAllowed(entity, folderType).Success;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.RenameElementColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // CheckInput runs outside the try block, so a null parameter object or a null member
        // throws ArgumentNullException to the caller instead of becoming a failed result.
        CheckInput(parameters);
        // A refused rename is returned unchanged and carries its localized reason, one of EMPTY,
        // INVALID, NOT_ROOT_FOLDER or USER_HAS_NO_PERMISSIONS.
        var renameAllowed = IsRenameAllowed(parameters.Entity, parameters.FolderType);
        if (!renameAllowed.Success)
        {
            return renameAllowed;
        }

        var newName = parameters.NewName;

        try
        {
            //special handling for brand only
            if (parameters.FolderType == FolderType.Brand && parameters.Entity is BrandUiModel brand)
            {
                await brandAndDesignService.BrandRenameAsync(brand.Oid, newName, cancellationToken).ConfigureAwait(false);
                return new CommandResult(true, LiteralsResx.Success);
            }

            // For a result, the new name is written to the first recipe found by the result's Oid
            // and saved. If no recipe is found, the command returns an INVALID failure without
            // saving anything.
            if (parameters.FolderType == FolderType.Result && parameters.Entity is Result result)
            {
                var resultFilterSet = new ResultFilterSet(result.Oid) { ForNavigation = true };
                var loadResult = recipeRepository.GetByFilterAsync(resultFilterSet, cancellationToken).ConfigureAwait(false);
                var recipe = (await loadResult).FirstOrDefault();
                if (recipe == null)
                {
                    Logger.WarnFormat("Could not load recipe '{0}'", result.Oid);
                    return CommandResult.CreateFailedCommandResult(LiteralsResx.INVALID);
                }
                recipe.Name = newName;
                var saveAwaitable = recipeRepository.SaveAsync(recipe, cancellationToken).ConfigureAwait(false);
                await saveAwaitable;
                return CommandResult.CreateSuccessCommandResult();
            }

            // An entity that already exposes a parent folder Oid goes straight to TryRenameAsync.
            // Any other entity is reloaded through the data browser and refused with INVALID if
            // nothing comes back or the loaded object still lacks that interface.
            if (parameters.Entity is not INameableWithParentFolderOid nameableWithParentFolderOid)
            {
                //might not be in contextMenuParameters -> search the entity
                nameableWithParentFolderOid = await dataBrowserBizService.LoadElementAsync(parameters.Entity, cancellationToken) as INameableWithParentFolderOid;
                if (nameableWithParentFolderOid == null)
                {
                    Logger.WarnFormat("Could not load entity '{0}' to rename.", parameters.Entity?.Oid);
                    return new CommandResult(false, LiteralsResx.INVALID);
                }
            }

            var (success, message) = await repositoryService.TryRenameAsync(nameableWithParentFolderOid, newName, cancellationToken).ConfigureAwait(false);
            return new CommandResult(success, message);
        }
        catch (Exception ex)
        {
            // Any exception from the three paths is logged and reported as an ERROR failure rather
            // than rethrown, and that includes an OperationCanceledException from the token.
            Logger.Error("Could not rename entity!", ex);
            return new CommandResult(false, LiteralsResx.ERROR);
        }
    }

    /// <summary>
    /// The checks run in a fixed order and the first failure wins: null entity, unknown folder
    /// type, root folder, then permission. For a search result the folder type is recomputed from
    /// its search data type, overriding the argument. That override applies only inside this
    /// method, because OnExecuteAsync still branches on parameters.FolderType.
    /// </summary>
    private CommandResult IsRenameAllowed(IPreviewElement entity, FolderType folderType)
    {
        if (entity == null)
        {
            return new CommandResult(false, LiteralsResx.EMPTY);
        }

        var nameableWithParentFolderOid = entity as INameableWithParentFolderOid;

        if (entity is IPreviewSearchResult searchResult)
        {
            folderType = FolderType.GetFolderType(searchResult.SearchDataTypeSafe.TypeEnum);
        }
        if (folderType == null)
        {
            return new CommandResult(false, LiteralsResx.INVALID);
        }

        // Only an entity that is both INameableWithParentFolderOid and an IPreviewFolder flagged
        // as root is refused here.
        if (nameableWithParentFolderOid is IPreviewFolder { IsRootFolder: true })
        {
            return new CommandResult(false, LiteralsResx.NOT_ROOT_FOLDER);
        }

        // The principal is fetched from a newly created provider on every check rather than held
        // in a field.
        if (!renamePermissionMap.HasRenamePermission(folderType, objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal))
        {
            Logger.DebugFormat("No permission to rename entity '{0}'.", nameableWithParentFolderOid?.Name);
            return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
        }

        return new CommandResult(true, string.Empty);
    }

    private static void CheckInput(Parameters parameters)
    {
        if (parameters is null)
        {
            throw new ArgumentNullException(nameof(parameters));
        }

        if (parameters.Entity is null)
        {
            throw new ArgumentNullException(nameof(parameters.Entity));
        }

        if (parameters.FolderType is null)
        {
            throw new ArgumentNullException(nameof(parameters.FolderType));
        }

        if (parameters.NewName is null)
        {
            throw new ArgumentNullException(nameof(parameters.NewName));
        }
    }

    /// <summary>
    /// Immutable input for the command. CheckInput requires all three values to be non-null, but an
    /// empty NewName is not rejected at that stage.
    /// </summary>
    public class Parameters
    {
        public Parameters(string newName, IPreviewElement entity, FolderType folderType)
        {
            NewName = newName;
            Entity = entity;
            FolderType = folderType;
        }

        public string NewName { get; }
        public IPreviewElement Entity { get; }
        public FolderType FolderType { get; }
    }
}

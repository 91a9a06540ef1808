/*
 * Deletes the preview elements picked from a context menu. It loads their models, splits them into
 * one pass per runtime type, and derives a folder type for each pass when none is given. Each pass
 * checks the current user's permission for that folder type. Brands are handed to the brand
 * service. Anything else goes to the repository for the type, optionally after a yes/no dialog.
 * The deletion itself runs on the thread pool and reports progress and the outcome to a toastr
 * identified in the parameters, while the command's result only reflects permission failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;

namespace Selratia.Ui.Commands;
#nullable enable
/// <summary>
/// Implements the context-menu contract for deletion. Its dependencies are captured as read-only
/// fields, and the only mutable state is the cancellation token of the current pass.
/// </summary>
public class DeleteCommand(
    IRepositoryInterfaceCollator repositoryInterfaceCollator,
    IColibriLoggerSingleton logger,
    IDataBrowserBizService dataBrowserBizService,
    IBrandAndDesignService brandAndDesignService,
    IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<DeleteCommandParameters>(logger, objectFactory), IContextMenuCommand<DeleteCommandParameters>
{
    private readonly IRepositoryInterfaceCollator repositoryInterfaceCollator = repositoryInterfaceCollator;
    private readonly IDataBrowserBizService dataBrowserBizService = dataBrowserBizService;
    private readonly IColibriLoggerSingleton logger = logger;
    private readonly IBrandAndDesignService brandAndDesignService = brandAndDesignService;
    private readonly IObjectFactory objectFactory = objectFactory;
    /// <summary>
    /// Set at the start of each pass and read by the deferred delete task when it actually runs. A
    /// deletion confirmed later through the dialog therefore uses whatever token the field holds at
    /// that moment.
    /// </summary>
    private CancellationToken currentCancellationToken = CancellationToken.None;

    /// <summary>
    /// Enabled for any selection of one or more elements; an empty selection disables the command.
    /// </summary>
    public bool CanExecute(DeleteCommandParameters contextMenuParameters)
    {
        contextMenuParameters.Entities.Any(i => i is IPreviewSearchResult);

        return contextMenuParameters.Entities.Count >= 1;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(
        DeleteCommandParameters parameters,
        CancellationToken ct)
    {
        // Turns the preview elements into full models so they can be grouped by their concrete
        // type and handed to a repository.
        IReadOnlyCollection<ModelBase> entities =
            await this.dataBrowserBizService.LoadElementsAsync(parameters.Entities, ct).ConfigureAwait(false);
        // One pass per distinct runtime type, e.g. three samples and two brands give two passes.
        List<Type> types = entities.Select(i => i.GetType()).Distinct().ToList();

        ICommandResultBase result = CommandResult.CreateSuccessCommandResult();

        foreach (Type type in types)
        {
            // Only the models of this pass's type are deleted together, so a single repository can
            // serve the whole batch.
            IReadOnlyCollection<ModelBase> entitiesOfType = entities.Where(i => i.GetType() == type).ToList().AsReadOnly();
            FolderType folderType = parameters.FolderType;
            // An explicit folder type from the caller applies to every pass; only a missing or
            // unknown one is derived from the model type.
            if (folderType == null || folderType == FolderType.Unknown)
            {
                folderType = this.MapFolderType(type);
            }

            ICommandResultBase commandResult = await this.OnExecuteAsync(parameters, folderType, entitiesOfType, ct);
            // Only a failed pass result replaces the overall result, so a later success does not
            // hide an earlier failure.
            if (!commandResult.Success)
            {
                result = commandResult;
            }
        }

        return result;
    }

    /// <summary>
    /// Maps a model type to the folder type whose ContentType matches it, checked in the order
    /// shown. Master and dependent standards have no folder type of their own and fall back to
    /// Standard. Any other type throws, which aborts the whole command.
    /// </summary>
    private FolderType MapFolderType(Type type)
    {
        if (FolderType.Standard.ContentType == type)
        {
            return FolderType.Standard;
        }

        if (FolderType.ColorQuality.ContentType == type)
        {
            return FolderType.ColorQuality;
        }

        if (FolderType.Brand.ContentType == type)
        {
            return FolderType.Brand;
        }

        if (FolderType.Catalog.ContentType == type)
        {
            return FolderType.Catalog;
        }

        if (FolderType.Result.ContentType == type)
        {
            return FolderType.Result;
        }

        if (FolderType.QcJob.ContentType == type)
        {
            return FolderType.QcJob;
        }

        if (type == typeof(MasterStandard) || type == typeof(DependentStandard))
        {
            return FolderType.Standard;
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Runs one type's pass: permission check first, then either the brand service or a repository
    /// delete. It returns success once the delete is started or a confirmation is requested. Errors
    /// during the delete itself are shown in the view model, not returned.
    /// </summary>
    private async Task<ICommandResultBase> OnExecuteAsync(
        DeleteCommandParameters parameters,
        FolderType folderType,
        IReadOnlyCollection<ModelBase> entities,
        CancellationToken ct)
    {
        this.currentCancellationToken = ct;
        // A missing permission stops this pass with a failure before anything is deleted.
        CommandResult checkPreconditionResult = this.CheckPrecondition(parameters, folderType);
        if (!checkPreconditionResult.Success)
        {
            return checkPreconditionResult;
        }

        // Brands are removed through the brand service by Oid. The first element of the original
        // parameter list decides this, and that whole list is passed, not just this pass's models.
        if (folderType == FolderType.Brand && parameters.Entities.FirstOrDefault() is BrandUiModel)
        {
            var brandsToDelete = parameters.Entities.Select(i => i.Oid).ToArray();

            await this.brandAndDesignService.BrandDeleteAsync(brandsToDelete, ct).ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }

        // Every model in the pass has the same type, so the first one picks the repository.
        Type type = entities.First().GetType();
        var repository = this.repositoryInterfaceCollator.GetBaseRepository(type);

        // A non-blank string returned here is shown as the question to the user. A null or blank
        // string means the delete may proceed without asking.
        string? str = await BaseRepositoryDeleteExtension.DeleteRequiresUserApprovalAsync(repository, entities, folderType, ct).ConfigureAwait(false);
        if (!string.IsNullOrWhiteSpace(str))
        {
            // The dialog callback starts the delete only on Yes. The command returns success at
            // once, so a No answer leaves everything in place but still counts as success.
            parameters.CurrentViewModel.PushCustomModalDialog(
                CustomDialogUiService.YesNo(
                    LiteralsResx.INFORMATION,
                    str,
                    result =>
                    {
                        if (result.MyResponse == YesNoDialogSettings.Yes)
                        {
                            System.Threading.Tasks.Task.Run(OnExecuteDeleteTask, ct);
                        }
                    },
                    false,
                    ColibriModule.General));

            return CommandResult.CreateSuccessCommandResult();
        }

        // Without a confirmation the delete runs on the thread pool and is awaited, so this pass
        // finishes only after the repository call.
        await System.Threading.Tasks.Task.Run(OnExecuteDeleteTask, ct);

        return CommandResult.CreateSuccessCommandResult();

        async Task OnExecuteDeleteTask()
        {
            // Created inside the thread-pool task, where no UI synchronization context is current,
            // so progress events are raised on the thread pool. The handler is attached only for
            // the repository call and removed in finally.
            var progress = new Progress<ProgressInformation>();
            progress.ProgressChanged += ProgressReport;
            try
            {
                // The repository's boolean outcome picks a success or failure message formatted
                // with the entity count, e.g. 5 for five models.
                var logEntry = await repository.DeleteAsync(entities, folderType, this.currentCancellationToken, progress).ConfigureAwait(false)
                    ? string.Format(LiteralsResx.DeleteEntitiesSuccessful, entities.Count)
                    : string.Format(LiteralsResx.DeleteEntitiesFailed, entities.Count);

                // With an empty toastr Oid the final 1-of-1 update is skipped.
                if (parameters.ToastrOid != Guid.Empty)
                {
                    await parameters.CurrentViewModel.UpdateToastrProgressAsync(parameters.ToastrOid, logEntry, 1, 1).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user and logged here rather than propagated, so the
                // command's returned result stays success.
                parameters.CurrentViewModel.ShowErrorAndLogDetails(this.logger, ex, ColibriModule.ColibriModuleEnum.General, nameof(this.OnExecuteAsync));
            }
            finally
            {
                progress.ProgressChanged -= ProgressReport;
            }

            // Prefers the report's log entry and falls back to its status text when the entry is
            // null or empty.
            void ProgressReport(object? sender, ProgressInformation e)
            {
                string? msg = string.IsNullOrEmpty(e.LogEntry) ? e.Status : e.LogEntry;
                // Each report starts its own task, so successive toastr updates may run
                // concurrently and are not awaited.
                Task.Run(
                    () => parameters.CurrentViewModel?.UpdateToastrProgressAsync(parameters.ToastrOid, msg, e.ProgressMaximum, e.CurrentProgress),
                    ct);
            }
        }
    }

    /// <summary>
    /// Grants or refuses the pass based on the current user's claims for the given folder type.
    /// Several folder types share one permission: the standard, trial, batch and sample types all
    /// need StandardDelete, and the two visual calibration types and the QC job type need
    /// JobDelete.
    /// </summary>
    private CommandResult CheckPrecondition(DeleteCommandParameters parameters, FolderType folderType)
    {
        // An empty or null selection counts as success with nothing to do.
        if (parameters.Entities == null || parameters.Entities.Count == 0)
        {
            this.Logger.Debug("No entities given - nothing to delete.");
            return new CommandResult(true, string.Empty);
        }
        // The user state is resolved freshly on each check, so the principal reflects the current
        // login.
        IUserState objectItem = this.objectFactory.Create<IUserState>();
        ClaimsPrincipal principal = objectItem.Principal;
        switch ((folderType.Enum))
        {
            case (FolderType.FolderTypeEnum.StandardId):
            case (FolderType.FolderTypeEnum.Trial):
            case (FolderType.FolderTypeEnum.Batch):
            case (FolderType.FolderTypeEnum.Sample):
                if (principal.HasColibriPermission(Permission.StandardDelete))
                {
                    return new CommandResult(true, "");
                }

                this.Logger.Debug("No permission to delete standards.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.Recipe):
            case (FolderType.FolderTypeEnum.KnittingRecipe):
                if (principal.HasColibriPermission(Permission.RecipeDelete))
                {
                    return new CommandResult(true, "");
                }

                this.Logger.Debug("No permission to delete recipes.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.BrandId):
                if (principal.HasColibriPermission(Permission.BrandDelete))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete brands.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.VisualCalibration):
            case (FolderType.FolderTypeEnum.VisualCalibrationResult):
                if (principal.HasColibriPermission(Permission.JobDelete))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete jobs.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.DesignId):
                if (principal.HasColibriPermission(Permission.DesignDelete))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete designs.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.ColorQualityReportTemplateId):
                if (principal.HasColibriPermission(Permission.ColorQualityReportTemplateEdit))
                {
                    return new CommandResult(true, "");
                }

                this.Logger.Debug("No permission to delete color quality report template.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.CalibrationBackingId):
                if (principal.HasColibriPermission(Permission.CalibrationSubstrateW))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete calibration substrate.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.QcJobId):
                if (principal.HasColibriPermission(Permission.JobDelete))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete a qc job.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.QcTemplateId):
                if (principal.HasColibriPermission(Permission.QcTemplateW))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete a qc job template.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
            case (FolderType.FolderTypeEnum.CanId):
                if (principal.HasColibriPermission(Permission.CanW))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete a can.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.ColorantSetId):
                if (principal.HasColibriPermission(Permission.ColorantsetW))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete colorant set.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);

            case (FolderType.FolderTypeEnum.ReportTemplateId):
                if (principal.HasColibriPermission(Permission.ReportTemplateEdit))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete report template.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
            case (FolderType.FolderTypeEnum.ProductTemplateId):
                if (principal.HasColibriPermission(Permission.ProductTemplateEdit))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete product template.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
            case (FolderType.FolderTypeEnum.ColorQualityId):
                if (principal.HasColibriPermission(Permission.ColorQualityEdit))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete color quality.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
            case (FolderType.FolderTypeEnum.ColorQualityTemplateId):
                if (principal.HasColibriPermission(Permission.ColorQualityTemplateEdit))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete color quality template.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
            case (FolderType.FolderTypeEnum.BackingId):
                if (principal.HasColibriPermission(Permission.SubstrateW))
                {
                    return new CommandResult(true, "");
                }
                this.Logger.Debug("No permission to delete substrate.");
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
            // Unknown, catalog and result folders need no permission at all.
            case (FolderType.FolderTypeEnum.UnknownId):
            case (FolderType.FolderTypeEnum.CatalogId):
            case (FolderType.FolderTypeEnum.ResultId):
                return new CommandResult(true, "");
            default:
                // A folder type not listed here throws instead of returning a result.
                throw new ArgumentOutOfRangeException();
        }
    }
}

/// <summary>
/// Immutable inputs for a delete. FolderType may be null or Unknown to let each pass derive its
/// own. ToastrOid names the progress toast to update.
/// </summary>
public class DeleteCommandParameters : ContextMenuParameters
{
    public DeleteCommandParameters(IReadOnlyCollection<IPreviewElement> entities, ColibriViewModel currentViewModel, FolderType folderType, Guid toastrOid)
    {
        this.Entities = entities;
        this.CurrentViewModel = currentViewModel;
        this.FolderType = folderType;
        this.ToastrOid = toastrOid;
    }

    public FolderType FolderType { get; }

    public IReadOnlyCollection<IPreviewElement> Entities { get; }

    public ColibriViewModel CurrentViewModel { get; }

    public Guid ToastrOid { get; }
}

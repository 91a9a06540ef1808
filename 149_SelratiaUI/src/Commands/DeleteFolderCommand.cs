/*
 * Deletes the folders selected in a library view, asking the user first when the folder repository
 * returns a note for them. OnExecuteAsync loads the selected folders as nameables to get that
 * note. It then either shows a yes/no dialog, whose Yes answer starts the deletion on a background
 * task, or deletes at once. DeleteAsync picks a route from the app type and the first folder's
 * type: a per-folder classic deletion, or a repository bulk deletion that reports progress.
 * Progress and the final outcome go to the toastr whose id the parameters carry.
 */
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Ui.Commands;

public class DeleteFolderCommand : BaseCommandAsyncWithBaseResult<DeleteCommandParameters>, IContextMenuCommand<DeleteCommandParameters>
{
	private readonly IRepositoryService repositoryService;
	private readonly IFolderRepository folderRepository;
	private readonly IColibriLoggerSingleton logger;
	private readonly IClassicFolderDeletion classicFolderDeletion;
	private readonly IAppType appType;
	private readonly IObjectFactory objectFactory;

	public DeleteFolderCommand(
		IFolderRepository folderRepository,
		IColibriLoggerSingleton logger,
		IRepositoryService repositoryService,
		IObjectFactory objectFactory,
		IClassicFolderDeletion classicFolderDeletion,
		IAppType appType) : base(logger, objectFactory)
	{
		this.logger = logger;
		this.repositoryService = repositoryService;
		this.classicFolderDeletion = classicFolderDeletion;
		this.appType = appType;
		this.folderRepository = folderRepository;
		this.objectFactory = objectFactory;
	}

	protected override async Task<ICommandResultBase> OnExecuteAsync(DeleteCommandParameters parameters, CancellationToken cancellationToken)
	{
		// Entities that are not preview folders are dropped. The next line needs at least one
		// folder, because First() throws on an empty list, and CanExecute rejects empty
		// selections.
		List<IPreviewFolder> previewFolders = parameters.Entities.IgnoringCast<IPreviewFolder>();
		// The first folder's type class is used for the whole selection, both for the lookup
		// filter and for the approval check.
		var folderType = previewFolders.First().FolderTypeClass;
		FolderPkFilterSet folderFilter = repositoryService.GetFolderPkFilterSetByElementType(folderType.ContentType,
			previewFolders.Select(f => f.Oid)
				.ToArray());
		// The flag is set on the filter before the query, so the lookup below uses it.
		folderFilter.ForNavigation = true;
		IList<INameableWithParentFolderOid> folders = await repositoryService
			.GetByFilterAsyncAsNameable(folderType.ContentType, folderFilter, cancellationToken)
			.ConfigureAwait(false);
		// A non-blank note means the user must approve. Blank, whitespace or null means the
		// deletion goes ahead without a dialog.
		string attentionNote = await folderRepository.DeleteRequiresUserApprovalAsync(folders.Select(f => f.Oid)
			.ToHashSet(), folderType, cancellationToken).ConfigureAwait(false);

		if (!string.IsNullOrWhiteSpace(attentionNote))
		{
			parameters.CurrentViewModel.PushCustomModalDialog(CustomDialogUiService.YesNo(
				LiteralsResx.INFORMATION,
				attentionNote,
				(result) =>
				{
					if (result.MyResponse == YesNoDialogSettings.Yes)
					{
						// The dialog callback does not await the deletion. It runs on the thread
						// pool, and this method has usually returned success before it finishes. A
						// No answer deletes nothing.
						_ = Task.Run(async () =>
						{
							await DoDelete().ConfigureAwait(false);
						}, cancellationToken);
					}
				}, false, ColibriModule.General));
		}
		else
		{
			await DoDelete().ConfigureAwait(false);
		}

		// Success here only means the command ran. The real outcome of the deletion is reported
		// through the toastr message in DoDelete.
		return CommandResult.CreateSuccessCommandResult();

		async Task DoDelete()
		{
			// Declared outside the try so the finally block can detach the handler even if
			// construction or deletion throws.
			Progress<ProgressInformation>? progress = null;
			try
			{
				progress = new Progress<ProgressInformation>();
				progress.ProgressChanged += ProgressOnProgressChanged;
				bool success = await DeleteAsync(previewFolders, progress, cancellationToken);
				// On failure the message is formatted with the number of selected folders. For
				// example, three selected folders put 3 into the DeleteOfFolderFailed text.
				string displayMessage = success ? LiteralsResx.DeleteFolderSuccessful : string.Format(LiteralsResx.DeleteOfFolderFailed, previewFolders.Count);
				await parameters.CurrentViewModel.UpdateToastrProgressAsync(parameters.ToastrOid, displayMessage, 1, 1).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				// Exceptions are shown and logged here instead of being thrown, because in the
				// dialog path nothing awaits DoDelete.
				parameters.CurrentViewModel.ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Library, nameof(OnExecuteAsync));
			}
			finally
			{
				if (progress != null)
				{
					progress.ProgressChanged -= ProgressOnProgressChanged;
				}
			}

			void ProgressOnProgressChanged(object? sender, ProgressInformation e)
			{
				// The log entry wins when it has text. Otherwise the status is shown.
				string msg = string.IsNullOrEmpty(e.LogEntry) ? e.Status : e.LogEntry;
				// Each report starts its own fire-and-forget toastr update, so the handler never
				// blocks the code that reports progress.
				_ = Task.Run(() => parameters.CurrentViewModel.UpdateToastrProgressAsync(parameters.ToastrOid, msg, e.ProgressMaximum, e.CurrentProgress),
					cancellationToken);
			}
		}
	}

	private async Task<bool> DeleteAsync(List<IPreviewFolder> previewFolders, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		// Web apps always use the repository bulk deletion, whatever the folder type.
		if (appType.IsWebCase)
		{
			return await DeleteA15Async(previewFolders, progress, cancellationToken);
		}

		// Only the first folder's type is checked. A null or empty list gives the enum's default
		// value, which then goes through the same switch.
		var folderTypeEnum = (previewFolders?.FirstOrDefault()?.FolderType).GetValueOrDefault();

		switch (folderTypeEnum)
		{
			case FolderType.FolderTypeEnum.UnknownId:
			case FolderType.FolderTypeEnum.Compute:
			case FolderType.FolderTypeEnum.StrategyInspectCheckup:
			    // These types are rejected explicitly, before anything is deleted.
			    throw new InvalidOperationException($"Unsupported folder type '{folderTypeEnum}' for deletion.");
			    
			case FolderType.FolderTypeEnum.ProduceCq:
			case FolderType.FolderTypeEnum.Measure:
			case FolderType.FolderTypeEnum.NumericValue:
            case FolderType.FolderTypeEnum.NumericValueNominal:
			case FolderType.FolderTypeEnum.IngredientList:
			case FolderType.FolderTypeEnum.Price:
			case FolderType.FolderTypeEnum.Inspect:
			case FolderType.FolderTypeEnum.SimpleValue:
			case FolderType.FolderTypeEnum.MixingRatio:
			case FolderType.FolderTypeEnum.DoubleValue:
			case FolderType.FolderTypeEnum.IntValue:
			case FolderType.FolderTypeEnum.StringValue:
			case FolderType.FolderTypeEnum.TenantHierarchy:
			case FolderType.FolderTypeEnum.ConvertingSegment:
			case FolderType.FolderTypeEnum.Measurement:
            case FolderType.FolderTypeEnum.QualityCommunication:
			    // These types are deleted one folder at a time through the classic deletion
			    // service.
			    return await DeleteClassicAsync(previewFolders, progress, cancellationToken);
			    
			case FolderType.FolderTypeEnum.SpectroElement:
			case FolderType.FolderTypeEnum.Specify:
			case FolderType.FolderTypeEnum.PigmentWebElement:
			case FolderType.FolderTypeEnum.PigmentDropDownElement:
			case FolderType.FolderTypeEnum.SequencesSpectro:
				// These types go through the same repository bulk deletion as the web case.
				return await DeleteA15Async(previewFolders, progress, cancellationToken);
				
			default:
				// Any folder type not listed above ends up here and throws.
				throw new ArgumentOutOfRangeException(nameof(folderTypeEnum), folderTypeEnum, folderTypeEnum.ToString());
		}
	}

	private async Task<bool> DeleteClassicAsync(List<IPreviewFolder> previewFolders, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		bool success = true;
		// Folders are deleted in list order. A failure does not stop the loop.
		foreach (var previewFolder in previewFolders)
		{
			bool result = await classicFolderDeletion.DeleteAsync(previewFolder.Oid, previewFolder.FolderTypeClass, cancellationToken);
			// The result is true only if every folder's deletion returned true. For example, true,
			// false, true gives false.
			success &= result;
		}

		return success;
	}

	private async Task<bool> DeleteA15Async(List<IPreviewFolder> previewFolders, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		// Loads the full Folder entities by the selected ids, because the repository deletion
		// works on entities, not preview items.
		IList<Folder> folders = await folderRepository
			.GetByFilterAsync(new FolderFilterSet(previewFolders.Select(i => i.Oid)), cancellationToken).ConfigureAwait(false);

		// The progress sink is passed on here, so only this route feeds the toastr during
		// deletion.
		return await folderRepository.DeleteAsync(objectFactory, folders, cancellationToken, progress)
			.ConfigureAwait(false);
	}

	/// <summary>
	/// Only the success flag of the check is used. Its message is dropped.
	/// </summary>
	public bool CanExecute(DeleteCommandParameters contextMenuParameters) => CanDelete(contextMenuParameters).Success;

	private CommandResult CanDelete(DeleteCommandParameters contextMenuParameters)
	{
		// The root-folder check runs first, so a selection that contains a root folder always
		// reports NOT_ROOT_FOLDER.
		if (contextMenuParameters.Entities.IgnoringCast<IPreviewFolder>()
			.Any(i => i.IsRootFolder))
		{
			return new CommandResult(false, LiteralsResx.NOT_ROOT_FOLDER);
		}

		// An empty selection is refused here, which protects the First() call in OnExecuteAsync.
		if (contextMenuParameters.Entities.Count == 0)
		{
			return new CommandResult(false, LiteralsResx.NoElementSelected);
		}

		return CommandResult.CreateSuccessCommandResult();
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteFolderColibriCommand;
}

/*
 * Saves color quality report templates from the UI, with validation and user feedback. The public
 * entry points either save in place or open a library modal to pick a folder (and, for save-as, a
 * name); the modal's callback then runs the shared private save. That save rejects a name already
 * used in the target folder by a different template. It runs the caller's before and after actions
 * around the repository write and reports success or failure through toasts on the passed view
 * model. The modal checks candidate names through a delegate that queries the repository.
 */
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Selratia.Ui.Toastr;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.Service;

public class ColorQualityReportTemplateUiService : IColorQualityReportTemplateUiService
{
	private readonly IColibriLoggerSingleton logger;
	private readonly ILibraryUiService libraryUiService;
	private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
	private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

	public ColorQualityReportTemplateUiService(
		IColibriLoggerSingleton logger,
		IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
		ILibraryUiService libraryUiService,
		IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
	{
		this.logger = logger;
		this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
		this.libraryUiService = libraryUiService;
		this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
	}

	/// <summary>
	/// Returns false only for a missing name or a failed direct save. When no folder is set, it
	/// returns true as soon as the folder modal completes; the outcome of the save made from the
	/// modal callback is shown by toasts, not by this value.
	/// </summary>
	public async Task<bool> SaveColorQualityReportTemplateWithCheckAsync(
		ColibriViewModel thisViewModel,
		ColorQualityReportTemplate colorQualityReportTemplate,
		FolderType folderType,
		Action actionBeforeSave,
		Action actionAfterSave,
		CancellationToken ct = default)
	{
		// Catches both null and empty names before any repository call, showing an error toast.
		if (string.IsNullOrEmpty(colorQualityReportTemplate.Name))
		{
			logger.Debug("Name is missing.");
			thisViewModel.CreateToastr(
				LiteralsResx.NAME_MISSING,
				LiteralsResx.ReportTemplate,
				ToastrTypeEnum.NavigationPane,
				ToastrMessageTypeEnum.ToastError,
				null);
			return false;
		}

		// A null FolderOid and Guid.Empty are both treated as no folder chosen.
		if (colorQualityReportTemplate.FolderOid == null ||
		    colorQualityReportTemplate.FolderOid == Guid.Empty)
		{
			logger.Debug("No folder set...");
			await ShowFolderSelectionForSavingAsync(
				thisViewModel,
				colorQualityReportTemplate,
				folderType,
				actionBeforeSave,
				actionAfterSave,
				ct).ConfigureAwait(false);
			return true;
		}

		return await SaveColorQualityReportTemplateAsync(
			thisViewModel,
			colorQualityReportTemplate,
			actionBeforeSave,
			actionAfterSave,
			ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Always opens the folder-and-name modal and returns true. Any save happens in the modal's
	/// callback, so its result reaches the user only through toasts.
	/// </summary>
	public async Task<bool> SaveAsNewColorQualityReportTemplateAsync(
		ColibriViewModel thisViewModel,
		ColorQualityReportTemplate colorQualityReportTemplate,
		FolderType folderType,
		Action actionBeforeSave,
		Action actionAfterSave,
		CancellationToken ct = default)
	{
		await ShowFolderAndNameSelectionForColorQualityReportTemplateAsync(
			thisViewModel,
			colorQualityReportTemplate,
			folderType,
			actionBeforeSave,
			actionAfterSave,
			ct).ConfigureAwait(false);
		return true;
	}

	/// <summary>
	/// Shared save path. It checks for a duplicate name in the folder, runs actionBeforeSave,
	/// stamps the modification date, writes to the repository, runs actionAfterSave, and ends with
	/// a success toast. Every exception, including cancellation and an exception thrown by either
	/// action, is caught, logged and shown as an error toast with a false result.
	/// </summary>
	private async Task<bool> SaveColorQualityReportTemplateAsync(
		IToastProvider thisViewModel,
		ColorQualityReportTemplate colorQualityReportTemplate,
		Action actionBeforeSave,
		Action actionAfterSave,
		CancellationToken ct = default)
	{
		try
		{
			// With a null FolderOid the duplicate-name check is skipped entirely and the save goes
			// ahead.
			if (colorQualityReportTemplate.FolderOid != null)
			{
				var folderOid = colorQualityReportTemplate.FolderOid.Value;
				if (await colorQualityReportTemplateRepository.ExistsColorQualityReportTemplateNameInFolderAsync(
					    colorQualityReportTemplate.Name,
					    folderOid,
					    ct).ConfigureAwait(false))
				{
					// A template still in the Added tracking state can never share a name with an
					// existing item, so any match is an error.
					if (colorQualityReportTemplate.TrackingState == TrackingState.Added)
					{
						thisViewModel.CreateToastr(
							string.Format(
								LiteralsResx.ItemWithName0AlreadyExistsInFolder,
								colorQualityReportTemplate.Name),
							LiteralsResx.ReportTemplate,
							ToastrTypeEnum.NavigationPane,
							ToastrMessageTypeEnum.ToastError,
							null);
						return false;
					}

					// For a template that already exists, a name match is allowed only when it is
					// this template itself. Example: a template with Oid X re-saved under its own
					// name gets X back and continues; if the lookup returns Y, another item holds
					// that name and the save stops.
					var oidFromRepositoryByName =
						await colorQualityReportTemplateRepository.GetOidByNameAndFolderAsync(
							colorQualityReportTemplate.Name,
							folderOid,
							ct).ConfigureAwait(false);
					if (colorQualityReportTemplate.Oid != oidFromRepositoryByName)
					{
						thisViewModel.CreateToastr(
							string.Format(
								LiteralsResx.ItemWithName0AlreadyExistsInFolder,
								colorQualityReportTemplate.Name),
							LiteralsResx.ReportTemplate,
							ToastrTypeEnum.NavigationPane,
							ToastrMessageTypeEnum.ToastError,
							null);
						return false;
					}
				}
			}

			// Both actions run on the thread pool through Task.Run and are awaited in order. The
			// before action completes before the date stamp and repository write, and the after
			// action runs only once SaveAsync has finished.
			await Task.Run(actionBeforeSave, ct).ConfigureAwait(false);
			colorQualityReportTemplate.UpdateModificationDate(selratiaClaimsPrincipalProvider);
			await colorQualityReportTemplateRepository.SaveAsync(colorQualityReportTemplate, ct).ConfigureAwait(false);
			await Task.Run(actionAfterSave, ct).ConfigureAwait(false);
			logger.DebugFormat("{0} done.", nameof(SaveColorQualityReportTemplateAsync));
			thisViewModel.CreateToastr(
				LiteralsResx.SuccessfullySaved,
				LiteralsResx.ReportTemplate,
				ToastrTypeEnum.NavigationPane,
				ToastrMessageTypeEnum.ToastSuccess,
				null);
		}
		catch (Exception ex)
		{
			// The exception is passed to the toast as well as to the logger.
			logger.Error(ex.Message, ex);
			thisViewModel.CreateToastr(
				LiteralsResx.ErrorDuringSaving,
				LiteralsResx.ReportTemplate,
				ToastrTypeEnum.NavigationPane,
				ToastrMessageTypeEnum.Exception,
				ex);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Opens the library modal limited to the given folder type. When a folder is picked, the
	/// callback moves the template to it and runs the shared save; a null folder fails the argument
	/// check inside the callback.
	/// </summary>
	private async Task ShowFolderSelectionForSavingAsync(
		ColibriViewModel thisViewModel,
		ColorQualityReportTemplate colorQualityReportTemplate,
		FolderType folderType,
		Action actionBeforeSave,
		Action actionAfterSave,
		CancellationToken ct = default)
	{
		await this.libraryUiService.SelectFolderFromModalLibraryAsync(
			thisViewModel,
			new OpenFolderEventHandlerAsync(async (sender, args) =>
			{
				Check.ArgumentNullCheck(args.Folder, nameof(args.Folder), nameof(ShowFolderSelectionForSavingAsync));
				colorQualityReportTemplate.ChangeFolder(args.Folder.Oid);
				await SaveColorQualityReportTemplateAsync(
					thisViewModel,
					colorQualityReportTemplate,
					actionBeforeSave,
					actionAfterSave,
					ct).ConfigureAwait(false);
			}),
			new List<FolderType> { folderType },
			cancelAction: null,
			ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Opens the folder-and-name modal for the ColorQuality module. It starts in the template's
	/// current folder and suggests the current name with " (2)" appended, so "Blue" becomes "Blue
	/// (2)". The delegate lets the modal test whether a name is taken.
	/// </summary>
	private async Task ShowFolderAndNameSelectionForColorQualityReportTemplateAsync(
		ColibriViewModel thisViewModel,
		ColorQualityReportTemplate colorQualityReportTemplate,
		FolderType folderType,
		Action actionBeforeSave,
		Action actionAfterSave,
		CancellationToken ct = default)
	{
		await this.libraryUiService.SelectFolderAndNameForItemFromModalLibraryAsync(
			thisViewModel,
			new OpenFolderEventHandlerAsync(async (sender, args) =>
			{
				Check.ArgumentNullCheck(
					args.Folder,
					nameof(args.Folder),
					nameof(ShowFolderAndNameSelectionForColorQualityReportTemplateAsync));
				// CreateNewGuids is called before the folder and name are replaced with the
				// modal's choice. The result then passes through the same duplicate-name check as
				// a plain save.
				colorQualityReportTemplate.CreateNewGuids(true);
				colorQualityReportTemplate.ChangeFolder(args.Folder.Oid);
				colorQualityReportTemplate.Name = args.ElementName;
				await SaveColorQualityReportTemplateAsync(
					thisViewModel,
					colorQualityReportTemplate,
					actionBeforeSave,
					actionAfterSave,
					ct).ConfigureAwait(false);
			}),
			new List<FolderType> { folderType },
			ColibriModule.ColorQuality,
			colorQualityReportTemplate.FolderOid,
			$"{colorQualityReportTemplate.Name} (2)",
			cancelAction: null,
			DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate,
			ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Both arguments must be non-null. folderOid arrives as a string and is parsed with
	/// Guid.Parse, which throws a FormatException for text that is not a GUID.
	/// </summary>
	private Task<bool> DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate(
		string name,
		string folderOid,
		CancellationToken ct)
	{
		Check.ArgumentNullCheck(
			name,
			nameof(name),
			nameof(DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate));
		Check.ArgumentNullCheck(
			folderOid,
			nameof(folderOid),
			nameof(DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate));
		return colorQualityReportTemplateRepository.ExistsColorQualityReportTemplateNameInFolderAsync(
			name,
			Guid.Parse(folderOid),
			ct);
	}
}

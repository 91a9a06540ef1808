/*
 * Copies library elements to the clipboard from a context menu and picks the export path by
 * content type. The folder type comes from the parameters or, failing that, from the first item's
 * search data type. ExtractType then tells a folder selection, typed as FolderWrapper with the
 * folder's content type, from a plain element selection. Colorant sets and recipes go to their own
 * export commands. Other types are checked against the clipboard permission map, then loaded
 * either as folder wrappers from the repository or as elements through the data browser service,
 * and written by the clipboard helper. CanExecute repeats most checks without loading data and
 * returns false in the web case.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;

namespace Selratia.Ui.Commands
{
    public class ExportToClipboardCommand : BaseCommandAsyncWithBaseResult<ExportToClipboardCommand.Parameters>, IContextMenuCommand<ExportToClipboardCommand.Parameters>
	{
		private readonly IClipboardPermissionMap clipboardPermissionMap;
		private readonly IFolderWrapperRepository folderWrapperRepository;
		private readonly IColibriUiClipboardService colibriUiClipboardService;
		private readonly IClipboardHelper clipboardHelper;
		private readonly ExportColorantSetDsToClipboardCommand exportColorantSetDsToClipboardCommand;
		private readonly ExportRecipeDsToClipboardCommand exportRecipeDsToClipboardCommand;
		private readonly IAppType appType;
		private readonly IDataBrowserBizService dataBrowserBizService;

		public ExportToClipboardCommand(
			IClipboardPermissionMap clipboardPermissionMap,
			IFolderWrapperRepository folderWrapperRepository,
			IColibriLoggerSingleton logger,
			IColibriUiClipboardService colibriUiClipboardService,
			IClipboardHelper clipboardHelper,
			ExportColorantSetDsToClipboardCommand exportColorantSetDsToClipboardCommand,
			IObjectFactory objectFactory,
			ExportRecipeDsToClipboardCommand exportRecipeDsToClipboardCommand,
			IAppType appType,
			IDataBrowserBizService dataBrowserBizService)
			: base(logger, objectFactory)
		{
			this.clipboardPermissionMap = clipboardPermissionMap;
			this.folderWrapperRepository = folderWrapperRepository;
			this.colibriUiClipboardService = colibriUiClipboardService;
			this.clipboardHelper = clipboardHelper;
			this.exportColorantSetDsToClipboardCommand = exportColorantSetDsToClipboardCommand;
			this.exportRecipeDsToClipboardCommand = exportRecipeDsToClipboardCommand;
			this.appType = appType;
			this.dataBrowserBizService = dataBrowserBizService;
		}

		/// <summary>
		/// Execution re-derives the folder and content types, so a caller need not have asked
		/// CanExecute. The finally block makes the clipboard service call on every exit path,
		/// including early failures, delegated exports and exceptions.
		/// </summary>
		protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
		{
			try
			{
				// The search data type is only a fallback: an explicit FolderType in the
				// parameters wins.
				var previewSearchResult = parameters.Items.FirstOrDefault() as IPreviewSearchResult;

				FolderType folderType = parameters.FolderType;
				if (folderType == null && previewSearchResult != null)
				{
					folderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
				}

				// An empty selection fails with the EMPTY literal.
				if (parameters.Items == null || parameters.Items.Count < 1)
				{
					return new CommandResult(false, LiteralsResx.EMPTY);
				}

				// A single root folder anywhere in the selection rejects the whole copy.
				if (parameters.Items.IgnoringCast<IPreviewFolder>().Any(i => i.IsRootFolder))
				{
					return new CommandResult(false, LiteralsResx.EMPTY);
				}

				ExtractType(out var type, parameters, folderType, out var contentType);

				// Colorant sets and recipes return before the permission check here; the delegated
				// command's result, including its own refusals, is returned as is.
				if (type == typeof(ColorantSet) || contentType == typeof(ColorantSet))
				{
					return await exportColorantSetDsToClipboardCommand.ExecuteAsync(
						new ExportColorantSetDsToClipboardCommandParameters(parameters.MainViewModel, parameters.Items), cancellationToken).ConfigureAwait(false);
				}

				if (type == typeof(Recipe) || contentType == typeof(Recipe))
				{
					return await exportRecipeDsToClipboardCommand.ExecuteAsync(
						new ExportRecipeDsToClipboardCommandParameters(parameters.MainViewModel, parameters.Items), cancellationToken).ConfigureAwait(false);
				}

				// All other types are allowed or refused by the permission map for the
				// (folderType, type, contentType) triple, and a refusal is logged as a warning.
				if (!HasExportToClipboardPermission(folderType, type, contentType))
				{
					Logger.WarnFormat($"Copy is not allowed for type {type?.Name} and contentType {contentType?.Name}");
					return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
				}

				if (type == typeof(FolderWrapper))
				{
					// Only items that really are AbstractFolder contribute Oids, and their
					// wrappers are fetched for the content type.
					var folderIds = parameters.Items.OfType<AbstractFolder>().Select(f => f.Oid);
					var folderWrappers = await folderWrapperRepository.GetByFoldersAsync(contentType, folderIds, cancellationToken).ConfigureAwait(false);

					clipboardHelper.WriteToClipboard<FolderWrapper>(folderWrappers, ClipboardCommandType.Copy, folderType, true);
				}
				else
				{
					// Plain elements are fully loaded through the data browser service before they
					// are written.
					IReadOnlyCollection<IPreviewElement> ds = (await dataBrowserBizService.LoadElementsAsync(parameters.Items, cancellationToken).ConfigureAwait(false)).IgnoringCast<IPreviewElement>();

					clipboardHelper.WriteToClipboard<IPreviewElement>(ds, ClipboardCommandType.Copy, folderType, false);
				}

			}
			finally
			{
				// This runs even after an early return or an exception, passing the modal stack,
				// the main view model, the display name and a callback that always yields true.
				await colibriUiClipboardService.GetStringAsync(parameters.ModalStackProvider, parameters.MainViewModel, DisplayName, () => Task.FromResult(true));
			}

			// This point is reached only when the try block finished without returning early.
			return new CommandResult(true, string.Empty);
		}

		/// <summary>
		/// Only the first item decides. If it is a folder but not a JobBase, the copy is a folder
		/// copy: type is FolderWrapper and contentType comes from the folder type. A JobBase first
		/// item, or any non-folder, takes the else branch: type comes from the folder type and
		/// contentType is null.
		/// </summary>
		private void ExtractType(out Type type, Parameters parameters, FolderType folderType, out Type contentType)
		{
			if (parameters.Items.FirstOrDefault() is AbstractFolder && parameters.Items.FirstOrDefault() is not JobBase)
			{
				type = typeof(FolderWrapper);
				contentType = clipboardHelper.GetContentTypeByFolderType(folderType);
			}
			else
			{
				type = clipboardHelper.GetContentTypeByFolderType(folderType);
				contentType = null;
			}
		}

		private bool HasExportToClipboardPermission(FolderType folderType, Type type, Type contentType)
		{
			return clipboardPermissionMap.HasExportPermission(folderType, type, contentType);
		}

		/// <summary>
		/// Unlike execution, this requires a non-null folder type and always refuses in the web
		/// case. Colorant sets follow the delegated command's IsEnabled. Recipes are not
		/// special-cased, so their answer comes from the permission map.
		/// </summary>
		private bool IsExportToClipboardAllowed(Parameters parameters)
		{
			if (appType.IsWebCase)
			{
				return false;
			}

			var previewSearchResult = parameters.Items.FirstOrDefault() as IPreviewSearchResult;
			FolderType folderType = parameters.FolderType;
			if (folderType == null && previewSearchResult != null)
			{
				folderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
			}

			if (folderType == null || parameters.Items == null || parameters.Items.Count < 1)
			{
				return false;
			}

			if (parameters.Items.IgnoringCast<IPreviewFolder>().Any(i => i.IsRootFolder))
			{
				return false;
			}

			ExtractType(out var type, parameters, folderType, out var contentType);

			if (type == typeof(ColorantSet) || contentType == typeof(ColorantSet))
			{
				return exportColorantSetDsToClipboardCommand.IsEnabled;
			}

			return HasExportToClipboardPermission(folderType, type, contentType);
		}


		public override ColibriCommandType ColibriCommandType => ColibriCommandType.ExportToClipboardColibriCommand;

		public bool CanExecute(Parameters contextMenuParameters)
		{
			return IsExportToClipboardAllowed(contextMenuParameters);
		}

		/// <summary>
		/// FolderType may be null, and both paths then derive it from the first item when that item
		/// is a search result.
		/// </summary>
		public class Parameters : ContextMenuParameters
		{
			public Parameters(IReadOnlyCollection<IPreviewElement> items, FolderType folderType, IMainViewModel mainViewModel, IModalStackProvider modalStackProvider)
			{
				Items = items;
				FolderType = folderType;
				MainViewModel = mainViewModel;
				ModalStackProvider = modalStackProvider;
			}

			public IReadOnlyCollection<IPreviewElement> Items { get; }

			public FolderType FolderType { get; }
			public IMainViewModel MainViewModel { get; }
			public IModalStackProvider ModalStackProvider { get; }
		}
	}
}

/*
 * Puts a link to a library entity on the clipboard. Execution works only when the main window
 * model is a RamphastosWindowModel, whose application URL forms the base of the link. The link
 * service combines that URL with the folder type and the first selected item's Oid. CanExecute
 * needs a non-empty selection and a folder type, then asks the permission map for link-copy
 * permission.
 */
using System.Diagnostics.CodeAnalysis;

using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Services.LinkGeneration;
using Selratia.Ui.Interfaces;

using ObriLin.Core;

namespace Selratia.Ui.Commands
{
	public class GenerateLinkCommand :
		BaseCommandAsyncWithBaseResult<GenerateLinkCommandParameters>,
		IContextMenuCommand<GenerateLinkCommandParameters>
	{
		private readonly IClipboardPermissionMap clipboardPermissionMap;
		private readonly IColibriUiClipboardService colibriUiClipboardService;
		private readonly IClipboardHelper clipboardHelper;
		private readonly ILinkToLibraryEntityGenerationService linkToLibraryEntityGenerationService;

		public GenerateLinkCommand(
			IColibriLoggerSingleton logger,
			IObjectFactory objectFactory,
			IClipboardPermissionMap clipboardPermissionMap,
			IColibriUiClipboardService colibriUiClipboardService,
			IClipboardHelper clipboardHelper,
			ILinkToLibraryEntityGenerationService linkToLibraryEntityGenerationService)
			: base(logger, objectFactory)
		{
			this.clipboardPermissionMap = clipboardPermissionMap;
			this.colibriUiClipboardService = colibriUiClipboardService;
			this.clipboardHelper = clipboardHelper;
			this.linkToLibraryEntityGenerationService = linkToLibraryEntityGenerationService;
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.GenerateLinkCommand;

		protected override async Task<ICommandResultBase> OnExecuteAsync(GenerateLinkCommandParameters parameters, CancellationToken cancellationToken)
		{
			// Any other window model gives a failed result, and nothing is written to the
			// clipboard.
			if (parameters.MainViewModel.MainWindowModel is RamphastosWindowModel ramphastosWindowModel)
			{
				var applicationUri = ramphastosWindowModel.ApplicationModel.ApplicationUrl;
				// Only the first selected item is linked; First throws on an empty selection,
				// which CanExecute rules out.
				var uiElement = parameters.Items.First();
				var linkToLibraryEntity = linkToLibraryEntityGenerationService.GenerateLinkToLibraryEntity(applicationUri.AbsoluteUri, parameters.FolderType, uiElement.Oid);

				clipboardHelper.WriteToClipboard(linkToLibraryEntity);

				// The same object is passed twice because it fills both the modal-stack provider
				// and the main view model roles.
				await colibriUiClipboardService.GetStringAsync(parameters.MainViewModel, parameters.MainViewModel, DisplayName, () => Task.FromResult(true));

				return new CommandResult(true, "Link copied to clipboard.");
			}

			return new CommandResult(false, "Could not copy link to clipboard. Please see log for more information");
		}

		public bool CanExecute(GenerateLinkCommandParameters contextMenuParameters)
		{
			if (contextMenuParameters.Items.Count <= 0 || contextMenuParameters.FolderType == null)
			{
				return false;
			}

			// The type argument is the runtime type of the FolderType object, not of the items,
			// and the content type comes from FolderType.ContentType.
			return clipboardPermissionMap.HasLinkCopyPermission(
				contextMenuParameters.FolderType,
				contextMenuParameters.FolderType.GetType(),
				contextMenuParameters.FolderType.ContentType);
		}
	}
}

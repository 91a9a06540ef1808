/*
 * Holds the inputs of the recipe paste command. FolderOid and FolderType are checked by its
 * IsPasteAllowed, CustomModalDialogProvider shows the overwrite question and MainViewModel shows
 * paste errors.
 */
using Selratia.Domain.Constants;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;

using System;

namespace Selratia.Ui.Commands
{
	public class PasteRecipeDsFromClipboardCommandParameters : ContextMenuParameters
	{
		public PasteRecipeDsFromClipboardCommandParameters(
			IMainViewModel mainViewModel,
			ICustomModalDialogProvider customModalDialogProvider,
			Guid folderOid,
			FolderType folderType)
		{
			MainViewModel = mainViewModel;
			CustomModalDialogProvider = customModalDialogProvider;
			FolderOid = folderOid;
			FolderType = folderType;
		}
		public IMainViewModel MainViewModel { get; }
		public ICustomModalDialogProvider CustomModalDialogProvider { get; }
		public Guid FolderOid { get; }
		public FolderType FolderType { get; }
	}
}

/*
 * Immutable parameter bundle for ImportColorantSetDsFromFileCommand. It carries the target folder
 * id and folder type that the command's checks validate, plus the main view model and modal dialog
 * provider used for the file picker, override prompts and error toasts.
 */
using Selratia.Domain.Constants;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using System;

namespace Selratia.Ui.Commands
{
	public class ImportColorantSetDsFromFileCommandParameters : ContextMenuParameters
	{
		public Guid FolderOid { get; }
		public FolderType CurrentFolderType { get; }
		public IMainViewModel MainViewModel { get; }
		public ICustomModalDialogProvider CustomModalDialogProvider { get; }


		public ImportColorantSetDsFromFileCommandParameters(Guid folderOid, FolderType currentFolderType, IMainViewModel mainViewModel, ICustomModalDialogProvider customModalDialogProvider)
		{
			FolderOid = folderOid;
			CurrentFolderType = currentFolderType;
			MainViewModel = mainViewModel;
			CustomModalDialogProvider = customModalDialogProvider;
		}
	}
}

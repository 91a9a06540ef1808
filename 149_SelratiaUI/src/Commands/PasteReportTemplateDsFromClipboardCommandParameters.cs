/*
 * Carries what the report template paste command needs: the folder to paste into, the message box
 * for overwrite questions and the main view model for error messages.
 */
using Selratia.Ui.Interfaces;

using ObriLin.Core.MessageBox;

using System;

namespace Selratia.Ui.Commands
{
	public class PasteReportTemplateDsFromClipboardCommandParameters : ContextMenuParameters
	{
		public PasteReportTemplateDsFromClipboardCommandParameters(IMainViewModel mainViewModel, RamphastosMessageBox messageBox, Guid folderOid)
		{
			MainViewModel = mainViewModel;
			MessageBox = messageBox;
			FolderOid = folderOid;
		}

		public IMainViewModel MainViewModel { get; }

		public RamphastosMessageBox MessageBox { get; }

		public Guid FolderOid { get; }
	}
}

/*
 * Context-menu command for importing a folder from a file. All behaviour lives in
 * AbstractImportFromFileCommand. This class passes its dependencies to that base unchanged and
 * supplies only the ImportFolderFromFile display text.
 */
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class ImportFolderFromFileCommand : AbstractImportFromFileCommand
	{
		public ImportFolderFromFileCommand(IClipboardPermissionMap clipboardPermissionMap, IColibriLoggerSingleton logger, IEntityStringifier entityStringifier, ImportColorantSetDsFromFileCommand importColorantSetDsFromFileCommand, IColibriUiFileService colibriUiFileService, IObjectFactory objectFactory, IFolderDsPaste folderDsPaste, IFolderDsDelete folderDsDelete) : base(clipboardPermissionMap, logger, entityStringifier, importColorantSetDsFromFileCommand, colibriUiFileService, objectFactory, folderDsPaste, folderDsDelete)
		{
		}

		/// <summary>
		/// This string is the only thing that differs from ImportItemFromFileCommand; the
		/// constructor and base class are the same.
		/// </summary>
		public override string DisplayName => LiteralsResx.ImportFolderFromFile;
	}
}

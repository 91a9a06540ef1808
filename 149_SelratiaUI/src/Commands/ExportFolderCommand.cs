/*
 * Declares two concrete export commands that differ only in the DisplayName they expose:
 * ExportFolderToFileCommand shows ExportFolderToFile, and ExportItemToFileCommand shows
 * ExportItemToFile. Both take the same nine dependencies, including the colorant-set file export
 * command, and pass them unchanged and in the same order to AbstractExportToFileCommand, which
 * supplies every other member.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class ExportFolderToFileCommand : AbstractExportToFileCommand
    {
        /// <summary>
        /// The argument order must match the base constructor's parameter order; the folder and
        /// item variants pass identical arguments, so any new dependency has to be added to both.
        /// </summary>
        public ExportFolderToFileCommand(IClipboardPermissionMap clipboardPermissionMap,
            IFolderWrapperRepository folderWrapperRepository, IColibriLoggerSingleton logger, IColibriUiFileService colibriUiFileService,
            IEntityStringifier entityStringifier, ExportColorantSetDsToFileCommand exportColorantSetDsToFileCommand,
            IDataBrowserBizService dataBrowserBizService,
            IObjectFactory objectFactory,
            IFolderDsExportToFile exportFolderToFile)
            : base(clipboardPermissionMap, folderWrapperRepository, logger, colibriUiFileService, entityStringifier, exportColorantSetDsToFileCommand,
                dataBrowserBizService, objectFactory, exportFolderToFile)
        {
        }

        /// <summary>
        /// This localized display name is the only member this class overrides.
        /// </summary>
        public override string DisplayName => LiteralsResx.ExportFolderToFile;
    }

    public class ExportItemToFileCommand : AbstractExportToFileCommand
    {
        public ExportItemToFileCommand(IClipboardPermissionMap clipboardPermissionMap,
            IFolderWrapperRepository folderWrapperRepository, IColibriLoggerSingleton logger, IColibriUiFileService colibriUiFileService,
            IEntityStringifier entityStringifier, ExportColorantSetDsToFileCommand exportColorantSetDsToFileCommand,
            IDataBrowserBizService dataBrowserBizService,
            IObjectFactory objectFactory,
            IFolderDsExportToFile exportFolderToFile)
            : base(clipboardPermissionMap, folderWrapperRepository, logger, colibriUiFileService, entityStringifier, exportColorantSetDsToFileCommand,
                dataBrowserBizService, objectFactory, exportFolderToFile)
        {
        }

        /// <summary>
        /// The same as the folder variant except for this localized name.
        /// </summary>
        public override string DisplayName => LiteralsResx.ExportItemToFile;
    }
}

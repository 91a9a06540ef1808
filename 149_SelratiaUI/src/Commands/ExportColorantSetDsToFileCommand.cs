/*
 * Saves the export of one selected colorant set through colibriUiFileService, using the
 * ColorantSet dialog filter. IsCopyAllowed gates both CanExecute and OnExecuteAsync; unlike the
 * clipboard variant, it checks the parameters' folder type rather than the element's type.
 * Execution passes the element's Oid to colorantSetDsExportToStream and then gives the returned
 * OutputInfo's file name and stream to SaveFileAsync, whose boolean becomes the result's success
 * flag.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class ExportColorantSetDsToFileCommand : BaseCommandAsyncWithBaseResult<ExportColorantSetDsToFileCommandParameters>,
        IContextMenuCommand<ExportColorantSetDsToFileCommandParameters>
    {
        private readonly IColibriLogger logger;
        private readonly IColibriUiFileService colibriUiFileService;
        private readonly IColorantSetDsExportToStream colorantSetDsExportToStream;

        public ExportColorantSetDsToFileCommand(IColibriLoggerSingleton logger, IColorantSetDsExportToStream colorantSetDsExportToStream,
            IColibriUiFileService colibriUiFileService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.logger = logger;
            this.colorantSetDsExportToStream = colorantSetDsExportToStream;
            this.colibriUiFileService = colibriUiFileService;
        }

        public bool CanExecute(ExportColorantSetDsToFileCommandParameters contextMenuParameters)
        {
            return IsCopyAllowed(contextMenuParameters).Success;
        }

        /// <summary>
        /// Checks run in this order: not enabled gives NOT_ENOUGH_PERMISSIONS; a null collection or
        /// a count other than one gives INVALID; a CurrentFolderType other than
        /// FolderType.ColorantSet gives INVALID. The element itself is not type-checked here, so a
        /// single null element passes and is caught later as EMPTY.
        /// </summary>
        private CommandResult IsCopyAllowed(ExportColorantSetDsToFileCommandParameters contextMenuParameters)
        {
            try
            {
                if (!IsEnabled)
                {
                    return CommandResult.CreateFailedCommandResult(LiteralsResx.NOT_ENOUGH_PERMISSIONS);
                }

                if (contextMenuParameters.Items == null || contextMenuParameters.Items.Count != 1)
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }

                if (contextMenuParameters.CurrentFolderType != FolderType.ColorantSet)
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }

                return CommandResult.CreateSuccessCommandResult();
            }
            catch (Exception exception)
            {
                // Exceptions thrown by the checks are logged and mapped to an ERROR result, which
                // keeps CanExecute from throwing.
                logger.Error("CanExecute CopyCommand", exception);
                return new CommandResult(false, LiteralsResx.ERROR);
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            ExportColorantSetDsToFileCommandParameters parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            CommandResult isCopyAllowed = IsCopyAllowed(parameters);
            if (!isCopyAllowed.Success)
            {
                return isCopyAllowed;
            }

            IPreviewElement? firstOrDefault = parameters.Items.FirstOrDefault();
            if (firstOrDefault == null)
            {
                return CommandResult.CreateFailedCommandResult(LiteralsResx.EMPTY);
            }

            IMainViewModel mainViewModel = parameters.MainViewModel;
            // The cancellation token is forwarded only to the export; export errors are routed
            // through the static ErrorHandler to a toast titled with the ERROR literal.
            OutputInfo info = await colorantSetDsExportToStream.ExportToStreamAsync(firstOrDefault.Oid, e => ErrorHandler(mainViewModel, e), cancellationToken).ConfigureAwait(false);

            // The stream is supplied lazily through a lambda that returns info.Stream; the message
            // stays empty whether SaveFileAsync returns true or false.
            return new CommandResult(await colibriUiFileService.SaveFileAsync(mainViewModel, FileDialogFilter.ColorantSet,
                info.FileNameWithoutExtension, () => info.Stream), string.Empty);
        }

        private static void ErrorHandler(IMessageDisplay mainViewModel, Exception exception)
        {
            mainViewModel.ShowMessage(LiteralsResx.ERROR, LiteralsResx.EXPORT_COLORANT_SET,
                ToastModel.ToastrTypeEnum.Failed, ToastModel.ToastrMessageTypeEnum.NOTSUCCESS, exception);
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ExportColorantSetDsToFileCommand;
    }
}

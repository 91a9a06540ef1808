/*
 * Copies the export text of one selected colorant set to the clipboard from a context menu.
 * IsCopyAllowed is the gate shared by CanExecute and OnExecuteAsync: the command must be enabled
 * and the selection must hold exactly one element that is an IPreviewColorantSet. On execution,
 * that element's Oid goes to colorantSetDsExportToClipboard, and the returned string is written
 * through clipboardHelper. Errors reported through the callback become a failure toast on the main
 * view model.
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
    public class ExportColorantSetDsToClipboardCommand : BaseCommandAsyncWithBaseResult<ExportColorantSetDsToClipboardCommandParameters>,
        IContextMenuCommand<ExportColorantSetDsToClipboardCommandParameters>
    {
        private readonly IColibriLogger logger;
        private readonly IClipboardHelper clipboardHelper;
        private readonly IColorantSetDsExportToClipboard colorantSetDsExportToClipboard;

        public ExportColorantSetDsToClipboardCommand(IColibriLoggerSingleton logger,
            IClipboardHelper clipboardHelper,
            IColorantSetDsExportToClipboard colorantSetDsExportToClipboard, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.logger = logger;
            this.clipboardHelper = clipboardHelper;
            this.colorantSetDsExportToClipboard = colorantSetDsExportToClipboard;
        }

        public bool CanExecute(ExportColorantSetDsToClipboardCommandParameters contextMenuParameters)
        {
            return IsCopyAllowed(contextMenuParameters).Success;
        }

        /// <summary>
        /// Checks run in this order: not enabled gives NOT_ENOUGH_PERMISSIONS; a null collection or
        /// a count other than one gives INVALID; a first element that is not an IPreviewColorantSet
        /// gives INVALID. For example, selecting two colorant sets fails on the count with INVALID.
        /// </summary>
        private CommandResult IsCopyAllowed(ExportColorantSetDsToClipboardCommandParameters contextMenuParameters)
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

                if (!(contextMenuParameters.Items.FirstOrDefault() is IPreviewColorantSet))
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }

                return CommandResult.CreateSuccessCommandResult();
            }
            catch (Exception exception)
            {
                // Any exception thrown by the checks is logged and becomes an ERROR result, so
                // CanExecute reports false instead of throwing.
                logger.Error("CanExecute CopyCommand", exception);
                return new CommandResult(false, LiteralsResx.ERROR);
            }
        }

        protected override Task<ICommandResultBase> OnExecuteAsync(ExportColorantSetDsToClipboardCommandParameters parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // The same checks run again here, so a direct execution with an invalid selection
            // returns the failed result instead of exporting; the method awaits nothing and wraps
            // every result in Task.FromResult.
            CommandResult isCopyAllowed = IsCopyAllowed(parameters);
            if (!isCopyAllowed.Success)
            {
                return Task.FromResult((ICommandResultBase)isCopyAllowed);
            }

            IPreviewElement? firstOrDefault = parameters.Items.FirstOrDefault();
            if (firstOrDefault == null)
            {
                return Task.FromResult((ICommandResultBase)CommandResult.CreateFailedCommandResult(LiteralsResx.EMPTY));
            }

            IMainViewModel mainViewModel = parameters.MainViewModel;
            // The error callback shows a failure toast through ErrorHandler; whatever string
            // CopyToClipboard returns is then written to the clipboard, and success is reported.
            string toClipboard = colorantSetDsExportToClipboard.CopyToClipboard(firstOrDefault.Oid, e => ErrorHandler(mainViewModel, e));

            clipboardHelper.WriteToClipboard(toClipboard);
            return Task.FromResult((ICommandResultBase)CommandResult.CreateSuccessCommandResult());
        }

        private void ErrorHandler(IMainViewModel mainViewModel, Exception exception)
        {
            mainViewModel.ShowMessage(LiteralsResx.Failed, LiteralsResx.ERROR,
                ToastModel.ToastrTypeEnum.Failed, ToastModel.ToastrMessageTypeEnum.NOTSUCCESS, exception);
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ExportColorantSetDsToClipboardCommand;
    }
}

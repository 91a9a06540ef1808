/*
 * Copies the export text of selected recipes to the clipboard from a context menu. IsCopyAllowed
 * is the gate shared by CanExecute and OnExecuteAsync; unlike the colorant-set commands, it
 * accepts any number of items and type-checks only the first. On execution, the Oids of all items
 * are passed to recipeDsExportToClipboard.GetCopyString, and the resulting string is written
 * through clipboardHelper.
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
    public class ExportRecipeDsToClipboardCommand : BaseCommandAsyncWithBaseResult<ExportRecipeDsToClipboardCommandParameters>,
        IContextMenuCommand<ExportRecipeDsToClipboardCommandParameters>
    {
        private readonly IColibriLogger logger;
        private readonly IClipboardHelper clipboardHelper;
        private readonly IRecipeDsExportToClipboard recipeDsExportToClipboard;

        public ExportRecipeDsToClipboardCommand(IColibriLoggerSingleton logger,
            IClipboardHelper clipboardHelper,
            IRecipeDsExportToClipboard recipeDsExportToClipboard, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.logger = logger;
            this.clipboardHelper = clipboardHelper;
            this.recipeDsExportToClipboard = recipeDsExportToClipboard;
        }

        public bool CanExecute(ExportRecipeDsToClipboardCommandParameters contextMenuParameters)
        {
            return IsCopyAllowed(contextMenuParameters).Success;
        }

        /// <summary>
        /// Checks run in this order: not enabled gives NOT_ENOUGH_PERMISSIONS; a null collection
        /// gives INVALID; a first element that is not an IPreviewRecipe gives INVALID. An empty
        /// collection fails at that last check because FirstOrDefault yields null. A selection of a
        /// recipe followed by a colorant set passes, since only the first item is inspected.
        /// </summary>
        private CommandResult IsCopyAllowed(ExportRecipeDsToClipboardCommandParameters contextMenuParameters)
        {
            try
            {
                if (!IsEnabled)
                {
                    return CommandResult.CreateFailedCommandResult(LiteralsResx.NOT_ENOUGH_PERMISSIONS);
                }

                if (contextMenuParameters.Items == null)
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }

                if (!(contextMenuParameters.Items.FirstOrDefault() is IPreviewRecipe))
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }

                return CommandResult.CreateSuccessCommandResult();
            }
            catch (Exception exception)
            {
                // Exceptions thrown by the checks are logged and returned as an ERROR result.
                logger.Error("CanExecute ExportRecipeDsToClipboardCommand", exception);
                return new CommandResult(false, LiteralsResx.ERROR);
            }
        }

        protected override Task<ICommandResultBase> OnExecuteAsync(ExportRecipeDsToClipboardCommandParameters parameters,
            System.Threading.CancellationToken cancellationToken)
        {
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

            // Every item's Oid is exported, not only the first. The error callback throws a new
            // Exception with the reported value as its message, so export errors leave this method
            // as an exception rather than as a failed result or a toast.
            string toClipboard = recipeDsExportToClipboard.GetCopyString(parameters.Items.Select(i => i.Oid).ToList(),
                e =>
                {
                    throw new Exception(e);
                });
            clipboardHelper.WriteToClipboard(toClipboard);
            return Task.FromResult((ICommandResultBase)CommandResult.CreateSuccessCommandResult());
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ExportRecipeDsToClipboardCommand;
    }
}

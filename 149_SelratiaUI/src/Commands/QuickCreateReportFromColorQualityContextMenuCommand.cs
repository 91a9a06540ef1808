/*
 * Exposes a context menu entry for building a report from a color quality job. CanExecute enables
 * it for color quality preview elements and for search results whose data type maps to the
 * ColorQuality folder type. Calling it directly throws; the action runs through the MenuLink of
 * its parameters.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class QuickCreateReportFromColorQualityContextMenuCommand : BaseCommandAsyncWithBaseResult<QuickCreateReportFromColorQualityContextMenuCommandParameters>, IContextMenuCommand<QuickCreateReportFromColorQualityContextMenuCommandParameters>
    {
        
        public QuickCreateReportFromColorQualityContextMenuCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory
            ) : base(
            logger, 
            objectFactory
            )
        {
        }

        /// <summary>
        /// A search result's type enum is turned into a folder type. Any element that is neither a
        /// color quality preview nor a search result mapping to ColorQuality leaves folderType null
        /// or different, which gives false.
        /// </summary>
        public bool CanExecute(QuickCreateReportFromColorQualityContextMenuCommandParameters parameters)
        {
            var cq = parameters.PreviewElement as IPreviewColorQuality;
            var ipsr = parameters.PreviewElement as IPreviewSearchResult;

            FolderType folderType = null;
            if (ipsr != null)
            {
                folderType = FolderType.GetFolderType(ipsr.SearchDataTypeSafe.TypeEnum);
            }
            if (cq is null && folderType != FolderType.ColorQuality)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Identifies this command by its own ColibriCommandType value.
        /// </summary>
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.QuickCreateReportFromColorQualityColibriCommand;

        protected override Task<ICommandResultBase> OnExecuteAsync(
            QuickCreateReportFromColorQualityContextMenuCommandParameters parameters,
            CancellationToken cancellationToken
            )
        {
            throw new InvalidOperationException("Context 'MenuLink' must be used.");
        }
    }
}

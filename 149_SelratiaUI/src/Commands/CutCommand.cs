/*
 * Puts the selected preview elements on the clipboard as a cut, after checking that they may be
 * cut. CanExecute uses CanCut, which resolves the folder type and then rejects empty selections,
 * root folders, jobs and missing permissions. OnExecuteAsync repeats the folder-type resolution
 * and the permission check only. It then loads the full elements through the data-browser service
 * and passes them to the clipboard helper. In both places a missing folder type is inferred from
 * the first item when that item is a preview search result. The decision comes from the clipboard
 * permission map, keyed by folder type, item type and content type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using JetBrains.Annotations;

namespace Selratia.Ui.Commands
{
    public class CutCommand : BaseCommandAsyncWithBaseResult<CutCommand.Parameters>, IContextMenuCommand<CutCommand.Parameters>
    {
        private readonly IColibriLogger logger;
        private readonly IClipboardHelper clipboardHelper;
        private readonly IClipboardPermissionMap clipboardPermissionMap;
        private readonly IFolderWrapperRepository folderWrapperRepository;
        private readonly IDataBrowserBizService dataBrowserBizService;

        /// <summary>
        /// Only the success flag of CanCut is used, so the context menu never sees the failure
        /// message.
        /// </summary>
        public bool
            CanExecute(CutCommand.Parameters contextMenuParameters)
        {
            return CanCut(contextMenuParameters).Success;
        }

        private CommandResult CanCut(Parameters contextMenuParameters)
        {
            try
            {
                // Only the first item is inspected here and in ExtractType, so a mixed selection
                // is judged by its first element.
                IPreviewSearchResult pesr = contextMenuParameters.Items.FirstOrDefault() as IPreviewSearchResult;
                FolderType folderType = contextMenuParameters.FolderType;

                if (folderType == null && pesr != null)
                {
                    // If somebody wants to move/copy/or-whatever a preview search result, the DataType can be extracted
                    folderType = FolderType.GetFolderType(pesr.SearchDataTypeSafe.TypeEnum);
                }

                // The cut is invalid if no folder type can be found even after the search-result
                // fallback, or if the selection is empty.
                if (folderType == null || contextMenuParameters.Items == null || contextMenuParameters.Items.Count < 1)
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }

                // Any root folder in the selection blocks the whole cut.
                if (contextMenuParameters.Items.IgnoringCast<IPreviewFolder>()
                    .Any(i => i.IsRootFolder))
                {
                    return new CommandResult(false, LiteralsResx.NOT_ROOT_FOLDER);
                }

                // Invalid data types to cut
                ExtractType(out Type type, contextMenuParameters, folderType, out Type contentType);

                // Jobs cannot be cut, whether as the item type itself or as the content type of a
                // selected folder.
                if (type == typeof(JobBase) ||
                    contentType == typeof(JobBase))
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }

                if (!HasCutPermission(folderType, type, contentType))
                {
                    return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
                }

                return CommandResult.CreateSuccessCommandResult();
            }
            catch (Exception e)
            {
                // Any exception makes CanExecute return false instead of propagating.
                logger.Error("CanExecute, CutCommand", e);
                return new CommandResult(false, LiteralsResx.ERROR);
            }
        }

        public CutCommand(IClipboardPermissionMap clipboardPermissionMap,
            IFolderWrapperRepository folderWrapperRepository,
            IColibriLoggerSingleton logger,
            IClipboardHelper clipboardHelper,
            IObjectFactory objectFactory, IDataBrowserBizService dataBrowserBizService)
            : base(logger, objectFactory)
        {
            this.clipboardPermissionMap = clipboardPermissionMap;
            this.folderWrapperRepository = folderWrapperRepository;
            this.logger = logger;
            this.clipboardHelper = clipboardHelper;
            this.dataBrowserBizService = dataBrowserBizService;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // OnExecuteAsync repeats the empty-selection check but not the root-folder or job
            // checks, which exist only in CanCut.
            if (parameters.Items == null || parameters.Items.Count < 1)
            {
                logger.Debug("No elements selected to cut.");
                return new CommandResult(false, LiteralsResx.EMPTY);
            }

            IPreviewSearchResult pesr = parameters.Items.FirstOrDefault() as IPreviewSearchResult;
            FolderType folderType = parameters.FolderType;

            if (folderType == null && pesr != null)
            {
                // If somebody wants to move/copy/or-whatever a preview search result, the DataType can be extracted
                folderType = FolderType.GetFolderType(pesr.SearchDataTypeSafe.TypeEnum);
            }

            ExtractType(out Type type, parameters, folderType, out Type contentType);

            if (!HasCutPermission(folderType, type, contentType))
            {
                logger.WarnFormat("Cut is not allowed for type " + type?.Name + " and contentType " + (contentType != null ? contentType.Name : null));
                return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
            }

            // The clipboard receives the elements loaded by the data-browser service rather than
            // the preview items themselves. The last argument is true when the cut holds folders.
            IReadOnlyCollection<IPreviewElement> ilp = await LoadDataAsync(parameters.Items, cancellationToken);
            clipboardHelper.WriteToClipboard(ilp, ClipboardCommandType.Cut, folderType, type == typeof(FolderWrapper));

            return new CommandResult(true, String.Empty);
        }

        private async Task<IReadOnlyCollection<IPreviewElement>> LoadDataAsync(IReadOnlyCollection<IPreviewElement> parametersItems, CancellationToken cancellationToken)
        {
            IReadOnlyCollection<IPreviewElement> lp = (await dataBrowserBizService.LoadElementsAsync(parametersItems, cancellationToken)).IgnoringCast<IPreviewElement>();
            return lp;
        }

        /// <summary>
        /// Example: if the first item is a folder and not a job, type is FolderWrapper and
        /// contentType is whatever the helper maps the folder type to. For any other first item,
        /// including one that is both a folder and a job, type is the mapped content type and
        /// contentType is null.
        /// </summary>
        private void ExtractType(out Type type, [CanBeNull] Parameters parameters, [CanBeNull] FolderType folderType, out Type contentType)
        {
            if (parameters.Items.FirstOrDefault() is AbstractFolder
                && !(parameters.Items.FirstOrDefault() is JobBase))
            {
                // Folders
                type = typeof(FolderWrapper);
                contentType = clipboardHelper.GetContentTypeByFolderType(folderType);
            }
            else
            {
                // Everything else
                type = clipboardHelper.GetContentTypeByFolderType(folderType);
                contentType = null;
            }
        }

        private bool HasCutPermission(FolderType folderType, Type type, Type contentType)
        {
            return clipboardPermissionMap.HasCutPermission(folderType, type, contentType);
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.CutColibriCommand;

        /// <summary>
        /// FolderType may be passed as null, in which case both CanCut and OnExecuteAsync try to
        /// infer it from a search-result item.
        /// </summary>
        public class Parameters : ContextMenuParameters
        {
            public Parameters(IReadOnlyCollection<IPreviewElement> items, FolderType folderType)
            {
                Items = items;
                FolderType = folderType;
            }

            public IReadOnlyCollection<IPreviewElement> Items { get; }

            public FolderType FolderType { get; }
        }
    }
}

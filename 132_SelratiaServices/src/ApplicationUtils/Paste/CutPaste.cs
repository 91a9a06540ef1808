/*
 * Moves the elements referenced by a clipboard entry into a destination folder in the same
 * database, and returns a success flag with a message. Progress goes to an optional sink on a
 * scale of 0 to 2. CutPasteAsync checks the entry and its origin database first. Folder wrappers
 * go to SaveFolderWrapperElements. Other types are reloaded, filtered, renamed to be unique in the
 * destination and saved in one batch. Every return, including caught exceptions, passes through
 * CreateReturnTupleAndReportProgress, which also sends a final Done or Error report when a sink is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.ApplicationUtils.Paste
{
    public class CutPaste
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IRepositoryService repositoryService;
        private readonly IFolderWrapperRepository folderWrapperRepository;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Progress is counted from 0 to 2: the preparation and copying steps each raise the
        /// counter by one, and the closing report jumps straight to 2.
        /// </summary>
        private const int ProgressMin = 0;
        private const int ProgressMax = 2;

        public CutPaste(
            IColibriLoggerSingleton log,
            IRepositoryService repositoryService,
            IFolderWrapperRepository folderWrapperRepository,
            IObjectFactory objectFactory)
        {
            this.log = log;
            this.repositoryService = repositoryService;
            this.folderWrapperRepository = folderWrapperRepository;
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Cut is done by changing each element's folder and saving it again; no elements are
        /// created or deleted here.
        /// </summary>
        public async Task<Tuple<bool, string>> CutPasteAsync(
            Guid destinationFolderOid,
            ClipboardEntry<ModelBase> clipboardEntry,
            Type type,
            Type contentType,
            IProgress<ProgressInformation> progress = null,
            CancellationToken cancellationToken = default)
        {
            var currentProgress = 0;
            try
            {
                // A null or empty oid list fails before any connection or repository is touched.
                if (clipboardEntry.ReferenceOids == null || clipboardEntry.ReferenceOids.Count <= 0)
                {
                    return CreateReturnTupleAndReportProgress(false, "No Referenced Oids", progress);
                }

                var userDbConnection = this.objectFactory.Create<IUserDbConnection>();
                // Only the end of the origin string has to match, so an origin of "ServerA.Main"
                // passes against a display name of "Main".
                if (clipboardEntry.OriginDatabase.EndsWith(userDbConnection.ReadonlyColibriDbConnection.DisplayName) == false)
                {
                    return CreateReturnTupleAndReportProgress(false, "Origin database " + clipboardEntry.OriginDatabase + " is different to target database " + userDbConnection.ReadonlyColibriDbConnection.DisplayName, progress);
                }

                // IsAssignableFrom is true for FolderWrapper itself and also for any base type or
                // interface of it, so those types take this branch too.
                if (type.IsAssignableFrom(typeof(FolderWrapper)))
                {
                    if (contentType == null)
                    {
                        return CreateReturnTupleAndReportProgress(false, " type is FolderWrapper but contentType is Null", progress);
                    }
                    // currentProgress is passed by value, so the helper counts its own steps from
                    // 0.
                    return await this.SaveFolderWrapperElements(destinationFolderOid, clipboardEntry, contentType, currentProgress, progress, cancellationToken).ConfigureAwait(false);
                }

                progress?.Report(new ProgressInformation(LiteralsResx.Preparation, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));
                // The loop below changes and saves these freshly loaded instances, not the objects
                // held by the clipboard entry.
                var sourceElements = await this.repositoryService.GetByOidsAsync<ModelBase>(type ,clipboardEntry.ReferenceOids, cancellationToken).ConfigureAwait(false);

                // The destination's current contents are only used for the unique-name check
                // further down, so custom properties are left out of the query.
                var folderFilterSet = this.repositoryService.GetFolderPkFilterSetByElementType(type, [destinationFolderOid]);
                if (folderFilterSet == null)
                {
                    return CreateReturnTupleAndReportProgress(false, $"CopyPasteAsync: entity of type {type} can not get its FolderPkFilterSet", progress);
                }
                folderFilterSet.ForNavigation = true;
                folderFilterSet.ExcludeCustomProperties = true;
                folderFilterSet.ExcludePrivateCustomProperties = true;
                var entitiesInDestinationFolder = await this.repositoryService.GetByFilterAsyncAsNameable(type, folderFilterSet, cancellationToken).ConfigureAwait(false);

                // An empty destination is only logged; the paste continues.
                if (entitiesInDestinationFolder.Count == 0)
                {
                    this.log.DebugFormat("No entities in folder ({0}).", destinationFolderOid);
                }
                var elementsToSave = new List<ModelBase>();

                foreach (var sourceElement in sourceElements)
                {
                    // A non-pasteable element is skipped with a warning and is never saved.
                    if (sourceElement is not IClipboardPasteable clipboardPasteableElement)
                    {
                        this.log.Warn("Element is not IClipboardPasteable!");
                        continue;
                    }
                    var sourceFolder = clipboardPasteableElement.FolderOid;

                    // An element without a folder skips the read-rights check.
                    if (sourceFolder != null)
                    {
                        // The source folder is queried with the caller's user groups from claims.
                        // An empty result is read as no right to read it, and the element is
                        // skipped.
                        var filterForReadingSourceFolder = new FolderFilterSet(sourceFolder.Value);
                        var userGroups = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserGroupsFromClaims();
                        filterForReadingSourceFolder.AddUserGroups(userGroups);

                        var collection = await this.repositoryService.GetByFilterAsync<Folder>(filterForReadingSourceFolder, cancellationToken).ConfigureAwait(false);

                        if (0 >= collection.Count)
                        {
                            this.log.DebugFormat("No Right to Read source folder in folder ({0}) copy operation not possible.", sourceFolder);
                            continue;
                        }
                    }

                    // A null source folder never equals the destination, so an element without a
                    // folder is always moved.
                    if (sourceFolder == destinationFolderOid)
                    {
                        this.log.DebugFormat("Destination and Source Folder are equal. Nothing to move.");
                        continue;
                    }
                    // The folder is changed before renaming, so the name is made unique against
                    // the destination folder's contents.
                    clipboardPasteableElement.ChangeFolder(destinationFolderOid);
                    this.repositoryService.SetUniqueNameForElement(clipboardPasteableElement, entitiesInDestinationFolder);
                    elementsToSave.Add(sourceElement);
                }

                progress?.Report(new ProgressInformation(LiteralsResx.Copying, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));

                // All collected elements are saved in one call. If every element was skipped, the
                // list passed here is empty.
                var affectedCount = await this.repositoryService.SaveAsync(type, elementsToSave, cancellationToken).ConfigureAwait(false);

                // Zero affected rows is reported as a failure of the whole paste.
                if (affectedCount == 0)
                {
                    return CreateReturnTupleAndReportProgress(false, $"CutPasteAsync: Paste of {type} failed, no updates have been applied", progress);
                }
                return CreateReturnTupleAndReportProgress(true, $"Success CutPasteAsync: Paste of {type} affected {affectedCount} rows", progress);
            }
            catch (Exception ex)
            {
                // Any exception, including cancellation, becomes a failure result carrying the
                // exception message instead of propagating to the caller.
                this.log.Error("CutPasteAsync", ex);
                return CreateReturnTupleAndReportProgress(false, ex.Message, progress);
            }
        }

        /// <summary>
        /// Loads the wrappers whose oids are on the clipboard, filtered by the caller's user
        /// groups, and moves them all to the destination. There is no same-folder skip and no
        /// zero-row check here, so success is reported even when nothing was saved.
        /// </summary>
        private async Task<Tuple<bool, string>> SaveFolderWrapperElements(
            Guid destinationFolderOid,
            ClipboardEntry<ModelBase> clipboardEntry,
            Type contentType,
            int currentProgress,
            IProgress<ProgressInformation> progress,
            CancellationToken cancellationToken)
        {
            try
            {
                progress?.Report(new ProgressInformation(LiteralsResx.Preparation, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));

                var filterSet = new FolderFilterSet(clipboardEntry.ReferenceOids);
                var userGroups = this.objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserGroupsFromClaims();
                filterSet.AddUserGroups(userGroups);

                var elements = await this.folderWrapperRepository.GetByFilterAsync(contentType, filterSet, cancellationToken).ConfigureAwait(false);

                // Every wrapper is moved first, so the batch renaming below sees them all as
                // already in the destination.
                foreach (var element in elements)
                {
                    element.ChangeFolder(destinationFolderOid);
                }

                // Names are made unique against the destination folder in one asynchronous call
                // covering the whole batch.
                await this.repositoryService.SetUniqueNameForElementsAsync(elements.IgnoringCast<ModelBase, INameableWithParentFolderOid>(), destinationFolderOid, cancellationToken).ConfigureAwait(false);

                progress?.Report(new ProgressInformation(LiteralsResx.Copying, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));

                // Wrappers are saved through the folder wrapper repository rather than the generic
                // repository service used in the other path.
                var affectedCount = await this.folderWrapperRepository.SaveAsync(elements, cancellationToken).ConfigureAwait(false);

                return CreateReturnTupleAndReportProgress(true, $"SaveFolderWrapperElements: Paste of FolderWrapper affected {affectedCount} rows", progress);
            }
            catch (Exception ex)
            {
                this.log.Error("SaveFolderWrapperElements", ex);
                return CreateReturnTupleAndReportProgress(false, ex.Message, progress);
            }
        }

        /// <summary>
        /// Single exit helper shared by both paste paths, so every result also produces a final
        /// progress report.
        /// </summary>
        private Tuple<bool, string> CreateReturnTupleAndReportProgress(bool success, string message, IProgress<ProgressInformation> progress)
        {
            // The current value is forced to ProgressMax, so a listener sees completion even on an
            // early failure, with only the info type telling success from error.
            progress?.Report(new ProgressInformation(message, success ? ProgressInfoType.Done : ProgressInfoType.Error, ProgressMin, ProgressMax, ProgressMax));
            return new Tuple<bool, string>(success, message);
        }
    }
}

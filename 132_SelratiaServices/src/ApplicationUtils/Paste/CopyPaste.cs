/*
 * Pastes clipboard-referenced entities into a destination folder as new copies and reports
 * progress on a scale from 0 to 2. CopyPasteAsync first rejects entries without oids, or from a
 * database whose name does not end with the current connection's display name. It then either
 * hands folder wrapper types to SaveFolderWrapperElements or loads the source elements itself.
 * Each copy gets new identifiers, a fresh modification date, the destination folder and a unique
 * name before one batch save. Every exit, caught exceptions included, goes through
 * CreateReturnTupleAndReportProgress, which sends the final report and builds the success and
 * message tuple.
 */
namespace Selratia.Services.ApplicationUtils.Paste
{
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

    /// <summary>
    ///     copy source folder elements specified by referenceOid to destination folder
    /// </summary>
    public class CopyPaste
    {
        #region Constructors and Destructors

        public CopyPaste(IColibriLoggerSingleton log, IRepositoryService repositoryService, IFolderWrapperRepository folderWrapperRepository, IObjectFactory objectFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.log = log;
            this.repositoryService = repositoryService;
            this.folderWrapperRepository = folderWrapperRepository;
            this.objectFactory = objectFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        #endregion

        #region Public Methods and Operators

        public async Task<Tuple<bool, string>> CopyPasteAsync(Guid destinationFolderOid, ClipboardEntry<ModelBase> clipboardEntry, Type type, Type contentType, IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = new CancellationToken())
        {
            // Progress is kept locally: the preparation report moves it to 1 and the copying
            // report to 2. The final report always sits at ProgressMax, however far the run got.
            var currentProgress = ProgressMin;
            try
            {
                // Checked before any database access, so an empty paste fails with a message and
                // runs no queries.
                if (clipboardEntry.ReferenceOids == null || clipboardEntry.ReferenceOids.Count <= 0)
                {
                    return this.CreateReturnTupleAndReportProgress(false, "No Referenced Oids", progress);
                }

                var userDbConnection = this.objectFactory.Create<IUserDbConnection>();
                // Only a suffix match is required: an OriginDatabase of "Host/Main" passes when
                // the display name is "Main", while "Main2" does not.
                if (!clipboardEntry.OriginDatabase.EndsWith(userDbConnection.ReadonlyColibriDbConnection.DisplayName))
                {
                    return this.CreateReturnTupleAndReportProgress(
                        false,
                        $"Origin database {clipboardEntry.OriginDatabase} is different to target database {userDbConnection.ReadonlyColibriDbConnection.DisplayName}",
                        progress);
                }

                // True when type is FolderWrapper or any base class or interface of it. Those
                // types take the folder wrapper branch, which needs contentType to choose what to
                // load.
                if (type.IsAssignableFrom(typeof(FolderWrapper)))
                {
                    if (contentType == null)
                    {
                        return this.CreateReturnTupleAndReportProgress(false, $" type is FolderWrapper but contentType is Null", progress);
                    }

                    return await this.SaveFolderWrapperElements(destinationFolderOid, clipboardEntry, contentType, currentProgress, progress, cancellationToken).ConfigureAwait(false);
                }

                progress?.Report(new ProgressInformation(LiteralsResx.Preparation, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));

                var sourceElements = await this.repositoryService.GetByOidsAsync<ModelBase>(type, clipboardEntry.ReferenceOids, cancellationToken).ConfigureAwait(false);

                // The filter targets only the destination folder. A null result means the
                // repository has no folder filter for this type, and the paste stops before saving
                // anything.
                var filterSet = this.repositoryService.GetFolderPkFilterSetByElementType(type, new[] { destinationFolderOid });
                if (filterSet == null)
                {
                    return this.CreateReturnTupleAndReportProgress(false, $"CopyPasteAsync: entity of type {type} can not get its FolderPkFilterSet", progress);
                }

                // These flags shape the destination query, whose result is used only as the
                // nameable list for SetUniqueNameForElement below.
                filterSet.ForNavigation = true;
                filterSet.ExcludeCustomProperties = true;
                filterSet.ExcludePrivateCustomProperties = true;

                var entitiesInDestinationFolder = await this.repositoryService.GetByFilterAsyncAsNameable(type, filterSet, cancellationToken).ConfigureAwait(false);
                if (entitiesInDestinationFolder.Count == 0)
                {
                    this.log.DebugFormat("No entities in folder ({0}).", destinationFolderOid);
                }

                var elementsToSave = new List<ModelBase>();
                foreach (var sourceElement in sourceElements)
                {
                    // Elements that are not pasteable are skipped with a warning instead of
                    // failing the whole paste.
                    if (!(sourceElement is IClipboardPasteable clipboardPasteableElement))
                    {
                        this.log.Warn("Element is not IClipboardPasteable!");
                        continue;
                    }

                    var sourceFolder = clipboardPasteableElement.FolderOid;
                    // For an element with a source folder, a query for that folder, filtered by
                    // the user's groups, must return at least one folder; otherwise the element is
                    // skipped. Elements without a folder bypass this check.
                    if (sourceFolder.HasValue)
                    {
                        var sourceFilterSet = new FolderFilterSet(sourceFolder.Value);
                        var colibriGroups = this.colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims();
                        sourceFilterSet.AddUserGroups(colibriGroups);

                        var sourceFolderElements = await this.repositoryService.GetByFilterAsync<Folder>(sourceFilterSet, cancellationToken).ConfigureAwait(false);

                        if (0 >= sourceFolderElements.Count)
                        {
                            this.log.DebugFormat("No Right to Read source folder in folder ({0}) copy operation not possible.", sourceFolder);
                            continue;
                        }
                    }

                    // The loaded object is changed in place: it gets new identifiers and the
                    // current user's modification stamp, and is then saved as the copy.
                    clipboardPasteableElement.CreateNewGuids(true);
                    clipboardPasteableElement.UpdateModificationDate(this.colibriClaimsPrincipalProvider);

                    // A null source folder compares unequal to the destination, so elements
                    // without a folder are also moved into it.
                    if (sourceFolder != destinationFolderOid)
                    {
                        clipboardPasteableElement.ChangeFolder(destinationFolderOid);
                    }

                    this.repositoryService.SetUniqueNameForElement(clipboardPasteableElement, entitiesInDestinationFolder);
                    elementsToSave.Add(sourceElement);
                }

                progress?.Report(new ProgressInformation(LiteralsResx.Copying, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));
                var affectedRows = await this.repositoryService.SaveAsync(type, elementsToSave, cancellationToken).ConfigureAwait(false);

                // Zero affected rows counts as failure; otherwise the row count goes into the
                // success message.
                if (affectedRows == 0)
                {
                    return this.CreateReturnTupleAndReportProgress(false, $"CopyPasteAsync: Paste of {type} failed, no updates have been applied", progress);
                }

                return this.CreateReturnTupleAndReportProgress(true, $"Success CopyPasteAsync: Paste of {type} affected {affectedRows} rows", progress);
            }
            catch (Exception e)
            {
                // Any exception from the awaited calls, cancellation included, is logged and
                // turned into a failed result carrying the exception message instead of being
                // rethrown.
                this.log.Error($"CopyPasteAsync", e);
                return this.CreateReturnTupleAndReportProgress(false, e.Message, progress);
            }
        }

        /// <summary>
        /// Loads folder wrappers of contentType by the referenced oids, restricted to the user's
        /// groups, and moves each one into the destination folder without comparing folders.
        /// Success is reported whenever no exception occurs; the row count only appears in the
        /// message.
        /// </summary>
        private async Task<Tuple<bool, string>> SaveFolderWrapperElements(Guid destinationFolderOid, ClipboardEntry<ModelBase> clipboardEntry, Type contentType, int currentProgress, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            try
            {
                progress?.Report(new ProgressInformation(LiteralsResx.Preparation, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));
                var filterSet = new FolderFilterSet(clipboardEntry.ReferenceOids);
                // Groups come from a claims provider created through the object factory, while the
                // modification stamp below uses the injected provider.
                var colibriGroups = this.objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserGroupsFromClaims();
                filterSet.AddUserGroups(colibriGroups);

                var elements = await this.folderWrapperRepository.GetByFilterAsync(contentType, filterSet, cancellationToken).ConfigureAwait(false);
                foreach (var element in elements)
                {
                    element.CreateNewGuids(true);
                    element.UpdateModificationDate(this.colibriClaimsPrincipalProvider);
                    element.ChangeFolder(destinationFolderOid);
                }

                // Runs after ChangeFolder has set the destination on every element, viewing them
                // as nameable items with a parent folder so their names are made unique in that
                // folder.
                await this.repositoryService.SetUniqueNameForElementsAsync((IList<INameableWithParentFolderOid>)elements.IgnoringCast<ModelBase, INameableWithParentFolderOid>(), destinationFolderOid, cancellationToken).ConfigureAwait(false);
                progress?.Report(new ProgressInformation(LiteralsResx.Copying, ProgressInfoType.Ok, ProgressMin, ++currentProgress, ProgressMax));
                var affectedRows = await this.folderWrapperRepository.SaveAsync(elements, cancellationToken).ConfigureAwait(false);
                return this.CreateReturnTupleAndReportProgress(true, $"SaveFolderWrapperElements: Paste of FolderWrapper affected {affectedRows} rows", progress);
            }
            catch (Exception e)
            {
                this.log.Error($"SaveFolderWrapperElements", e);
                return this.CreateReturnTupleAndReportProgress(false, e.Message, progress);
            }
        }

        private Tuple<bool, string> CreateReturnTupleAndReportProgress(bool success, string message, IProgress<ProgressInformation> progress)
        {
            // Done or Error follows from success. The report is sent at ProgressMax, so the final
            // step always shows the maximum.
            progress?.Report(new ProgressInformation(message, success ? ProgressInfoType.Done : ProgressInfoType.Error, ProgressMin, ProgressMax, ProgressMax));
            return new Tuple<bool, string>(success, message);
        }

        #endregion

        #region Constants

        /// <summary>
        ///     Minimum for <see cref="IProgress{T}" />
        /// </summary>
        private const int ProgressMin = 0;

        /// <summary>
        ///     Maximum for <see cref="IProgress{T}" />
        /// </summary>
        private const int ProgressMax = 2;

        #endregion

        #region Fields

        private readonly IColibriLoggerSingleton log;

        private readonly IRepositoryService repositoryService;

        private readonly IFolderWrapperRepository folderWrapperRepository;

        private readonly IObjectFactory objectFactory;

        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        #endregion
    }
}

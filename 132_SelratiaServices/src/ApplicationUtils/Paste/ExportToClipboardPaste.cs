/*
 * Pastes clipboard content into a destination folder, either as plain elements or as folder trees
 * with their content. The public entry point validates the clipboard entry and routes it by type.
 * Folder wrappers go to the folder path, and every other type goes to the element path. Both paths
 * end in the element saver, which asks the caller-supplied question delegate whether to replace or
 * clone each element that already exists. It then saves the elements and, after them, their
 * detached custom properties. Failures are logged and returned as a false flag with a message,
 * never thrown.
 */
using System.Text;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.ApplicationUtils.Paste
{
    /// <summary>
    /// Holds only injected services and keeps no state between calls, so each paste is independent
    /// apart from what the repositories persist.
    /// </summary>
    public class ExportToClipboardPaste
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IRepositoryService repositoryService;
        private readonly IPropertyRepository propertyRepository;
        private readonly IPropertyTypeRepository propertyTypeRepository;
        private readonly IFolderRepository folderRepository;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Resolves the base repository for an element's runtime type; used only to delete an
        /// existing element on Replace.
        /// </summary>
        private readonly IRepositoryInterfaceCollator repositoryInterfaceCollator;

        public ExportToClipboardPaste(IColibriLoggerSingleton log, IRepositoryService repositoryService, IPropertyRepository propertyRepository, IPropertyTypeRepository propertyTypeRepository,
            IFolderRepository folderRepository, IObjectFactory objectFactory, IRepositoryInterfaceCollator repositoryInterfaceCollator)
        {
            this.log = log;
            this.repositoryService = repositoryService;
            this.propertyRepository = propertyRepository;
            this.propertyTypeRepository = propertyTypeRepository;
            this.folderRepository = folderRepository;
            this.objectFactory = objectFactory;
            this.repositoryInterfaceCollator = repositoryInterfaceCollator;
        }

        /// <summary>
        /// Returns (success, message). Checks run in order: no reference oids, then null data, then
        /// a null content type on the folder path; each returns false without touching a
        /// repository. Any exception from either path is logged and its message returned with
        /// false.
        /// </summary>
        public async Task<Tuple<bool, string>> ExportToClipboardPasteAsync(Guid destinationFolderOid, ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements,
            ClipboardEntry<ModelBase> clipboardEntry, Type type, Type contentType, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            try
            {
                if (clipboardEntry.ReferenceOids == null || clipboardEntry.ReferenceOids.Count <= 0)
                    return new Tuple<bool, string>(false, "No Referenced Oids");
                if (clipboardEntry.Data == null)
                    return new Tuple<bool, string>(false, "Clipboard data is null");

                // IsAssignableFrom is true when type is FolderWrapper itself or any base class or
                // interface of it, so a broad type such as object also takes the folder path.
                if (type.IsAssignableFrom(typeof(FolderWrapper)))
                {
                    if (contentType == null)
                        return new Tuple<bool, string>(false, " type is FolderWrapper but contentType is Null");

                    return await SaveFolderWrapperElementsAsync(destinationFolderOid, clipboardEntry,
                        contentType, showReplaceCloneQuestionForExistingElements, progress, cancellationToken);
                }

                return await SaveElementsAsync(destinationFolderOid, showReplaceCloneQuestionForExistingElements, clipboardEntry.Data, type, progress, cancellationToken);
            }
            catch (Exception ex)
            {
                log.Error(nameof(ExportToClipboardPasteAsync), ex);
                return new Tuple<bool, string>(false, ex.Message);
            }
        }

        /// <summary>
        /// Moves every pasteable element into the target folder before saving. Non-pasteable
        /// elements are only warned about here; they stay in the list and are skipped again by the
        /// overload below.
        /// </summary>
        private Task<Tuple<bool, string>> SaveElementsAsync(Guid targetFolderOid, ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements,
            IList<ModelBase> sourceElements, Type type, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            foreach (var element in sourceElements)
            {
                if (element is not IClipboardPasteable clipboardPasteable)
                {
                    log.Warn("Element is not IClipboardPasteAble!");
                    continue;
                }

                clipboardPasteable.ChangeFolder(targetFolderOid);
            }

            return SaveElementsAsync(showReplaceCloneQuestionForExistingElements, sourceElements, type, progress, cancellationToken);
        }

        /// <summary>
        /// Builds the list to save by checking each pasteable element against the repository by
        /// Oid. Elements not yet stored are added as they are. Existing ones follow the delegate's
        /// answer: Replace deletes the stored copy, Clone gives the element new ids, and any other
        /// answer drops it. The list is saved in one call, then the custom properties detached from
        /// it are saved.
        /// </summary>
        private async Task<Tuple<bool, string>> SaveElementsAsync(ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements,
            IList<ModelBase> sourceElements, Type type, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            try
            {
                List<ModelBase> newElements = [];

                // Progress positions are 1-based: for three elements the reports carry 1, 2 and 3
                // out of 3.
                var i = 1;
                var elementCount = sourceElements.Count;
                progress?.Report(new (LiteralsResx.SavingElements));

                foreach (var element in sourceElements)
                {
                    // Reported before the pasteable check, so skipped elements still advance the
                    // progress count.
                    progress?.Report(new (element is INameable nameable ? nameable.Name : "-", ProgressInfoType.Ok, 0, i++, elementCount));

                    if (element is not IClipboardPasteable clipboardPasteable)
                    {
                        log.Warn("Element is not IClipboardPasteAble!");
                        continue;
                    }

                    var existingPasteAbleElement = await repositoryService.GetSingleAsync(type, clipboardPasteable.Oid, cancellationToken).ConfigureAwait(false);
                    if (existingPasteAbleElement != null)
                    {
                        // A stored match that is not pasteable is skipped entirely; the pasted
                        // element is neither replaced nor added.
                        if (existingPasteAbleElement is not IClipboardPasteable)
                        {
                            log.Warn(
                                $"existingPasteAbleElement is not IClipboardPasteAble! (oid={existingPasteAbleElement.Oid})");
                            continue;
                        }

                        // The delegate receives the element name; its first out value is ignored
                        // and only the answer is used.
                        showReplaceCloneQuestionForExistingElements.Invoke(clipboardPasteable.Name, out _, out var answer);

                        // An answer other than Replace or Clone skips this element, so it is
                        // neither added nor saved.
                        switch (answer)
                        {
                            case ReplaceCloneAnswer.Replace:
                                var entitiesToDelete = new[] { existingPasteAbleElement };

                                var elementType = existingPasteAbleElement.GetType();
                                var folderType = FolderType.GuessFolderType(elementType);
                                var repository = repositoryInterfaceCollator.GetBaseRepository(elementType);
                                // The delete runs with CancellationToken.None, so the caller's
                                // token does not stop it once it has started.
                                var deleteSuccess = await repository.DeleteAsync(entitiesToDelete, folderType, CancellationToken.None, progress).ConfigureAwait(false);

                                // Returning here skips the save of every element gathered so far,
                                // because saving happens only after the loop.
                                if (!deleteSuccess)
                                {
                                    log.Error("Could not delete the existing entities!");
                                    return new Tuple<bool, string>(false, $"SaveElementsAsync: Delete of {type} failed, no updates have been applied");
                            }
                                break;

                            case ReplaceCloneAnswer.Clone:
                                // remember existing CustomProperties and replace the GUID here
                                clipboardPasteable.CreateNewGuids(false);
                                break;

                            default:
                                log.DebugFormat("Element '{0}' already exists and paste was cancelled.", clipboardPasteable.Name);
                                continue;
                        }
                    }

                    // Reached for new elements and for elements whose answer was Replace or Clone.
                    newElements.Add(element);
                }

                // Custom properties are taken off the elements and nulled before the save, so the
                // element save does not carry them; they are saved separately afterwards through
                // the property repository.
                var customProperties = newElements.OfType<IClipboardPasteableWithCustomProperties>().SelectMany(i => i.GetAndSetAllCustomPropertiesToNull()).ToList();
                
                var savedSuccessfully = await repositoryService.SaveAsync(type, newElements, cancellationToken).ConfigureAwait(false);

                // A zero row count is treated as failure, and in that case the custom properties
                // are not saved.
                if (savedSuccessfully == 0)
                    return new Tuple<bool, string>(false, $"ExportToClipboardPasteAsync: Paste of {type} failed, no updates have been applied");

                var resultProperties = await HandleCustomPropertiesAsync(customProperties, cancellationToken).ConfigureAwait(false);
                // HandleCustomPropertiesAsync removes properties whose type is unknown from this
                // same list. If all three extracted properties have unknown types, the count drops
                // to 0, and the paste still reports success even though nothing was saved.
                if (resultProperties == 0 && customProperties.Count > 0)
                    return new Tuple<bool, string>(false, $"ExportToClipboardPasteAsync: Paste of CustomProperties failed");

                return new Tuple<bool, string>(true, $"Success ExportToClipboardPasteAsync: Paste of {type} affected {savedSuccessfully} rows");
            }
            catch (Exception ex)
            {
                log.Error(nameof(SaveElementsAsync), ex);
                return new Tuple<bool, string>(false, ex.Message);
            }
        }

        /// <summary>
        /// Order matters: properties with unknown types are removed from the list first, so the
        /// existence check and the save only see the properties that remain. A null or empty list
        /// returns 0 without any repository call.
        /// </summary>
        private async Task<int> HandleCustomPropertiesAsync(IList<Property> properties, CancellationToken ct)
        {
            if (properties?.Count > 0)
            {
                await HandleExistingPropertyTypesAsync(properties, ct);
                await HandleExistingPropertiesAsync(properties, ct);
                return await propertyRepository.SaveAsync(properties, ct).ConfigureAwait(false);
            }

            return 0;
        }

        /// <summary>
        /// Looks up which of the properties already exist by primary key and marks those as
        /// Modified, so they are not saved with the state they had when pasted. A null result from
        /// the repository leaves every state unchanged.
        /// </summary>
        private async Task HandleExistingPropertiesAsync(IList<Property> properties, CancellationToken ct)
        {
            var filterSet = new PropertyFilterSet();
            filterSet.AddPrimaryKeys(properties.Select(i => i.Oid));
            filterSet.ForNavigation = true;

            var existingPropertyOids = (await propertyRepository.GetByFilterAsync(filterSet, ct).ConfigureAwait(false))?.Select(i => i.Oid)?.ToList();

            if (existingPropertyOids != null)
            {
                foreach (var property in properties.Where(i => existingPropertyOids.Contains(i.Oid)))
                {
                    property.TrackingState = TrackingState.Modified;
                }
            }
        }

        /// <summary>
        /// Attaches the stored PropertyType to each property by matching PropertyTypeId. Properties
        /// whose type is not found are removed from the caller's list in place. They are collected
        /// first and removed after the loop because the list cannot be changed while it is being
        /// enumerated.
        /// </summary>
        private async Task HandleExistingPropertyTypesAsync(IList<Property> properties, CancellationToken ct)
        {
            var filterSet = new PropertyTypeFilterSet();
            filterSet.AddPropertyTypeIds(properties.Select(i => i.PropertyTypeId).ToList());
            var existingPropertyTypes = await propertyTypeRepository.GetByFilterAsync(filterSet, ct).ConfigureAwait(false);

            var undeployedProperties = new List<Property>();

            foreach (var property in properties)
            {
                // If several stored types share an id, the first one returned is used.
                var existingPropertyType = existingPropertyTypes.FirstOrDefault(i => i.PropertyTypeId == property.PropertyTypeId);
                if (existingPropertyType != null)
                {
                    property.PropertyType = existingPropertyType;
                }
                else
                {
                    undeployedProperties.Add(property);
                }
            }

            foreach (var property in undeployedProperties)
            {
                properties.Remove(property);
            }
        }

        /// <summary>
        /// Pastes each folder tree in turn: it detects already stored folders, applies the
        /// replace/clone answer, resolves name clashes, sets user group assignments, saves the
        /// folders and then saves the tree's content. A failure in one tree's content does not stop
        /// the others; the overall flag turns false and the messages are collected.
        /// </summary>
        private async Task<Tuple<bool, string>> SaveFolderWrapperElementsAsync(Guid folderOid, ClipboardEntry<ModelBase> clipboardEntry, Type contentType,
            ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements, IProgress<ProgressInformation> progress, CancellationToken ct)
        {
            Check.ArgumentNullCheck(clipboardEntry, nameof(clipboardEntry), nameof(SaveFolderWrapperElementsAsync));
            Check.ArgumentNullCheck(contentType, nameof(contentType), nameof(SaveFolderWrapperElementsAsync));
            Check.ArgumentNullCheck(showReplaceCloneQuestionForExistingElements, nameof(showReplaceCloneQuestionForExistingElements), nameof(SaveFolderWrapperElementsAsync));

            var success = true;
            var sbMessages = new StringBuilder();

            var folders = clipboardEntry.Data.IgnoringCast<FolderWrapper>();
            // An entry with no folders returns false with the EMPTY literal, before the target
            // folder is loaded.
            if (folders.Count == 0)
            {
                log.Debug("Data does not contain any folder.");
                return new Tuple<bool, string>(false, LiteralsResx.EMPTY);
            }

            var targetFolder = await folderRepository.GetSingleAsync(folderOid, ct).ConfigureAwait(false);
            if (targetFolder == null)
            {
                log.ErrorFormat("Could not load target folder '{0}' to store data inside.", folderOid);
                return new Tuple<bool, string>(false, LiteralsResx.ERROR);
            }

            // The names of the folders this filter returns, restricted to the current user's
            // groups, form the set that is checked for name clashes.
            var filterSet = new FolderFilterSet { SelectedOid = targetFolder.Oid };
            filterSet.AddUserGroups(objectFactory.Create<IUserState>().GetUserGroups());

            var existingSameLevelFolders = await folderRepository.GetByFilterAsync(filterSet, ct).ConfigureAwait(false);
            var existingSameLevelFolderNames = new HashSet<string>(existingSameLevelFolders.Select(i => i.Name));

            log.DebugFormat("We are trying to store '{0}' folders into target folder '{1}'.", folders.Count, targetFolder.Name);

            foreach (var folder in folders)
            {
                var folderName = folder.Name;
                log.DebugFormat("We try to store folder '{0}' ({1}) into target folder '{2}'.", folderName, folder.Oid, targetFolder.Name);

                // Oids from this tree that are already stored and visible to the user's groups; an
                // empty set means the whole tree is new and no question is asked.
                var existingFolders = await GetExistingFolderOidsAsync(folder.AllFolders, ct).ConfigureAwait(false);

                if (existingFolders.Count > 0)
                {
                    showReplaceCloneQuestionForExistingElements.Invoke(folderName, out _, out var answer);

                    switch (answer)
                    {
                        // Replace keeps the existing oids, so those folders are saved as modified
                        // below.
                        case ReplaceCloneAnswer.Replace:
                            break;

                        case ReplaceCloneAnswer.Clone:
                            // New ids make the whole tree new, so the existing set is cleared to
                            // match.
                            folder.CreateNewGuids(true);
                            existingFolders.Clear();
                            break;

                        default:
                            log.DebugFormat("Folder '{0}' already exists and paste was cancelled.", folderName);
                            // Skips this tree and its content entirely.
                            continue;
                    }
                }


                // Renames only a root that is not itself an existing folder, for example "Docs"
                // becomes "Docs (1)". The suffix is added once, and the name set is not updated
                // after the rename.
                if (existingSameLevelFolderNames.Contains(folderName) &&
                    !existingFolders.Contains(folder.Oid))
                {
                    log.DebugFormat("The folder '{0}' to be inserted in folder '{1}' has the same name as an existing folder. We append ' (1)'.", folderName, targetFolder.Name);
                    folder.Name += " (1)";
                }

                // Only a new root is moved under the target; a replaced root keeps its parent.
                if (!existingFolders.Contains(folder.Oid))
                {
                    folder.ChangeFolder(targetFolder.Oid);
                }

                // Folder progress is 0-based, unlike element progress: three folders report 0, 1
                // and 2 out of 3.
                var i = 0;
                var foldersCount = folder.AllFolders.Count;
                progress?.Report(new (LiteralsResx.SavingFolders));

                foreach (var f in folder.AllFolders)
                {
                    progress?.Report(new (f.Name, ProgressInfoType.Ok, 0, i++, foldersCount));

                    // Existing folders have their group assignments cleared and are marked
                    // Modified. New folders drop the assignments they came with and get copies of
                    // the target folder's assignments.
                    if (existingFolders.Contains(f.Oid))
                    {
                        f.UserGroupFolder.ClearIKnowWhatIAmDoing();
                        f.TrackingState = TrackingState.Modified;
                    }
                    else
                    {
                        f.UserGroupFolder.DeleteAllItems();
                        f.AddUserGroupFolders([.. targetFolder.UserGroupFolder.Select(CreateUserGroupFolder)]);
                    }
                }

                // The whole tree is saved before its content is pasted.
                await folderRepository.SaveAsync(folder.AllFolders, ct).ConfigureAwait(false);

                var elements = folder.Content.IgnoringCast<ModelBase>();
                // Uses the overload that does not change folders, so content elements keep the
                // folder references they already have.
                var (successElements, messageElements) = await SaveElementsAsync(showReplaceCloneQuestionForExistingElements, [.. elements], contentType,
                    progress, ct).ConfigureAwait(false);

                if (!successElements)
                {
                    log.WarnFormat("Could not store the content - message was: '{0}'.", messageElements);
                    sbMessages.AppendLine(messageElements);
                    success = false;
                }
            }

            // When every tree succeeds, the message is an empty string.
            return new Tuple<bool, string>(success, sbMessages.ToString());
        }

        /// <summary>
        /// Copies only the type, the e-mail notification setting and the user group oid into a new
        /// instance, so new folders never share assignment objects with the target folder.
        /// </summary>
        private static UserGroup_Folder CreateUserGroupFolder(UserGroup_Folder original) =>
            new()
            {
                Type = original.Type,
                EMailNotification = original.EMailNotification,
                ColibriUserGroupOid = original.ColibriUserGroupOid
            };

        /// <summary>
        /// Only folders that match both the given oids and the current user's groups are reported
        /// as existing; a stored folder outside those groups is treated as new.
        /// </summary>
        private async Task<HashSet<Guid>> GetExistingFolderOidsAsync(IEnumerable<Folder> folders, CancellationToken ct)
        {
            var filterSet = new FolderFilterSet();
            filterSet.AddPrimaryKeys([.. folders.Select(i => i.Oid)]);
            filterSet.AddUserGroups(objectFactory.Create<IUserState>().GetUserGroups());
            var existingFolders = await folderRepository.GetByFilterAsync(filterSet, ct).ConfigureAwait(false);

            return [.. existingFolders.Select(i => i.Oid)];
        }
    }
}

/*
 * Extension methods on IFolderRepository that read, resolve, create and rename folders in a typed
 * folder tree, and that gather samples, standards and results beneath a folder. Reads build a
 * FolderFilterSet, usually limited to the caller's user-group claims, and pass it to
 * GetByFilterAsync. Path helpers split slash-delimited strings and walk the tree one level at a
 * time, either with one name query per level or by following a tree that was already loaded.
 * Creation paths check sibling names, work out the new folder's user groups, attach
 * UserGroup_Folder links and save. Two static semaphores serialise top-level creation and path
 * creation, and each is released in a finally block.
 */
using System.ComponentModel;
using System.Security.Claims;
using System.Text;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.StringUtils;

namespace Selratia.Domain.RepositoryExtensions;
#nullable enable
/// <summary>
/// Stateless apart from the two semaphores below, so every method depends only on its arguments and
/// on what the repository returns. Several public helpers come in pairs, an extension form and a
/// plain static form with the same body, so callers can use whichever fits.
/// </summary>
public static class FolderRepositoryExtension
{
    /// <summary>
    /// Handling the concurrency issue when a toplevel folder creation request is executing in parallel for the type
    /// where the folder was already created.
    /// </summary>
    private static readonly SemaphoreSlim FolderCreationSemaphoreSlim = new(1, 1);
    /// <summary>
    /// Serialises CreateTopLevelFolderIfNotExistsInternalAsync so that two callers cannot both miss
    /// the lookup and both create a top-level folder with the same name. The field above is held by
    /// the two path-creation entry points. SemaphoreSlim is not reentrant, so nothing that runs
    /// while either one is held may wait on the same semaphore again. The two are never held at the
    /// same time by one call chain here.
    /// </summary>
    private static readonly SemaphoreSlim TopLevelFolderCreationSemaphoreSlim = new(1, 1);

    /// <summary>
    /// The single separator for every path built or parsed in this class. SplitPath,
    /// RemoveLeadingSlash, RemoveEndingSlash and ConcatenatePaths all rely on it, while
    /// GetFolderPathAsync and TryGetFolderPathOfSampleAsync write and test the same '/' as a
    /// literal.
    /// </summary>
    public const char PathDelimiter = '/';

    /// <summary>
    /// Loads the folders with the given keys that the caller's user groups allow. Folders the
    /// caller cannot see, or keys that do not exist, are just missing from the result, so the list
    /// can be shorter than folderOids.
    /// </summary>
    public static async Task<IList<Folder>> TryGetByOidsAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        ICollection<Guid> folderOids,
        bool forNavigation,
        CancellationToken cancellationToken)
    {
        // An empty key set returns at once, without a repository call, and the caller gets a fresh
        // empty list rather than null.
        if (folderOids.Count == 0)
        {
            return new List<Folder>();
        }

        var entitySearchParameters = new FolderFilterSet();
        entitySearchParameters.AddPrimaryKeys(folderOids);
        entitySearchParameters.AddUserGroups(userState.Principal.UserGroupsFromClaims());
        // The single forNavigation flag also turns off loading of public and private custom
        // properties, so a navigation load is always the lighter form and a full load always
        // includes the properties.
        entitySearchParameters.ForNavigation = forNavigation;
        entitySearchParameters.ExcludeCustomProperties = forNavigation;
        entitySearchParameters.ExcludePrivateCustomProperties = forNavigation;

        return await folderRepository.GetByFilterAsync(entitySearchParameters, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// <para>Gets the child folders of <paramref name="parentFolderOid" />.
    /// </para>
    /// Default rights are used!
    /// </summary>
    /// <param name="folderRepository"></param>
    /// <param name="userState"></param>
    /// <param name="parentFolderOid"></param>
    /// <param name="depth">Use a positive number to limit the search depth or use -1 for no limit.</param>
    /// <param name="forNavigation"></param>
    /// <param name="excludeCustomProperties"></param>
    /// <param name="logger"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public static async Task<IList<Folder>> GetFolderWithChildFoldersAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        Guid parentFolderOid,
        int depth,
        bool forNavigation,
        bool excludeCustomProperties,
        IColibriLoggerSingleton logger,
        CancellationToken cancellationToken)
    {
        // The depth value goes straight into the filter. As the parameter doc states, -1 means no
        // limit and 1 means the parent plus its direct children.
        try
        {
            var folderSearchParameters = new FolderFilterSet
                                         {
                                             SelectedOid = parentFolderOid,
                                             Depth = depth,
                                             ForNavigation = forNavigation,
                                             ExcludeCustomProperties = excludeCustomProperties,
                                             ExcludePrivateCustomProperties = excludeCustomProperties
                                         };
            folderSearchParameters.AddUserGroups(userState.Principal.UserGroupsFromClaims());

            var folderWithChildFoldersList = await folderRepository.GetByFilterAsync(folderSearchParameters, cancellationToken).ConfigureAwait(false);
            return folderWithChildFoldersList;
        }
        catch (OperationCanceledException opc)
        {
            // Cancellation is rethrown without being logged, so a cancelled request does not
            // produce an error entry. The general handler below logs and rethrows every other
            // exception.
            throw;
        }
        catch (Exception e)
        {
            logger.Error($"GetFolderWithChildFoldersAsync: Error while retrieving child folders for parent OID={parentFolderOid} and depth={depth}", e);
            throw;
        }
    }

    /// <summary>
    /// <para>
    /// Gets the child folders of <paramref name="parentFolderOid" />.
    /// </para>
    /// Default rights are used!
    /// </summary>
    /// <param name="folderRepository"></param>
    /// <param name="userState"></param>
    /// <param name="parentFolderOid"></param>
    /// <param name="forNavigation"></param>
    /// <param name="excludeCustomProperties"></param>
    /// <param name="logger"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public static async Task<IList<Folder>?> GetDirectChildFolders(
        this IFolderRepository folderRepository,
        IUserState userState,
        Guid parentFolderOid,
        bool forNavigation,
        bool excludeCustomProperties,
        IColibriLoggerSingleton logger,
        CancellationToken cancellationToken)
    {
        // Gets the direct children by loading the parent with depth 1 and reading its child
        // collection. It does not query the children on their own.
        try
        {
            var folderWithChildFoldersList = await GetFolderWithChildFoldersAsync(folderRepository, userState,
                                                                                  parentFolderOid, depth: 1, forNavigation, excludeCustomProperties, logger, cancellationToken)
                .ConfigureAwait(false);

            // The first element of the result is taken as the parent itself, with its children
            // attached. The tree load returns the selected folder at the top.
            if (folderWithChildFoldersList != null && folderWithChildFoldersList.Count > 0)
            {
                // Only the first tree root is used. Children are converted from AbstractFolder to
                // Folder through IgnoringCast.
                return folderWithChildFoldersList[0].AbstractChildFolders.IgnoringCast<AbstractFolder, Folder>();
            }

            // Returns null, not an empty list, when the parent could not be loaded, for example
            // because the key is unknown or the caller's groups do not grant access. A parent with
            // no children returns an empty list instead, so callers must tell the two apart.
            return null;
        }
        catch (OperationCanceledException opc)
        {
            throw;
        }
        catch (Exception e)
        {
            logger.Error($"GetDirectChildFolders:" +
                         $"Error while retrieving child folders for parent OID={parentFolderOid}", e);
            throw;
        }
    }

    /// <summary>
    /// Converts the principal's group claims into a HashSet, which removes duplicate claims, and
    /// passes them to the repository overload that takes a group set.
    /// </summary>
    public static async Task<IList<IPreviewFolder>> GetOnlyTopLevelFoldersAsync(this IFolderRepository folderRepository,
                                                                                ClaimsPrincipal claimsPrincipal, FolderType folderType,
                                                                                CancellationToken ct)
    {
        var groupOids = new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims());

        return await folderRepository.GetOnlyTopLevelFoldersAsync(groupOids, folderType, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns (true, empty string) on success or (false, localized message) on failure, and never
    /// throws for validation or storage errors. The first try block checks that no sibling of the
    /// folder already has the new name. The second block loads the folder, renames it and saves it.
    /// </summary>
    public static async Task<Tuple<bool, string>> RenameAsync(
        this IFolderRepository folderRepository,
        ClaimsPrincipal claimsPrincipal,
        IColibriLogger logger,
        IPreviewFolder folder,
        string newName,
        CancellationToken cancellationToken)
    {
        //check for duplicate name
        try
        {
            // A null, empty or whitespace-only name is rejected before any repository call.
            if (string.IsNullOrWhiteSpace(newName))
            {
                return new Tuple<bool, string>(false, Selratia.Localization.Abstractions.LiteralsResx.NAME_MISSING);
            }

            //don't forget top-level folders!
            IList<IPreviewFolder> folderList;
            // A top-level folder has either no parent preview or the folder type's root folder as
            // its parent. Its siblings are then the other top-level folders of that type, which
            // are not children of a loaded parent.
            if (folder.GetParentFolderPreview()?.Oid is null ||
                folder.GetParentFolderPreview().Oid == folder.FolderTypeClass.RootFolderOid)
            //null or parent folder is root folder: let's determine other top-level folders
            {
                folderList = await folderRepository.GetOnlyTopLevelFoldersAsync(claimsPrincipal, folder.FolderTypeClass, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                var parentFolderOid = folder.GetParentFolderPreview().Oid;
                // For a nested folder the parent is loaded with depth 1 under the caller's groups,
                // so the siblings come from the parent's child collection.
                var loadAsHidden = await folderRepository.GetHiddenFoldersByParentFolderAsync(
                                                             claimsPrincipal,
                                                             parentFolderOid,
                                                             depth: 1,
                                                             cancellationToken).ConfigureAwait(false);

                // Anything other than exactly one loaded parent counts as a failure to load. This
                // includes no access, so the rename stops with FAILED_TO_LOAD formatted with the
                // parent key.
                if (loadAsHidden.Count != 1)
                {
                    logger.ErrorFormat("Could not load parent-folder ({0}) of folder '{1}'", parentFolderOid, folder.Name);
                    return new Tuple<bool, string>(false, string.Format(Selratia.Localization.Abstractions.LiteralsResx.FAILED_TO_LOAD, parentFolderOid));
                }

                // Child entries that are not Folder become null in the Select step, and OfType
                // then drops them. Only Folder children take part in the duplicate check.
                folderList = loadAsHidden[0].AbstractChildFolders
                                            .Select(f => f as Folder)
                                            .OfType<IPreviewFolder>()
                                            .ToList();
            }

            // Names are compared with ==, which is ordinal and case-sensitive. The folder itself
            // is excluded by key, so renaming a folder to its current name passes. For example,
            // siblings "Alpha" and "Beta" block "Beta" but not "beta".
            if (folderList.Count(i => i.Name == newName && i.Oid != folder.Oid) > 0)
            {
                return new Tuple<bool, string>(false, Selratia.Localization.Abstractions.LiteralsResx.NAME_ALREADY_EXIST);
                //constant also used at server side for check!
            }
        }
        catch (Exception ex)
        {
            logger.Error("Could not rename folder!", ex);
            return new Tuple<bool, string>(false, Selratia.Localization.Abstractions.LiteralsResx.ErrorDuringSaving);
        }

        try
        {
            // The folder is reloaded in its navigation form without children and then renamed. If
            // it cannot be found, the null result causes an exception that the handler below turns
            // into ErrorDuringSaving.
            var existingFolder = await GetWithoutChildFoldersAsync(folderRepository, claimsPrincipal, folder.Oid, cancellationToken);
            existingFolder.Name = newName;
            var rowsAffected = await folderRepository.SaveAsync(existingFolder, cancellationToken).ConfigureAwait(false);

            logger.DebugFormat("Rename of folder affected {0} row(s).", rowsAffected);
            // A save that reports zero affected rows is treated as a failure, even though no
            // exception was thrown.
            return rowsAffected != 0
                ? new Tuple<bool, string>(true, string.Empty)
                : new Tuple<bool, string>(false, Selratia.Localization.Abstractions.LiteralsResx.ErrorDuringSaving);
        }
        catch (Exception ex)
        {
            logger.Error("Could not rename folder!", ex);
            return new Tuple<bool, string>(false, Selratia.Localization.Abstractions.LiteralsResx.ErrorDuringSaving);
        }
    }


    /// <summary>
    /// <para>Tries to find a folder with <paramref name="folderOid"/> and returns its full path.</para>
    /// <para>The path is the name of all its parent folders and itself concatenated with delimiters.</para>
    /// <para>If the folder does not exist, the path is empty.</para>
    /// </summary>
    /// <param name="folderRepository"></param>
    /// <param name="folderOid"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public static async Task<string> GetFolderPathAsync(this IFolderRepository folderRepository,
                                                        Guid folderOid,
                                                        CancellationToken ct)
    {
        //Create path of size 80
        var path = new StringBuilder(80);

        // Guid.Empty returns the empty path at once, without a lookup.
        // TryGetFolderPathOfSampleAsync also checks this before calling.
        if (folderOid == Guid.Empty)
        {
            return path.ToString();
        }

        // Each level is loaded with GetSingleLibraryFolderAsync, which takes no user state, so the
        // path is built without any user-group filtering.
        var startFolder = await folderRepository.GetSingleLibraryFolderAsync(folderOid, ct);
        if (startFolder is null)
        {
            return path.ToString();
        }

        // The path is built leaf first and each ancestor is then prepended. For leaf C under B
        // under A under the root, it grows "/C", then "/B/C", then "/A/B/C".
        path.Append('/').Append(startFolder.Name);

        // The loop ends when a folder has no parent key or when a lookup returns null. The
        // null-conditional access ends the loop in the second case, and the partial path built so
        // far is returned.
        while (startFolder?.ParentFolderOid != null)
        {
            startFolder = await folderRepository.GetSingleLibraryFolderAsync(startFolder.ParentFolderOid.Value, ct).ConfigureAwait(false);

            // The root folder is still loaded, so the walk can continue past it, but its name is
            // never added. A top-level folder therefore yields "/Name".
            if (startFolder is not null && !startFolder.IsRootFolder)
            {
                path.Prepend($"/{startFolder.Name}");
            }
        }

        return path.ToString();
    }


    /// <summary>
    /// Makes sure a chain of child folders named by folderPath exists under folder, and returns the
    /// last one. First the whole chain is looked up in one tree load. Folders are created through
    /// CreateFolderPathIfNotExistAsync only if any segment is missing.
    /// </summary>
    public static async Task<Folder> TryCreateFolderPathAndGetLeafFolderAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        Folder folder,
        string folderPath,
        FolderCreationOption folderCreationOption,
        IColibriLoggerSingleton logger,
        IFolderFactory entityFactory,
        IUserGroupFolderFactory userGroupFolderFactory,
        CancellationToken ct)
    {
        Check.ArgumentNullCheck(folderCreationOption, "FolderCreationOption", nameof(TryCreateFolderPathAndGetLeafFolderAsync));

        // waitSuccess records whether the semaphore was actually acquired. If WaitAsync throws
        // because of cancellation, the finally block does not release a slot it never took.
        var waitSuccess = false;
        try
        {
            // With a timeout of -1 the wait is unbounded and ends only when a slot is acquired or
            // ct is cancelled. Every path creation and template replication in the process runs
            // one at a time.
            waitSuccess = await FolderCreationSemaphoreSlim.WaitAsync(-1, ct).ConfigureAwait(false);

            // Only one leading delimiter is removed. Empty segments, such as those from "A//B",
            // are dropped by SplitPath, which gives ["A","B"].
            folderPath = RemoveLeadingSlash(folderPath);
            if (folderPath == null)
                return null;
            var pathArray = SplitPath(folderPath);

            // This lookup loads the subtree under folder down to the path length and does not
            // filter by user groups. It therefore also sees folders the current user could not
            // see.
            var (success, folderTreeNodeWithUserGroups) = await TryGetFolderPathWithoutCreateAndWithoutGroupAccessCheckAsync(
                folderRepository, folder.Oid, pathArray, ct).ConfigureAwait(false);
            // If any segment is missing, creation starts at position 0. The recursion then goes
            // through every segment again from the given folder, reusing existing children and
            // creating the missing ones.
            if (!success)
            {
                //We did not create the whole folder path, so lets now create new child folders if necessary
                return await folderRepository
                             .CreateFolderPathIfNotExistAsync(
                                 userState,
                                 folder,
                                 pathArray,
                                 0,
                                 folderCreationOption,
                                 logger,
                                 entityFactory,
                                 userGroupFolderFactory,
                                 ct).ConfigureAwait(false);
            }

            //Lets make use of the just loaded tree structure for loading the last folder of the path.
            return await folderRepository
                         .GetSingleAsync(folderTreeNodeWithUserGroups.FolderOid, ct).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            logger?.Error("Could not create folder path.", e);
            throw;
        }
        finally
        {
            // The release is tied to the flag, so an acquired slot is always returned, whether the
            // method ends by returning, by throwing or by failing on a null path.
            if (waitSuccess)
            {
                FolderCreationSemaphoreSlim.Release();
            }
        }
    }

    /// <summary>
    /// Depending on the current user's Settings, the folder tree is filtered based on UserGroups.
    /// </summary>
    public static async Task<Folder> TryCreateFolderPathAndGetLeafFolderAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        string folderPath,
        FolderType folderType,
        FolderCreationOption folderCreationOption,
        IColibriLoggerSingleton logger,
        IFolderFactory entityFactory,
        IUserGroupFolderFactory userGroupFolderFactory,
        CancellationToken cancellationToken)
    {
        // Resolves or creates the top-level folder named by the first segment, then hands the rest
        // of the path to the overload that works under an existing folder. A single-segment path
        // creates or returns only the top-level folder, with default-group access.
        folderPath = RemoveLeadingSlash(folderPath);
        // The delimiter is looked for after the leading slash has been removed. For "/A/B/C" the
        // trimmed path is "A/B/C" and the index is 1.
        var indexOfFirstSlash = folderPath.IndexOf(PathDelimiter);
        // With no delimiter the whole trimmed string is the top-level name. Item1 of the result is
        // the folder, whether it already existed or was just created.
        if (indexOfFirstSlash == -1)
        {
//Create the only folder in the path.
            return (await folderRepository
                               .CreateTopLevelFolderIfNotExistsAsync(
                                   userState,
                                   name: folderPath,
                                   folderType,
                                   userGroupFolderFactory,
                                   entityFactory,
                                   logger,
                                   cancellationToken).ConfigureAwait(false)).Item1;
        }

        //not at the last folder of the path.

        var topLevelFolderName = GetTopLevelFolderName(folderPath, indexOfFirstSlash);
        // The top-level step takes and releases the top-level semaphore before the path step takes
        // the other semaphore. The two are never nested.
        var folderTop = (await folderRepository
                                   .CreateTopLevelFolderIfNotExistsAsync(
                                       userState,
                                       name: topLevelFolderName,
                                       folderType,
                                       userGroupFolderFactory,
                                       entityFactory,
                                       logger,
                                       cancellationToken).ConfigureAwait(false)).Item1;

        // The slice keeps the delimiter, so for "A/B/C" the remainder is "/B/C". The called
        // overload removes that slash again and splits the rest into ["B","C"].
        var shrinkedFolderPath = folderPath[indexOfFirstSlash..]; //and shrink the initial folder string
        return await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(
                                         userState,
                                         folderTop,
                                         shrinkedFolderPath,
                                         folderCreationOption,
                                         logger,
                                         entityFactory,
                                         userGroupFolderFactory,
                                         cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the text before the first delimiter, for example "A" for "A/B/C" with index 1.
    /// </summary>
    private static string GetTopLevelFolderName(string folderPath, int indexOfFirstSlash)
    {
        return folderPath[..indexOfFirstSlash];
    }

    /// <summary>
    /// RemoveEmptyEntries drops the empty pieces produced by doubled, leading or trailing
    /// delimiters. "A//B/" gives ["A","B"], and "" gives an empty array.
    /// </summary>
    private static string[] SplitPath(string folderPath)
    {
        return folderPath.Split(PathDelimiter, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Recursive walk with one call per path segment. Each call finds or creates the child named
    /// folderPath[currentPosition] under thisFolder and then goes one level deeper. The end of the
    /// array ends the recursion and returns the folder reached, so ["B","C"] starting at position 0
    /// returns C.
    /// </summary>
    private static async Task<Folder> CreateFolderPathIfNotExistAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        Folder thisFolder,
        string[] folderPath,
        int currentPosition,
        FolderCreationOption folderCreationOption,
        IColibriLoggerSingleton logger,
        IFolderFactory entityFactory,
        IUserGroupFolderFactory userGroupFolderFactory,
        CancellationToken ct)
    {
        Check.ArgumentNullCheck(thisFolder, nameof(thisFolder), nameof(CreateFolderPathIfNotExistAsync));
        // Reaching the end of the array is the base case. An empty array therefore returns the
        // starting folder unchanged.
        if (currentPosition >= folderPath.Length)
        {
            return thisFolder;
        }

        var newName = folderPath[currentPosition];
        // The lookup is filtered by the user's groups, so a folder that exists but is hidden from
        // the user is not found here. The creation step that follows then meets that name in its
        // own duplicate check.
        var childFolder = await GetChildFolderAsync(folderRepository, userState, LibraryFolder.Create(thisFolder), newName, ct)
            .ConfigureAwait(false);
        // A child is created only when the lookup returned null. The memo passed is null.
        childFolder ??= await AddNewChildFolderAsync(folderRepository,
                                                     userState,
                                                     LibraryFolder.Create(thisFolder),
                                                     newName,
                                                     folderCreationOption,
                                                     null,
                                                     logger,
                                                     entityFactory,
                                                     userGroupFolderFactory,
                                                     ct).ConfigureAwait(false);

        // A null at this point means both the lookup and the creation gave nothing, and that is
        // turned into an InvalidOperationException that names both folders.
        var nextFolder = childFolder ??
                         throw new InvalidOperationException(
                             $"Could neither get nor create folder '{newName}' as child folder of '{thisFolder.Name}'.");
        nextFolder = await folderRepository.CreateFolderPathIfNotExistAsync(userState, nextFolder, folderPath, currentPosition + 1, folderCreationOption,
                                                               logger, entityFactory, userGroupFolderFactory, ct)
            .ConfigureAwait(false);

        return nextFolder;
    }

    /// <summary>
    /// Convenience overload. It wraps the Folder entity in a LibraryFolder and delegates.
    /// </summary>
    public static Task<Folder> GetChildFolderAsync(this IFolderRepository folderRepository, IUserState userState, Folder thisFolder,
                                                   string childFolderName,
                                                   CancellationToken cancellationToken)
    {
        return folderRepository.GetChildFolderAsync(userState, LibraryFolder.Create(thisFolder), childFolderName, cancellationToken);
    }

    /// <summary>
    /// Looks up an immediate child by exact name among the children visible to the user's groups.
    /// No match gives null, one match gives the fully loaded folder, and more than one throws.
    /// </summary>
    public static async Task<Folder?> GetChildFolderAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        LibraryFolder thisFolder,
        string childFolderName,
        CancellationToken cancellationToken)
    {
        // Names are compared with ==, which is ordinal and case-sensitive, so "Data" and "data"
        // are different children.
        var childFolders = (await folderRepository
                                     .GetChildFoldersAsync(
                                         new HashSet<Guid>(userState.Principal.UserGroupsFromClaims()),
                                         thisFolder.Oid,
                                         cancellationToken).ConfigureAwait(false))
                           .Where(i =>
                                      i.Name == childFolderName)
                           .ToArray();

        // A single match is loaded again by key through GetSingleAsync, so the caller gets the
        // full entity and not the child preview.
        return childFolders.Length switch
        {
            0 => null,
            1 => await folderRepository.GetSingleAsync(childFolders[0].Oid, cancellationToken).ConfigureAwait(false),
            _ => throw new Exception($"'{childFolders.Length}' child folders with name '{childFolderName}'" +
                                     $" found in folder '{thisFolder.Name}' ({thisFolder.Oid}).")
        };
    }

    /// <summary>
    /// Convenience overload. It wraps the Folder in a LibraryFolder and delegates.
    /// </summary>
    public static Task<Folder> AddNewChildFolderAsync(this IFolderRepository folderRepository, IUserState userState, Folder folder,
                                                      string newName,
                                                      FolderCreationOption folderCreationOption,
                                                      string newMemo,
                                                      IColibriLoggerSingleton logger,
                                                      IFolderFactory entityFactory,
                                                      IUserGroupFolderFactory userGroupFolderFactory,
                                                      CancellationToken cancellationToken)
    {
        return folderRepository.AddNewChildFolderAsync(userState, LibraryFolder.Create(folder),
                                                newName, folderCreationOption, newMemo, logger, entityFactory,
                                                userGroupFolderFactory, cancellationToken);
    }

    /// <summary>
    /// Creates one child folder under an existing folder and returns it reloaded from the
    /// repository. The parent is loaded once to check names and once more to attach the child and
    /// save. The new folder's groups come from the loaded parent and folderCreationOption.
    /// </summary>
    public static async Task<Folder> AddNewChildFolderAsync(this IFolderRepository folderRepository,
                                                            IUserState userState,
                                                            LibraryFolder folder,
                                                            string newName,
                                                            FolderCreationOption folderCreationOption,
                                                            string newMemo, IColibriLoggerSingleton logger,
                                                            IFolderFactory entityFactory,
                                                            IUserGroupFolderFactory userGroupFolderFactory,
                                                            CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(folder, nameof(folder), nameof(AddNewChildFolderAsync));
        Check.ArgumentNullCheck(folderCreationOption, nameof(folderCreationOption), nameof(AddNewChildFolderAsync));

        // Null, empty and whitespace-only names raise EmptyFolderNameException before any load.
        if (string.IsNullOrWhiteSpace(newName))
        {
            throw new EmptyFolderNameException();
        }

        // A parent key that resolves to nothing raises NoFolderSelectedException.
        var rootFolder = await folderRepository.GetSingleAsync(folder.Oid, cancellationToken)
                                               .ConfigureAwait(false);
        if (rootFolder is null)
        {
            throw new NoFolderSelectedException();
        }

        // Any existing child with the same exact name, counted from the loaded parent's children,
        // is a duplicate and raises DuplicateNameException after logging the count.
        var folderCount = rootFolder.AbstractChildFolders.Count(i => i.Name == newName);
        if (folderCount != 0)
        {
            logger.ErrorFormat("Found {0} folders with Name '{1}' in Folder '{2}' ({3}).", folderCount, newName, folder.Name, folder.Oid);
            throw new DuplicateNameException(newName);
        }

        var childFolder = entityFactory.CreateFolder(newName, folder.FolderType, newMemo);
        // The key is captured before the save, so the new folder can be loaded again by key
        // afterwards.
        var childFolderOid = childFolder.Oid;

        // The parent is loaded again through LoadFolderAsync, which throws if it is missing. The
        // child is attached to this instance and not to rootFolder above.
        var rootFolderWithChildFolders = await LoadFolderAsync(folderRepository, folder.Oid, cancellationToken).ConfigureAwait(false);

        // May throw if the option needs a default access group that the user does not have, or if
        // the option is no longer allowed. Both happen before anything is saved.
        var newFolderUserGroupOids = GetUserHashSetGroupsForNewFolder(rootFolderWithChildFolders, folderCreationOption, userState, logger);

        foreach (var userGroupOid in newFolderUserGroupOids)
        {
            var userGroupFolder = CreateUserGroupFolder(userGroupFolderFactory, userGroupOid);
            childFolder.AddUserGroupFolder(userGroupFolder);
        }

        // Only the parent is passed to SaveAsync. The child is attached to it beforehand so that
        // it is part of what is saved.
        rootFolderWithChildFolders.AddChildFolder(childFolder);
        await folderRepository.SaveAsync(rootFolderWithChildFolders, cancellationToken).ConfigureAwait(false);

        logger.InfoFormat(
                              "folder {0} with oid {1} is added successfully at {2}",
                              childFolder.Name,
                              childFolder.FolderOid,
                              childFolder.CreationDate);


        // The result comes from a fresh load by the captured key, not from the in-memory child.
        return await folderRepository.GetSingleAsync(childFolderOid, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads the parent by key and throws if it is missing, then delegates to the overload that
    /// takes the parent entity.
    /// </summary>
    public static async Task<Folder> CreateChildFolderAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        string name,
        Guid parentFolderOid,
        FolderCreationOption folderCreationOption,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken ct)
    {
        var parentFolder = await folderRepository.GetSingleAsync(parentFolderOid, ct).ConfigureAwait(false);

        if (parentFolder is null)
        {
            throw new Exception($"Parent folder with Oid '{parentFolderOid}' does not exist. Cannot create child folder '{name}'.");
        }

        Check.ArgumentNullCheck(folderCreationOption, nameof(folderCreationOption), nameof(CreateChildFolderAsync));

        return await folderRepository.CreateChildFolderAsync(userState, name, parentFolder, folderCreationOption,
                                                     userGroupFolderFactory, entityFactory, logger, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Creates a child under a loaded parent. Unlike AddNewChildFolderAsync, it saves the new
    /// folder itself and returns the in-memory instance without reloading it.
    /// </summary>
    public static async Task<Folder> CreateChildFolderAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        string name,
        Folder parentFolder,
        FolderCreationOption folderCreationOption,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken ct)
    {
        Check.ArgumentNullCheck(name, nameof(name), nameof(CreateChildFolderAsync));
        Check.ArgumentNullCheck(parentFolder, nameof(parentFolder), nameof(CreateChildFolderAsync));
        Check.ArgumentNullCheck(folderCreationOption, nameof(folderCreationOption), nameof(CreateChildFolderAsync));

        // The duplicate check uses the children already loaded on parentFolder. Its result
        // therefore depends on how completely the caller loaded them.
        var nameMatch = parentFolder.AbstractChildFolders.Count(i => i.Name == name);

        if (nameMatch != 0)
        {
            throw new Exception($"Folder with name '{name}'  already exists. Maybe a hidden folder inside of '{parentFolder}' with the same name already exists.");
        }

        // No memo is passed to the factory here. Creation and modification times are set to the
        // current UTC time just below.
        var folder = entityFactory.CreateFolder(name, parentFolder.FolderType);
        folder.CreationDate = DateTime.UtcNow;
        folder.ModificationDate = DateTime.UtcNow;

        // The groups are derived from parentFolder's own user-group links and the option, the same
        // rule used by AddNewChildFolderAsync.
        var newFolderUserGroupOids = GetUserHashSetGroupsForNewFolder(parentFolder, folderCreationOption, userState, logger);

        foreach (var userGroupOid in newFolderUserGroupOids)
        {
            var userGroupFolder = CreateUserGroupFolder(userGroupFolderFactory, userGroupOid);
            folder.AddUserGroupFolder(userGroupFolder);
        }

        // The child is attached to the parent in memory before the save, but only the child is
        // passed to SaveAsync.
        parentFolder.AddChildFolder(folder);

        await folderRepository.SaveAsync(folder, ct).ConfigureAwait(false);

        logger.InfoFormat(
                              "folder {0} with oid {1} is added successfully at {2}",
                              folder.Name,
                              folder.FolderOid,
                              folder.CreationDate);

        return folder;
    }

    /// <summary>
    /// Loads only the parent node, with numLevels 0, without a group access check, and passes it to
    /// the public overload. A parent that cannot be found reaches that overload as null and throws
    /// there.
    /// </summary>
    private static async Task<Folder> CreateChildFolderSlimAsync(
        this IFolderRepository folderRepository,
        string name,
        Guid parentFolderOid,
        IList<Guid> userGroups,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken cancellationToken)
    {
        // Because no group check is applied, the node is loaded whatever the caller's groups.
        var parentFolder = await folderRepository.GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(parentFolderOid, numLevels: 0,
                                                                                                             cancellationToken)
                                                 .ConfigureAwait(false);

        return await folderRepository.CreateChildFolderSlimAsync(name, parentFolder, userGroups, userGroupFolderFactory, entityFactory, logger,
                                                         cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Creates a child folder under an existing folder with specific user groups.
    /// Use with caution as not all security checks might be performed.
    /// </summary>
    /// <param name="folderRepository"></param>
    /// <param name="name"></param>
    /// <param name="parentFolder"></param>
    /// <param name="userGroups"></param>
    /// <param name="userGroupFolderFactory"></param>
    /// <param name="entityFactory"></param>
    /// <param name="logger"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="Exception"></exception>
    public static async Task<Folder> CreateChildFolderSlimAsync(
        this IFolderRepository folderRepository,
        string name,
        FolderTreeNodeWithUserGroups? parentFolder,
        IList<Guid> userGroups,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken cancellationToken)
    {
        // Creates a child under a tree node with exactly the user groups given, skipping
        // GetUserGroupsForNewFolder. The parent's own groups and the creation options play no
        // part. Callers choose the groups themselves.
        if (parentFolder == null)
        {
            throw new Exception($"Cannot create child folder '{name}'. Parent folder is null.");
        }

        //Do not allow child folders to have same name as hidden folders inside of parent folder,
        //because there is a unique index for Name and ParentFolder in database.
        var hiddenFolderWithSameNameExists = parentFolder.Childs.Count(i => i.FolderName == name);
        // The count runs over the node's Childs, which come from a tree loaded without a group
        // check, so names hidden from the user are also caught.
        if (hiddenFolderWithSameNameExists != 0)
        {
            throw new Exception("Folder already exists. Maybe a hidden folder with the same name already exists.");
        }

        // The folder type comes from the tree node, so the new folder always has its parent's
        // type.
        var folder = entityFactory.CreateFolder(name, parentFolder.FolderType);
        folder.CreationDate = DateTime.UtcNow;
        folder.ModificationDate = DateTime.UtcNow;

        // Duplicate keys in userGroups are not removed here, so each entry becomes its own link.
        foreach (var userGroupOid in userGroups)
        {
            var userGroupFolder = CreateUserGroupFolder(userGroupFolderFactory, userGroupOid);
            folder.AddUserGroupFolder(userGroupFolder);
        }

        // The child is attached to the tree node in memory, while only the new folder is passed to
        // SaveAsync.
        parentFolder.AddChildFolder(folder);

        await folderRepository.SaveAsync(folder, cancellationToken).ConfigureAwait(false);

        logger.InfoFormat(
                              "folder {0} with oid {1} is added successfully at {2}",
                              folder.Name,
                              folder.FolderOid,
                              folder.CreationDate);

        return folder;
    }

    /// <returns>Folder and true if a new folder was created</returns>
    public static Task<Tuple<Folder, bool>> CreateTopLevelFolderIfNotExistsAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        string name, FolderType folderType,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken ct)
    {

        // Public entry for top-level creation. It always uses UseOnlyDefaultFolderAccessGroup, so
        // a new top-level folder gets exactly the user's default folder-access group. Item2 is
        // true only when a folder was created by this call.
        return folderRepository.CreateTopLevelFolderIfNotExistsInternalAsync(userState, name, folderType,
                                                                             new FolderCreationOption(FolderCreationGroupInheritanceEnum.UseOnlyDefaultFolderAccessGroup),
                                                                             userGroupFolderFactory, entityFactory, logger, ct);
    }

    /// <returns>Folder and true if a new folder was created</returns>
    private static async Task<Tuple<Folder, bool>> CreateTopLevelFolderIfNotExistsInternalAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        string name, FolderType folderType,
        FolderCreationOption folderCreationOption,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken ct)
    {
        // The flag stays false when an existing folder is found, so callers can tell reuse from
        // creation.
        var newTopLevelFolderCreated = false;

        var waitSuccess = false;
        try
        {
            // Held across both the lookup and the creation, so within this process no second
            // caller can create the same name between the two steps.
            waitSuccess = await TopLevelFolderCreationSemaphoreSlim.WaitAsync(-1, ct).ConfigureAwait(false);

            // The lookup matches the exact name and type among folders visible to the user's
            // groups. A top-level folder with that name that the user cannot see is not found
            // here.
            var folderSearchParam = new FolderFilterSet();
            folderSearchParam.AddNames(name);
            folderSearchParam.AddFolderTypes(folderType);
            folderSearchParam.AddUserGroups(userState.Principal.UserGroupsFromClaims());
            folderSearchParam.ForNavigation = true;

            // The name search can also return nested folders with that name. Only top-level ones
            // are kept.
            var folders = (await folderRepository.GetByFilterAsync(folderSearchParam, ct).ConfigureAwait(false))
                          .Where(f => f.IsTopLevelFolder()).ToArray();

            // More than one visible top-level folder with the same name and type is treated as
            // corrupt data, and DuplicateNameException is raised instead of picking one.
            if (folders.Length > 1)
            {
                logger?.WarnFormat("We found more than one folder of type '{0}' with the name '{1}' for type '{2}.", folderType, name, folderType);
                throw new DuplicateNameException(name);
            }

            // With at most one element left, SingleOrDefault cannot throw, and it gives null when
            // nothing matched.
            var folder = folders.SingleOrDefault();
            if (folder is null)
            {
                folder = await folderRepository.CreateTopLevelFolderAsync(userState, name, folderType,
                                                                     folderCreationOption, userGroupFolderFactory,
                                                                     entityFactory, logger, ct).ConfigureAwait(false);
                newTopLevelFolderCreated = true;
            }

            return new Tuple<Folder, bool>(folder, newTopLevelFolderCreated);
        }
        catch (UserFriendlyException e)
        {
            // Only UserFriendlyException is logged here. Other exceptions pass through without
            // being logged, and the finally block still releases the semaphore.
            logger?.Error("Could not create toplevel folder.", e);
            throw;
        }
        finally
        {
            if (waitSuccess)
            {
                TopLevelFolderCreationSemaphoreSlim.Release();
            }
        }
    }

    /// <summary>
    /// Creates and saves a new top-level folder whose parent is the type's root folder, then
    /// returns it reloaded by key. Validation runs first, before any loading.
    /// </summary>
    private static async Task<Folder> CreateTopLevelFolderAsync(
        this IFolderRepository folderRepository,
        IUserState userState, string name, FolderType folderType,
        FolderCreationOption folderCreationOption,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken ct)
    {
        // Only types with IsRealFolder set may get top-level folders. The message includes the
        // type's root folder key.
        if (!folderType.IsRealFolder)
        {
            throw new ArgumentException("Invalid FolderType! '" + folderType.RootFolderOid + "'", nameof(folderType));
        }

        // Only null or empty is rejected here. A whitespace-only name passes this check.
        if (string.IsNullOrEmpty(name))
        {
            throw new EmptyFolderNameException();
        }

        // toplevel folders: folder name must be unique per folder type!
        var folderNameMatch = (await folderRepository.GetOnlyTopLevelFoldersAsync(userState.Principal, folderType, ct)
                                                     .ConfigureAwait(false))
                              .Count(f => ((IPreviewFolder)f).Name == name);

        // A second uniqueness check among the user's visible top-level folders of this type.
        // Within the semaphore-guarded caller it repeats the earlier lookup, but it also protects
        // any direct caller.
        if (folderNameMatch > 0)
        {
            throw new DuplicateNameException(name);
        }

        var folder = entityFactory.CreateFolder(name, folderType);
        var now = DateTime.UtcNow;
        folder.CreationDate = now;
        folder.ModificationDate = now;

        // Top-level status is expressed by pointing ParentFolderOid at the type's root folder.
        // IsTopLevelFolder is used elsewhere to recognise this.
        folder.ParentFolderOid = folderType.RootFolderOid; //TopLevelFolderDesignation
        // The root folder is loaded only as the source of parent groups for the group rule below.
        // A missing root raises an exception before anything is saved.
        var rootFolder = await folderRepository.GetSingleAsync(folderType.RootFolderOid, ct).ConfigureAwait(false);

        if (rootFolder is null)
        {
            throw new Exception("root folder is null!");
        }

        // The root folder plays the parent's role, so with the intersection option the groups
        // would be the user's groups that the root also holds.
        var newFolderUserGroupOids = GetUserHashSetGroupsForNewFolder(rootFolder, folderCreationOption, userState, logger);

        foreach (var userGroupOid in newFolderUserGroupOids)
        {
            var userGroupFolder = CreateUserGroupFolder(userGroupFolderFactory, userGroupOid);
            folder.AddUserGroupFolder(userGroupFolder);
        }

        // Only the new folder is saved. It is not attached to the root entity in memory.
        await folderRepository.SaveAsync(folder, ct).ConfigureAwait(false);

        logger.InfoFormat(
                              "folder {0} with oid {1} is added successfully at {2}",
                              folder.Name,
                              folder.FolderOid,
                              folder.CreationDate);

        // The returned entity is a fresh load. If the load finds nothing, null is returned.
        var result = await folderRepository.GetSingleAsync(folder.Oid, ct).ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Depending on the target group property of the folder and the user's Setting, the user's groups are inherited or
    /// the groups of the parent folder are assigned to the child folder.
    /// </summary>
    /// <param name="rootFolder"></param>
    /// <param name="folderCreationOption"></param>
    /// <param name="userState"></param>
    /// <param name="logger"></param>
    /// <returns>List of user group oids that should be assigned to the folder.</returns>
    private static List<Guid> GetUserHashSetGroupsForNewFolder(Folder rootFolder,
                                                               FolderCreationOption folderCreationOption, IUserState userState,
                                                               IColibriLoggerSingleton logger)
    {
        // Turns the parent's UserGroupFolder links into a set of group keys, which also removes
        // duplicate links, and applies the shared rule.
        var parentUserGroups = new HashSet<Guid>(rootFolder.UserGroupFolder.Select(i => i.ColibriUserGroupOid));
        return GetUserGroupsForNewFolder(parentUserGroups, folderCreationOption, userState, logger);
    }

    /// <summary>
    /// Decides the group keys for a new folder. The default-access option gives a one-element list.
    /// The intersection option gives the groups the user shares with the parent, possibly none.
    /// Taking the parent's groups as they are is refused.
    /// </summary>
    public static List<Guid> GetUserGroupsForNewFolder(HashSet<Guid> parentGroups, FolderCreationOption folderCreationOption,
                                                       IUserState userState, IColibriLoggerSingleton logger)
    {
        var newFolderUserGroupOids = new List<Guid>();
        switch (folderCreationOption.GroupInheritance)
        {
            // The default group comes from the user state. The key must not be Guid.Empty.
            case FolderCreationGroupInheritanceEnum.UseOnlyDefaultFolderAccessGroup:
                var folderAccessDefaultGroup = userState.GetFolderAccessDefaultGroupOid(logger);
                // Guid.Empty raises MissingFolderAccessDefaultGroupException, so no folder is
                // created without a group under this option.
                if (folderAccessDefaultGroup == Guid.Empty)
                {
                    throw new MissingFolderAccessDefaultGroupException();
                }

                newFolderUserGroupOids.Add(folderAccessDefaultGroup);
                break;
            // Still a member of the enum, but selecting it always throws
            // InvalidOperationException.
            case FolderCreationGroupInheritanceEnum.TakeGroupsFromParent:
                throw new InvalidOperationException("Not allowed anymore");
            case FolderCreationGroupInheritanceEnum.IntersectionOfOwnGroupsAndGroupsFromParent:
                var ownUserGroups = userState.GetUserGroups();
                // Example: parent groups {G1, G2} and user groups {G2, G3} give [G2]. If no groups
                // overlap, the list is empty and the folder gets no group links.
                var intersectedUserGroups = parentGroups.Intersect(ownUserGroups).ToList();
                newFolderUserGroupOids.AddRange(intersectedUserGroups);
                break;
            // Any enum value not handled above raises InvalidEnumArgumentException, which carries
            // the numeric value.
            default:
                throw new InvalidEnumArgumentException(
                    nameof(folderCreationOption.GroupInheritance),
                    (int)folderCreationOption.GroupInheritance,
                    typeof(FolderCreationGroupInheritanceEnum));
        }

        return newFolderUserGroupOids;
    }

    /// <summary>
    /// Flattened List of subfolders of <paramref name="parentFolderOid"/>
    /// </summary>
    /// <param name="folderRepository"></param>
    /// <param name="userState"></param>
    /// <param name="parentFolderOid"></param>
    /// <param name="depth"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public static async Task<IList<Folder>> GetFoldersRecursiveFlattenedAsync(
        this IFolderRepository folderRepository,
        IUserState userState, Guid parentFolderOid, int depth,
        CancellationToken cancellationToken)
    {
        // Loads the tree under parentFolderOid to the given depth with navigation data only,
        // limited to the caller's groups. Callers pass -1 for the whole subtree.
        var entitySearchParameters = new FolderFilterSet
                                     {
                                         SelectedOid = parentFolderOid,
                                         ForNavigation = true,
                                         Depth = depth //2147483647 is max.
                                     };

        entitySearchParameters.AddUserGroups(userState.Principal.UserGroupsFromClaims());

        var foldersAsTree = await folderRepository.GetByFilterAsync(entitySearchParameters, cancellationToken).ConfigureAwait(false);

        // The tree is flattened into one list of distinct Folder entities, with parents before
        // their descendants as the traversal yields them.
        return FlattenFolders(foldersAsTree);
    }

    /// <summary>
    /// Resolves a sample's folder path, with no leading slash, as (true, "A/B/C"). Returns (false,
    /// null) if the sample is missing or has no folder, and logs both cases at debug level.
    /// </summary>
    public static async Task<Tuple<bool, string>> TryGetFolderPathOfSampleAsync(
        this IFolderRepository folderRepository,
        ISampleRepository sampleRepository,
        IColibriLoggerSingleton logger,
        Guid sampleOid,
        CancellationToken cancellationToken)
    {
        // The sample is loaded without measurements, substrate and whitebase, because only its
        // folder key is needed.
        var entitySearchParameters = new SampleFilterSet();
        entitySearchParameters.AddPrimaryKeys(sampleOid);
        entitySearchParameters.ExcludeMeasurements = true;
        entitySearchParameters.ExcludeSubstrate = true;
        entitySearchParameters.ExcludeWhitebase = true;

        var sample = (await sampleRepository.GetByFilterAsync(entitySearchParameters, cancellationToken)
                                            .ConfigureAwait(false))
                     .SingleOrDefault();

        if (sample is null)
        {
            logger.DebugFormat("Could not find sample ({0}).", sampleOid);
            return new Tuple<bool, string>(false, null);
        }

        // A null FolderOid is mapped to Guid.Empty so that both "no folder" forms take the same
        // early return.
        var folderOid = sample.FolderOid ?? Guid.Empty;
        if (folderOid == Guid.Empty)
        {
            logger.DebugFormat("Sample ({0}) is not in a folder.", sampleOid);
            return new Tuple<bool, string>(false, null);
        }

        // GetFolderPathAsync returns "/A/B/C". The check below removes only that first character,
        // which gives "A/B/C".
        var fullPath = await folderRepository.GetFolderPathAsync(folderOid, cancellationToken)
                                              .ConfigureAwait(false);

        //path starts with an unwanted / at the beginning.
        if (fullPath.Length > 0 && fullPath[0] == '/')
        {
            fullPath = fullPath[1..];
        }

        return new Tuple<bool, string>(true, fullPath);
    }

    /// <summary>
    /// Returns the keys of every folder in the caller-visible subtree under folderOid, as flattened
    /// by GetFoldersRecursiveFlattenedAsync, in traversal order.
    /// </summary>
    public static async Task<List<Guid>> GetFolderOidsByFoldersAndSubFoldersAsync(this IFolderRepository folderRepository,
                                                                            IUserState userState,
                                                                            Guid folderOid, CancellationToken cancellationToken)
    {
        var allFoldersAndSubFolders =
            await folderRepository.GetFoldersRecursiveFlattenedAsync(userState, folderOid, depth: -1, cancellationToken)
                                  .ConfigureAwait(false); //all subfolders included

        return GetFolderOids(allFoldersAndSubFolders);
    }

    /// <summary>
    /// Collects the samples in every folder of the caller-visible subtree under folderOid with a
    /// single sample query over all folder keys.
    /// </summary>
    public static async Task<IList<Sample>> GetSamplesByFolderRecursiveAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        Guid folderOid,
        FolderType folderType,
        ISampleRepository sampleRepository,
        CancellationToken cancellationToken)
    {
        var folderOids = await folderRepository.GetFolderOidsByFoldersAndSubFoldersAsync(userState, folderOid, cancellationToken)
                                               .ConfigureAwait(false);
        // No visible folders returns an empty list without querying samples. An empty folder-key
        // filter therefore never reaches the sample repository.
        if (folderOids.Count == 0)
        {
            return new List<Sample>();
        }

        var sampleSearchParameters = new SampleFilterSet();
        sampleSearchParameters.AddFolderPks(folderOids);

        return await sampleRepository.GetByFilterAsync(sampleSearchParameters, cancellationToken)
                                     .ConfigureAwait(false);
    }

    /// <summary>
    /// Collects the standards in every folder of the caller-visible subtree under folderOid. Like
    /// the sample version, it runs one query keyed on all folder keys.
    /// </summary>
    public static async Task<IList<Standard>> GetStandardByFolderRecursiveAsync(
        this IFolderRepository folderRepository,
        IStandardRepository standardRepository,
        IUserState userState,
        Guid folderOid,
        CancellationToken cancellationToken = default)
    {
        var folderOids = await folderRepository.GetFolderOidsByFoldersAndSubFoldersAsync(userState, folderOid, cancellationToken)
                                               .ConfigureAwait(false);
        if (folderOids.Count == 0)
        {
            return new List<Standard>();
        }

        // The filter passed to the standard repository is a SampleFilterSet with only folder keys
        // set.
        var sampleSearchParameters = new SampleFilterSet();
        sampleSearchParameters.AddFolderPks(folderOids);

        return await standardRepository.GetByFilterAsync(sampleSearchParameters, cancellationToken)
                                       .ConfigureAwait(false);
    }

    /// <summary>
    /// Gathers the results of every folder in the caller-visible subtree under folderOid. Folder
    /// keys are collected in traversal order and passed on.
    /// </summary>
    public static async Task<IList<Result>> GetResultsByFolderRecursiveAsync(
        this IFolderRepository folderRepository,
        IUserState userState,
        Guid folderOid,
        IResultRepository resultRepository,
        CancellationToken cancellationToken)
    {
        var folders = await folderRepository.GetFoldersRecursiveFlattenedAsync(userState, folderOid, depth: -1, cancellationToken)
                                            .ConfigureAwait(false);
        IList<Guid> folderOidList = new List<Guid>(folders.Count);

        foreach (var folder in folders)
        {
            folderOidList.Add(folder.Oid);
        }

        return await folderRepository.GetResultsByFolderOidsAsync(folderOidList, resultRepository, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs one result query per folder key and appends the partial lists in key order. Ten folders
    /// mean ten repository calls. Only the last sequence of each result is included, and nothing is
    /// deduplicated across folders.
    /// </summary>
    public static async Task<IList<Result>> GetResultsByFolderOidsAsync(
        this IFolderRepository folderRepository,
        IList<Guid> folderOidList,
        IResultRepository resultRepository,
        CancellationToken cancellationToken)
    {
        var results = new List<Result>();

        // An empty key list returns the empty list without any query.
        if (folderOidList.Count == 0)
        {
            return results;
        }

        foreach (var folderOid in folderOidList)
        {
            var entitySearchParameters = new ResultFilterSet
                                         {
                                             ForNavigation = true,
                                             OnlyLastSequence = true
                                         };

            entitySearchParameters.AddFolderPks(folderOid);
            var partialResults = await resultRepository.GetByFilterAsync(entitySearchParameters, cancellationToken)
                                                       .ConfigureAwait(false);

            results.AddRange(partialResults);
        }

        return results;
    }

    /// <summary>
    /// Projects folders to their keys and keeps order and any duplicates. The ToList call copies
    /// the input before iterating.
    /// </summary>
    private static List<Guid> GetFolderOids(IEnumerable<Folder> allFoldersAndSubFolders)
    {
        var folderOids = new List<Guid>();

        allFoldersAndSubFolders.ToList().ForEach(f => folderOids.Add(f.Oid));

        return folderOids;
    }

    /// <summary>
    /// Loads a folder by key and raises an exception that contains the key when it is missing.
    /// Callers get a non-null folder or an exception.
    /// </summary>
    private static async Task<Folder> LoadFolderAsync(this IFolderRepository folderRepository, Guid folderOid, CancellationToken cancellationToken)
    {
        var folder = await folderRepository.GetSingleAsync(folderOid, cancellationToken)
                                            .ConfigureAwait(false) ??
                     throw new Exception("Could not find folder: " + folderOid);

        return folder;
    }

    /// <summary>
    /// Same as the overload below with no folder-type filter, so folders of every type can match.
    /// </summary>
    public static async Task<Folder?> TryGetLastAvailableFolderFromPathAsync(
        this IFolderRepository folderRepository, IUserState userState,
        string folderPath, CancellationToken cancellationToken)
    {
        return await folderRepository.TryGetLastAvailableFolderFromPathAsync(userState, folderPath, null, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the deepest folder reachable along the path, or null if even the first segment is
    /// not found. For "A/B/X" with A/B existing but no X under B, it returns B.
    /// </summary>
    public static async Task<Folder?> TryGetLastAvailableFolderFromPathAsync(
        this IFolderRepository folderRepository, IUserState userState,
        string folderPath, FolderType? folderType, CancellationToken cancellationToken)
    {
        // Null, empty and whitespace-only paths throw ArgumentException instead of returning null.
        if (string.IsNullOrEmpty(folderPath) || string.IsNullOrWhiteSpace(folderPath))
        {
            throw new ArgumentException("Bad folderPath: '" + folderPath + "'.");
        }

        folderPath = RemoveLeadingSlash(folderPath);

        // Leading, doubled and trailing delimiters produce no empty names. "/A//B/" gives
        // ["A","B"].
        var folderArray = SplitPath(folderPath);
        Folder? lastAvailableFolder = null;

        // The first name is searched across the whole library, each later name only under the folder found before it;
        // the loop stops at the first name that is not found and returns the last match.
        foreach (var folderName in folderArray)
        {
            var folderSearchParameters = new FolderFilterSet();
            folderSearchParameters.AddNames(folderName);
            folderSearchParameters.AddUserGroups(userState.Principal.UserGroupsFromClaims());

            if (folderType != null)
            {
                folderSearchParameters.AddFolderTypes(folderType);
            }

            // For the first segment any visible folder with that name matches, at any level. The
            // first one returned wins. Later segments must have the previous match as their
            // parent.
            var folder = (await folderRepository.GetByFilterAsync(folderSearchParameters, cancellationToken)
                                                .ConfigureAwait(false))
                .FirstOrDefault(f => lastAvailableFolder is null || f.ParentFolderOid == lastAvailableFolder.Oid);

            if (folder is null)
            {
                break;
            }

            lastAvailableFolder = folder;
        }

        return lastAvailableFolder;
    }


    /// <summary>
    /// Resolves a full path that starts at a top-level folder. Null is returned if the path is
    /// empty, if the top-level name is not found, or if any later segment is missing. Unlike the
    /// last-available variant, it never returns a partial match.
    /// </summary>
    public static async Task<Folder?> TryGetFolderFromPathAsync(
        this IFolderRepository folderRepository, IUserState userState,
        string folderPath, FolderType? folderType, CancellationToken cancellationToken)
    {
        folderPath = RemoveLeadingSlash(folderPath);

        var folderArray = SplitPath(folderPath).ToList();

        // A path that is empty, or made only of delimiters, splits into no segments and returns
        // null.
        var rootFolderPath = folderArray.Count > 0 ? folderArray[0] : String.Empty;
        if (string.IsNullOrEmpty(rootFolderPath))
        {
            return null;
        }

        var folderSearchParameters = new FolderFilterSet();
        folderSearchParameters.AddNames(rootFolderPath);
        folderSearchParameters.AddUserGroups(userState.Principal.UserGroupsFromClaims());

        if (folderType != null)
        {
            folderSearchParameters.AddFolderTypes(folderType);
        }

        // The first segment must name a top-level folder visible to the user's groups. Nested
        // folders with the same name are skipped.
        Folder? folder = (await folderRepository.GetByFilterAsync(folderSearchParameters, cancellationToken)
                                                .ConfigureAwait(false)).FirstOrDefault(f => f.IsTopLevelFolder());

        // A single-segment path ends here with the top-level folder or null.
        if (folder is null || folderArray.Count == 1)
        {
            return folder;
        }

        //first folder already available
        folderArray.RemoveAt(0);

        // Each later segment is searched among the children of the folder found before it, so the
        // walk follows parent links strictly.
        foreach (var folderName in folderArray)
        {
            folder = await folderRepository.GetFolderByFolderPathAsync(folder.AbstractChildFolders, folderName, cancellationToken)
                                           .ConfigureAwait(false);
            if (folder is null)
            {
                return null;
            }
        }

        return folder;
    }

    /// <summary>
    /// Loads each child in turn and returns the first one whose name equals path with ordinal,
    /// case-sensitive comparison. Each child checked costs one GetSingleAsync call, and no match
    /// gives null.
    /// </summary>
    private static async Task<Folder> GetFolderByFolderPathAsync(this IFolderRepository folderRepository, IEnumerable<AbstractFolder> folders, string path, CancellationToken cancellationToken)
    {
        foreach (var childFolder in folders)
        {
            // Children are loaded with GetSingleAsync, with no user-group filter at this step.
            var tempFolder = await folderRepository.GetSingleAsync(childFolder.Oid, cancellationToken).ConfigureAwait(false);
            if (tempFolder.Name.Equals(path))
            {
                return tempFolder;
            }
        }

        return null;
    }

    /// <summary>
    /// Resolves each path through TryGetFolderFromPathAsync with the given type. Paths that cannot
    /// be resolved are logged and skipped, so the output can be shorter than the input and
    /// positions need not line up.
    /// </summary>
    public static async Task<IList<Guid>> GetFolderOidsFromPathAsync(
        this IFolderRepository folderRepository, IUserState userState,
        IEnumerable<string> folderPaths, FolderType folderType,
        IColibriLoggerSingleton logger, CancellationToken cancellationToken)
    {
        IList<Guid> folderOids = new List<Guid>();
        foreach (var path in folderPaths)
        {
            var folder = await folderRepository.TryGetFolderFromPathAsync(userState, path, folderType, cancellationToken)
                                               .ConfigureAwait(false);
            if (folder is null)
            {
                logger.ErrorFormat("Could not load folder '{0}'.", path);
                continue;
            }

            folderOids.Add(folder.Oid);
        }

        return folderOids;
    }

    /// <summary>
    /// Sums the item counts of every folder in the caller-visible subtree under folderOid. The
    /// running total is passed through GetNumItemsAsync, which adds one folder's count per call.
    /// </summary>
    public static async Task<int> GetNumItemsRecursivelyAsync(this IFolderRepository folderRepository,
                                                              IUserState userState,
                                                              Guid folderOid, ISampleRepository sampleRepository,
                                                              IResultRepository resultRepository,
                                                              CancellationToken cancellationToken)
    {
        var allFoldersAndSubFolders =
            await folderRepository.GetFoldersRecursiveFlattenedAsync(userState, folderOid, depth: -1, cancellationToken)
                                  .ConfigureAwait(false); //all subfolders included

        var count = 0;
        foreach (var folder in allFoldersAndSubFolders)
        {
            // A folder of any type other than Standard, Catalog or Result throws, and the whole
            // count fails.
            count = await GetNumItemsAsync(folder, count, sampleRepository, resultRepository, cancellationToken)
                .ConfigureAwait(false);
        }

        return count;
    }

    /// <summary>
    /// Adds one folder's item count to count and returns the new total. Standard and Catalog
    /// folders count samples, Result folders count results, and other types throw
    /// NotImplementedException.
    /// </summary>
    private static async Task<int> GetNumItemsAsync(AbstractFolder folder, int count, ISampleRepository sampleRepository,
                                                    IResultRepository resultRepository,
                                                    CancellationToken cancellationToken)
    {
        if (folder.FolderType == FolderType.Standard || folder.FolderType == FolderType.Catalog)
        {
            var sampleFilterSet = new SampleFilterSet();
            sampleFilterSet.AddFolderPks(folder.Oid);
            sampleFilterSet.AddStatus(SampleLifeCycleStatusEnum.Approved);
            sampleFilterSet.AddStatus(SampleLifeCycleStatusEnum.Development);
            sampleFilterSet.AddStatus(SampleLifeCycleStatusEnum.Expired);
            sampleFilterSet.AddStatus(SampleLifeCycleStatusEnum.Undefined);
            // Samples with no status are counted as well as the four listed statuses. Samples with
            // any other status are not counted.
            sampleFilterSet.AddStatus((SampleLifeCycleStatusEnum?)null);
            count += await sampleRepository.CountAsync(sampleFilterSet, cancellationToken).ConfigureAwait(false);
        }
        else if (folder.FolderType == FolderType.Result)
        {
            // Only the last sequence of each result is counted, the same rule
            // GetResultsByFolderOidsAsync uses.
            var entitySearchParameters = new ResultFilterSet();
            entitySearchParameters.OnlyLastSequence = true;
            entitySearchParameters.AddFolderPks(folder.Oid);
            count += await resultRepository.CountAsync(entitySearchParameters, cancellationToken).ConfigureAwait(false);
        }
        else
        {
            throw new NotImplementedException("GetNumItems() not implemented for FolderType " + folder.FolderType);
        }

        return count;
    }

    /// <summary>
    /// Extension form that ignores the repository and calls the static version.
    /// </summary>
    public static string ConcatenatePaths(this IFolderRepository folderRepository, string path1, string path2)
    {
        return ConcatenatePaths(path1, path2);
    }

    /// <summary>
    /// Joins two paths with exactly one delimiter when each side has at most one slash at the
    /// joint. ("a/", "/b") and ("a", "b") both give "a/b". Only one slash is removed per side, so
    /// ("a//", "b") gives "a//b".
    /// </summary>
    public static string ConcatenatePaths(string path1, string path2)
    {
        return RemoveEndingSlash(path1) + PathDelimiter + RemoveLeadingSlash(path2);
    }

    /// <summary>
    /// Extension form with the same body as the static version. The repository is not used.
    /// </summary>
    public static string RemoveLeadingSlash(this IFolderRepository folderRepository, string folderPath)
    {
        if (!string.IsNullOrEmpty(folderPath) && folderPath[0] == PathDelimiter)
        {
            folderPath = folderPath[1..];
        }

        return folderPath;
    }

    /// <summary>
    /// Removes at most one leading delimiter. "/A" gives "A", "//A" gives "/A", and null or empty
    /// input is returned unchanged.
    /// </summary>
    public static string RemoveLeadingSlash(string folderPath)
    {
        if (!string.IsNullOrEmpty(folderPath) && folderPath[0] == PathDelimiter)
        {
            folderPath = folderPath[1..];
        }

        return folderPath;
    }

    /// <summary>
    /// Extension form with the same body as the static version. The repository is not used.
    /// </summary>
    public static string RemoveEndingSlash(this IFolderRepository folderRepository, string folderPath)
    {
        if (!string.IsNullOrEmpty(folderPath) && folderPath[folderPath.Length - 1] == PathDelimiter)
        {
            folderPath = folderPath[..^1];
        }

        return folderPath;
    }

    /// <summary>
    /// Removes at most one trailing delimiter. "A/" gives "A", and null or empty input is returned
    /// unchanged.
    /// </summary>
    public static string RemoveEndingSlash(string folderPath)
    {
        if (!string.IsNullOrEmpty(folderPath) && folderPath[folderPath.Length - 1] == PathDelimiter)
        {
            folderPath = folderPath[..^1];
        }

        return folderPath;
    }

    /// <summary>
    /// Loads every folder of one type that the caller's groups can see, with no navigation or
    /// property exclusions set on the filter.
    /// </summary>
    public static async Task<IList<Folder>> LoadFoldersRegardingUserGroupsAsync(this IFolderRepository folderRepository,
        IUserState userState, FolderType folderType, CancellationToken cancellationToken)
    {
        var userGroups = userState.Principal.UserGroupsFromClaims().ToList();
        var folderSearchParameters = new FolderFilterSet();
        folderSearchParameters.AddFolderTypes(folderType);
        folderSearchParameters.AddUserGroups(userGroups);

        return await folderRepository.GetByFilterAsync(folderSearchParameters, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Flattens a tree of folders into a list of distinct folders.
    /// </summary>
    /// <param name="foldersAsTree"></param>
    /// <returns></returns>
    private static List<Folder> FlattenFolders(IEnumerable<AbstractFolder> foldersAsTree)
    {
        //Traverse through all AbstractFolders and return only the Folders from the tree
        var traversedChildrenFolders = foldersAsTree.Traverse(f => f.AbstractChildFolders);

        // Tracks keys already added, so a folder reached twice through the traversal appears only
        // once, at its first position.
        var distinctFolders = new HashSet<Guid>();

        var onlyFolders = new List<Folder>();
        foreach (var childFolder in traversedChildrenFolders)
        {
            // Nodes that are AbstractFolder but not Folder are skipped.
            if (childFolder is Folder folder && !distinctFolders.Contains(folder.Oid))
            {
                distinctFolders.Add(folder.Oid);
                onlyFolders.Add(folder);
            }
        }

        return onlyFolders;
    }

    /// <summary>
    /// Loads a folder together with its subtree to the given depth, under the principal's groups,
    /// with none of the navigation or property-exclusion flags set. RenameAsync uses it with depth
    /// 1 to reach a folder's siblings.
    /// </summary>
    private static async Task<IList<Folder>> GetHiddenFoldersByParentFolderAsync(this IFolderRepository folderRepository,
                                                                                 ClaimsPrincipal claimsPrincipal,
                                                                                 Guid parentFolderOid, int depth,
                                                                                 CancellationToken cancellationToken)
    {
        var folderSearchParameters =
            new FolderFilterSet
            {
                SelectedOid = parentFolderOid,
                Depth = depth,
            };
        folderSearchParameters.AddUserGroups(claimsPrincipal.UserGroupsFromClaims());

        var directChildFolders =
            await folderRepository.GetByFilterAsync(folderSearchParameters, cancellationToken).ConfigureAwait(false);

        return directChildFolders;
    }

    /// <summary>
    /// Loads one folder by key in navigation form without its children, and returns null when
    /// nothing matches. The filter is built from the key alone, with no user groups added.
    /// </summary>
    public static async Task<Folder?> GetWithoutChildFoldersAsync(this IFolderRepository folderRepository,
                                                                  ClaimsPrincipal claimsPrincipal,
                                                                  Guid folderOid, CancellationToken cancellationToken = default)
    {
        // The extra key predicate keeps only the requested folder. SingleOrDefault throws if the
        // result held two entries with the same key.
        return (await folderRepository.GetByFilterAsync(new FolderFilterSet(folderOid)
                                                        {
                                                            ForNavigationAndExcludeChildFolders = true
                                                        },
                                                        cancellationToken)).SingleOrDefault(i => i.Oid == folderOid);
    }

    /// <summary>
    /// <para>Gets the subtree of folders starting at <paramref name="startingFolderOid"/> down to the depth of <paramref name="pathArray"/>
    /// and follows <paramref name="pathArray"/> in it.</para>
    /// <para>This does not consider any user groups.</para>
    /// </summary>
    /// <param name="folderRepository"></param>
    /// <param name="startingFolderOid"></param>
    /// <param name="pathArray"></param>
    /// <param name="cancellationToken"></param>
    /// <returns>Success and FolderTreeNodeWithUserGroups</returns>
    private static async Task<Tuple<bool, FolderTreeNodeWithUserGroups?>>
        TryGetFolderPathWithoutCreateAndWithoutGroupAccessCheckAsync(this IFolderRepository folderRepository, Guid startingFolderOid,
                                                                     IReadOnlyCollection<string> pathArray, CancellationToken cancellationToken)
    {
        // The tree is loaded exactly as deep as the path is long. For ["B","C"] that is two levels
        // below the starting folder, which is enough to check every segment.
        var depth = pathArray.Count;

        var folderTree = await folderRepository
                               .GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(
                                   startingFolderOid, depth, cancellationToken).ConfigureAwait(false);
        //iterate into folder path.

        foreach (var folderName in pathArray)
        {
            // Each step moves into the named child of the current node. The first missing name
            // ends the walk with (false, null), so a partial match is never reported as success.
            folderTree = folderTree.GetChildByName(RemoveLeadingSlash(folderName));
            if (folderTree is null)
            {
                return new Tuple<bool, FolderTreeNodeWithUserGroups?>(false, null);
            }
        }

        // On success the node for the last segment is returned. An empty path returns the starting
        // node itself as success.
        return new Tuple<bool, FolderTreeNodeWithUserGroups?>(true, folderTree);
    }

    /// <summary>
    /// Mirrors the template's folders along folderPath under targetFolderOid. It reuses existing
    /// folders by name, creates missing ones with the template node's user groups, and returns the
    /// node for the last level reached. It runs under the same semaphore as the other path-creation
    /// entry point.
    /// </summary>
    public static async Task<FolderTreeNodeWithUserGroups?>
        TryCreateSubFolderPathFromTemplateAsync(this IFolderRepository folderRepository,
                                                Guid targetFolderOid, string folderPath,
                                                FolderTreeNodeWithUserGroups folderTemplate,
                                                IUserGroupFolderFactory userGroupFolderFactory,
                                                IFolderFactory entityFactory,
                                                IColibriLoggerSingleton logger,
                                                CancellationToken cancellationToken)
    {
        var waitSuccess = false;
        try
        {
            // Shares FolderCreationSemaphoreSlim with TryCreateFolderPathAndGetLeafFolderAsync, so
            // template replication and ordinary path creation never run at the same time within
            // the process.
            waitSuccess = await FolderCreationSemaphoreSlim.WaitAsync(-1, cancellationToken).ConfigureAwait(false);

            folderPath = RemoveLeadingSlash(folderPath);
            if (folderPath == null)
                return null;
            var pathArray = SplitPath(folderPath);

            // targetFolder 
            // |--templateFolder
            //    |--templateChild


            var existingNode = await folderRepository.GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(
                                                         targetFolderOid, pathArray.Length, cancellationToken).ConfigureAwait(false);

            // The existing tree is loaded to the path length without a group check, so folders the
            // user cannot see still count as existing and are reused instead of duplicated.
            return await ReplicateFolderTreeWithPermissionsAsync(folderRepository, existingNode, folderTemplate, pathArray,
                                                                 userGroupFolderFactory,
                                                                 entityFactory,
                                                                 logger, cancellationToken)
                .ConfigureAwait(false)
            ;
        }
        catch (Exception e)
        {
            logger.Error("Could not create folder path.", e);
            throw;
        }
        finally
        {
            if (waitSuccess)
            {
                FolderCreationSemaphoreSlim.Release();
            }
        }
    }


    /// <summary>
    /// Creates a folder tree based on a template of folders and permissions.
    /// </summary>
    /// <param name="folderRepository"></param>
    /// <param name="existingNode"></param>
    /// <param name="template"></param>
    /// <param name="path"></param>
    /// <param name="userGroupFolderFactory"></param>
    /// <param name="entityFactory"></param>
    /// <param name="logger"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="Exception"></exception>
    private static async Task<FolderTreeNodeWithUserGroups> ReplicateFolderTreeWithPermissionsAsync(
        IFolderRepository folderRepository,
        FolderTreeNodeWithUserGroups existingNode,
        FolderTreeNodeWithUserGroups template,
        string[] path,
        IUserGroupFolderFactory userGroupFolderFactory,
        IFolderFactory entityFactory,
        IColibriLoggerSingleton logger,
        CancellationToken cancellationToken)
    {
        // Goes through the template nodes that TraversePath yields for the path and walks the
        // loaded tree in step with them, one level per node.
        foreach (var templateChild in template.TraversePath(path.ToList()))
        {
            var currentNode = existingNode;
            // currentNode keeps the parent for the case where the named child is missing, because
            // existingNode is overwritten with the lookup result.
            existingNode = existingNode.GetChildByName(templateChild.FolderName);

            if (existingNode is null)
            {
                // Missing levels are created under the current node with the template node's group
                // list, taken as it is through CreateChildFolderSlimAsync.
                var createdFolder = await folderRepository.CreateChildFolderSlimAsync(templateChild.FolderName, currentNode,
                                                                              templateChild.UserGroups, userGroupFolderFactory,
                                                                              entityFactory,
                                                                              logger, cancellationToken).ConfigureAwait(false);

                // The new folder is wrapped as a tree node, so the next template level is looked
                // up and, if needed, created beneath it.
                existingNode = FolderTreeNodeWithUserGroups.Create(createdFolder);
            }
        }

        // The node for the deepest level handled is returned. If TraversePath yields nothing, the
        // tree loaded for the target folder is returned.
        return existingNode;
    }

    /// <summary>
    /// Extension form that ignores the repository and builds the link through the private helper.
    /// </summary>
    public static UserGroup_Folder CreateUserGroupFolder(this IFolderRepository folderRepository,
                                                         IUserGroupFolderFactory entityFactory, Guid userGroupOid)
    {
        return CreateUserGroupFolder(entityFactory, userGroupOid);
    }

    /// <summary>
    /// Every UserGroup_Folder link made in this class comes from here, with Type set to 0, e-mail
    /// notification switched off and the given group key. Callers then attach the link to a folder
    /// with AddUserGroupFolder.
    /// </summary>
    private static UserGroup_Folder CreateUserGroupFolder(IUserGroupFolderFactory entityFactory, Guid userGroupOid)
    {
        var userGroupFolder = entityFactory.CreateUserGroup_Folder();
        userGroupFolder.Type = 0;
        userGroupFolder.EMailNotification = false;
        userGroupFolder.ColibriUserGroupOid = userGroupOid;
        return userGroupFolder;
    }
}

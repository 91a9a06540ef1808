/*
 * Creates a folder either at the top level or beneath an existing library folder, and returns the
 * outcome as a result object instead of throwing. The path is chosen by which concrete Parameters
 * subclass the caller passes. Creating a top-level folder requires root-folder access on the
 * current principal, and a folder that already exists counts as a duplicate name. A child folder
 * takes its user groups from its parent. Both paths give the repository the shared user state and
 * logger plus new folder factories from the object factory, and both return the created folder in
 * the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using JetBrains.Annotations;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Ui.Commands
{
    /// <summary>
    /// The result is a CreateNewFolderCommandCommandResult that carries the created folder on
    /// success and null on failure.
    /// </summary>
    public class CreateNewFolderCommand : BaseCommandAsyncWithBaseResult<CreateNewFolderCommand.Parameters>
    {
        private readonly IFolderRepository folderRepository;
        private readonly IUserState userState;

        public CreateNewFolderCommand(
            IColibriLoggerSingleton logger,
            IFolderRepository folderRepository,
            IObjectFactory objectFactory,
            IUserState userState)
            : base(logger, objectFactory)
        {
            this.folderRepository = folderRepository;
            this.userState = userState;
        }

        /// <summary>
        /// A null parameters value matches neither type test, so it reaches the ArgumentException
        /// at the end, which the general catch turns into a failed result.
        /// </summary>
        protected override async Task<ICommandResultBase> OnExecuteAsync([CanBeNull] Parameters parameters, CancellationToken cancellationToken)
        {
            try
            {
                if (parameters is ParametersForTopLevelFolder topLevelFolderParameters)
                {
                    // The permission check runs before any repository call, so a user without
                    // root-folder access creates nothing. The exception is caught below and
                    // becomes a failed result.
                    if (userState.Principal.HasColibriPermission(Permission.RootFolderAccess) == false)
                    {
                        throw new NotEnoughPermissionsException();
                    }

                    FolderType folderType = topLevelFolderParameters.FolderType;
                    string folderName = topLevelFolderParameters.FolderName;

                    (Folder newTopLevelFolder, bool folderCreated) = await folderRepository.CreateTopLevelFolderIfNotExistsAsync(
                            userState: userState,
                            name: folderName,
                            folderType: folderType,
                            userGroupFolderFactory: ObjectFactory.Create<IUserGroupFolderFactory>(),
                            entityFactory: ObjectFactory.Create<IFolderFactory>(),
                            logger: Logger,
                            ct: cancellationToken)
                        .ConfigureAwait(false);

                    // When the name already exists, the repository returns false instead of
                    // failing. Here that flag is turned into a DuplicateNameException that carries
                    // the requested name.
                    if (!folderCreated)
                    {
                        throw new DuplicateNameException(folderName);
                    }

                    Logger.DebugFormat("Successfully created top-level-folder '{0}' ({1}).",
                        newTopLevelFolder.Name,
                        newTopLevelFolder.Oid);

                    return new CreateNewFolderCommandCommandResult(true, String.Empty, newTopLevelFolder);
                }

                if (parameters is ParametersForChildFolder childFolderParameters)
                {
                    LibraryFolder parentFolder = childFolderParameters.ParentFolder;
                    string newFolderName = childFolderParameters.FolderName;

                    // The new child inherits the parent's user groups through TakeGroupsFromParent
                    // and gets an empty memo. This method does no duplicate-name check of its own
                    // for child folders.
                    Folder newChildFolder = await folderRepository.AddNewChildFolderAsync(
                        userState: userState,
                        folder: parentFolder,
                        newName: newFolderName,
                        folderCreationOption: new FolderCreationOption(
                            FolderCreationGroupInheritanceEnum.TakeGroupsFromParent),
                        logger: Logger,
                        newMemo: "",
                        entityFactory: ObjectFactory.Create<IFolderFactory>(),
                        userGroupFolderFactory: ObjectFactory.Create<IUserGroupFolderFactory>(),
                        cancellationToken: cancellationToken).ConfigureAwait(false);

                    Logger.DebugFormat("Successfully created folder '{0}' ({1}).",
                        newChildFolder.Name,
                        newChildFolder.Oid);

                    return new CreateNewFolderCommandCommandResult(true, String.Empty, newChildFolder);
                }

                // This is reached for null or for any Parameters subclass other than the two
                // handled above.
                throw new ArgumentException("Unknown argument type: " + parameters);
            }
            catch (UserFriendlyException ue)
            {
                // A UserFriendlyException carries a Reason, which becomes the message of the
                // failed result.
                Logger.Error("Could not create new folder.", ue);
                return new CreateNewFolderCommandCommandResult(false, ue.Reason, null);
            }
            catch (Exception e)
            {
                Logger.Error("Could not create new folder.", e);
                // Any other exception is logged in full, but the caller only sees the localized
                // generic error text.
                return new CreateNewFolderCommandCommandResult(false, LiteralsResx.ERROR, null);
            }
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.CreateNewFolderColibriCommand;

        /// <summary>
        /// NewChildFolder is filled for top-level folders as well as child folders, because both
        /// branches pass the new Folder into it as an IPreviewFolder.
        /// </summary>
        public class CreateNewFolderCommandCommandResult : CommandResult
        {
            /// <summary>
            /// This is set if the CreateNewFolderCommand was succesful.
            /// </summary>
            public IPreviewFolder NewChildFolder { get; }

            public CreateNewFolderCommandCommandResult(bool success, string message, IPreviewFolder newChildFolder = null)
                : base(success, message)
            {
                NewChildFolder = newChildFolder;
            }
        }

        /// <summary>
        /// Setters are protected, so only subclasses set FolderType and FolderName, and the shown
        /// subclasses set them once in their constructors.
        /// </summary>
        public abstract class Parameters
        {
            public FolderType FolderType { get; protected set; }

            public string FolderName { get; protected set; }
        }

        public class ParametersForTopLevelFolder : Parameters
        {
            public ParametersForTopLevelFolder(string folderName, FolderType folderType)
            {
                // FolderType must not be null. The folder name is not checked, so null or empty
                // names reach the repository as given.
                FolderType = folderType ?? throw new ArgumentNullException(nameof(folderType));
                FolderName = folderName;
            }
        }

        public class ParametersForChildFolder : Parameters
        {
            public ParametersForChildFolder(string folderName, LibraryFolder parentFolder)
            {
                // A null parent fails at construction, before the command ever runs. The child's
                // FolderType is copied from the parent's FolderTypeClass, so the two always match.
                if (parentFolder == null) throw new ArgumentNullException(nameof(parentFolder));

                FolderType = parentFolder.FolderTypeClass;
                FolderName = folderName;
                ParentFolder = parentFolder;
            }

            public LibraryFolder ParentFolder { get; }
        }
    }



}

/*
 * Renames a library element or folder through a modal name dialog opened from a context menu.
 * OnExecuteAsync loads the full model behind the preview element by one of three routes. It fills
 * a ChangeNameViewModel with a type-specific label and the current name, then pushes a modal. The
 * modal's accept callback validates folder names, runs RenameFolderCommand or
 * RenameElementCommand, and then refreshes the data view. OnExecuteAsync returns once the dialog
 * is pushed, so the rename happens later inside the callback, and the user sees its outcome only
 * as an error toast on failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using ObriLin.Core;

namespace Selratia.Ui.Commands
{
    public class PreRenameElementCommand : BaseCommandAsyncWithBaseResult<PreRenameElementCommandParameters>, IContextMenuCommand<PreRenameElementCommandParameters>
    {
        private readonly RenameElementCommand renameElementCommand;
        private readonly RenameFolderCommand renameFolderCommand;
        /// <summary>
        /// Kept as a field as well as passed to the base, because OnExecuteAsync creates the
        /// claims-principal provider and the ChangeNameViewModel from it.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IFolderRepository folderRepository;

        public PreRenameElementCommand(IColibriLoggerSingleton logger, RenameElementCommand renameElementCommand,
                                       IObjectFactory objectFactory, IDataBrowserBizService dataBrowserBizService,
                                       RenameFolderCommand renameFolderCommand,
                                       IFolderRepository folderRepository) : base(logger, objectFactory)
        {
            this.renameElementCommand = renameElementCommand;
            this.objectFactory = objectFactory;
            this.dataBrowserBizService = dataBrowserBizService;
            this.renameFolderCommand = renameFolderCommand;
            this.folderRepository = folderRepository;
        }

        /// <summary>
        /// RenameElementCommand.CanRename decides availability for every entity, folders included,
        /// although folders are renamed by RenameFolderCommand.
        /// </summary>
        public bool CanExecute(PreRenameElementCommandParameters contextMenuParameters) => renameElementCommand.CanRename(contextMenuParameters.Entity, contextMenuParameters.FolderType);
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.PreRenameElementColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(PreRenameElementCommandParameters parameters, 
                                                                         CancellationToken cancellationToken)
        {
            // A missing entity or main view model fails with an empty message before anything is
            // loaded or shown.
            if (parameters.Entity == null || parameters.MainViewModel == null)
            {
                return new CommandResult(false, LiteralsResx.EMPTY);
            }

            ModelBase? selectedElement;

            // Folders are read from the repository under the current user's claims principal,
            // without child folders. Search results are resolved by the data browser and cast to
            // ModelBase, which gives null if they aren't one. Any other element is loaded by its
            // runtime type and Oid.
            if (parameters.Entity is IPreviewFolder folder)
            {
                var claimsPrincipal = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;
                selectedElement = await folderRepository.GetWithoutChildFoldersAsync(claimsPrincipal, folder.Oid,
                                                                                     cancellationToken);
            }
            else if (parameters.Entity is IPreviewSearchResult searchResult)
            {
                selectedElement =
                    (await dataBrowserBizService.LoadSearchedPreviewElementAsync(searchResult, cancellationToken)
                                                .ConfigureAwait(false)) as ModelBase;
            }
            else
            {
                selectedElement =
                    await dataBrowserBizService.LoadElementForNavigationAsync(parameters.Entity.GetType(),
                                                                              parameters.Entity.Oid, cancellationToken)
                                               .ConfigureAwait(false);
            }

            // Covers both a load that found nothing and a search result whose loaded value isn't a
            // ModelBase.
            if (selectedElement == null)
            {
                return new CommandResult(false, LiteralsResx.NoElementSelected);
            }

            var changeNameViewModel = objectFactory.Create<ChangeNameViewModel>();
            // The localized New0Name text gets the display name from GetTypeName as its single
            // argument, and the name box starts with the element's current name.
            changeNameViewModel.NameLabelText = string.Format(LiteralsResx.New0Name, GetTypeName(selectedElement));

            changeNameViewModel.Name = dataBrowserBizService.GetNameFromModelBase(selectedElement);

            TriggerModalDialog(async () =>
                               {
                                   // A cleared name becomes an empty string, not null, before
                                   // validation and renaming.
                                   var name = changeNameViewModel.Name ?? string.Empty;


                                   // Only folder names are validated here. On failure the
                                   // validator's text goes onto the dialog model and the callback
                                   // returns false without renaming. Element names go straight to
                                   // RenameElementCommand.
                                   if (IsFolder(parameters.Entity))
                                   {
                                       var validator = new FolderNameValidator(false);
                                       var validationResult = validator.Validate(name);

                                       if (!validationResult.IsValid)
                                       {
                                           changeNameViewModel.ErrorMessage = validationResult.ToString();
                                           return false;
                                       }
                                   }

                                   var commandResult =
                                       await RenameElementAsync(name, parameters, cancellationToken).ConfigureAwait(false);
                                   // A failed rename is shown as an error popup, yet the callback
                                   // still returns true, the same value it returns on success.
                                   if (!commandResult.Success)
                                   {
                                       parameters.MainViewModel.ShowMessage(commandResult.Message,
                                                                            LiteralsResx.ERROR,
                                                                            ToastrTypeEnum.Popup,
                                                                            ToastrMessageTypeEnum.ToastError);
                                   }

                                   return true;
                               }, parameters, changeNameViewModel, LiteralsResx.RENAME);

            // Success here means only that the dialog was requested; the rename result is handled
            // in the callback above.
            return CommandResult.CreateSuccessCommandResult();
        }

        private static bool IsFolder(IPreviewElement entity) => entity is IPreviewFolder;

        /// <summary>
        /// Uses the entity's own display name when it implements IColibriTypeName; otherwise it
        /// falls back to the bare CLR class name.
        /// </summary>
        private static string GetTypeName(ModelBase selectedElement) =>
            selectedElement is IColibriTypeName typeName ? typeName.GetTypeDisplayName() : selectedElement.GetType().Name;

        /// <summary>
        /// Folders go to RenameFolderCommand with the preview folder itself; other elements go to
        /// RenameElementCommand with the name, the entity and the folder type.
        /// </summary>
        private async Task<ICommandResultBase> RenameElementAsync(string name, PreRenameElementCommandParameters parameters, CancellationToken cancellationToken = default)
        {
            ICommandResultBase? commandResult;
            if (parameters.Entity is IPreviewFolder folder)
            {
                commandResult = await renameFolderCommand.ExecuteAsync(new RenameFolderCommand.Parameters(folder, name),
                                                                       cancellationToken: cancellationToken)
                                                         .ConfigureAwait(false);
            }
            else
            {
                commandResult = await renameElementCommand.ExecuteAsync(new RenameElementCommand.Parameters(name, parameters.Entity, parameters.FolderType),
                                                                        cancellationToken: cancellationToken)
                                                          .ConfigureAwait(false);
            }

            // The refresh runs whether or not the rename succeeded. The currently selected folder
            // is reloaded, its parent is refreshed, and the folder is set as current again, so the
            // listing shows names read after the rename. If nothing is selected, no refresh
            // happens.
            var tempSelected = await parameters.DataViewModel.CurrentSelectedFolderLoadForNavigation(cancellationToken).ConfigureAwait(false);
            if (tempSelected != null)
            {
                await parameters.DataViewModel
                                .RefreshFolderAsync(tempSelected.GetParentFolderPreview(), cancellationToken)
                                .ConfigureAwait(false);

                await parameters.DataViewModel.SetFolderAsync(tempSelected, true).ConfigureAwait(false);
            }

            // The rename command's own result is returned unchanged, so the dialog callback
            // decides how to report it.
            return commandResult;
        }

        /// <summary>
        /// Pushes a small modal titled RENAME onto the root's modal stack, with the given accept
        /// text and a CANCEL button whose callback just returns true. If the RamphastosViewModel's
        /// root is not an IModalStackProvider, the null-conditional call skips the push silently
        /// and the command still reports success.
        /// </summary>
        private void TriggerModalDialog(Func<Task<bool>> modalAction, PreRenameElementCommandParameters parameters,
                                        ChangeNameViewModel folderNameViewModel, string acceptButtonString)
        {
            // This check runs before the dialog is pushed; any other data view model type throws
            // InvalidOperationException out of OnExecuteAsync.
            if (parameters.DataViewModel is not RamphastosViewModel dataViewModel)
            {
                throw new InvalidOperationException();
            }

            (dataViewModel.Root as IModalStackProvider)?.ModalStackViewModel.PushModalDialog(LiteralsResx.RENAME,
                                                                                             folderNameViewModel,
                                                                                             acceptButtonString,
                                                                                             LiteralsResx.CANCEL,
                                                                                             modalAction,
                                                                                             () => Task.FromResult(true),
                                                                                             ModalDialogSize.Small);
        }
    }
}

/*
 * Context-menu command that saves a color quality job as a new template. CanExecute accepts a
 * loaded ColorQuality or a color-quality search result, and only when the folder type is
 * ColorQuality; that folder type is given directly or derived from the search result.
 * OnExecuteAsync derives the folder type the same way and checks its inputs. It then opens a
 * library modal limited to ColorQualityTemplate folders, with a name suggestion and a name-clash
 * check. The local OpenFolder callback does the saving once a folder and name are chosen. The
 * success result returned by the command does not depend on that callback having run.
 */
using Selratia.Domain.Interfaces.Persistence.Repositories;
using FluentValidation;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.DbEntities.FolderAggregate;
using ColorQuality = Selratia.Domain.DbEntities.ColorQualityAggregate.ColorQuality;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ContextMenu;
using ObriLin.Core;
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands
{
    public class
        SaveColorQualityJobAsTemplateCommand : BaseCommandAsyncWithBaseResult<SaveColorQualityJobAsTemplateCommand
            .SaveColorQualityJobAsTemplateCommandParameters>,
        IContextMenuCommand<SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters>
    {
        private readonly IColorQualityFactory colorQualityFactory;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly ILibraryUiService libraryUiService;
        private readonly IColorQualityUiService colorQualityUiService;
        private readonly IDataBrowserBizService dataBrowserBizService;

        public SaveColorQualityJobAsTemplateCommand(
            IColibriLoggerSingleton logger,
            IColorQualityFactory colorQualityFactory,
            IColorQualityRepository colorQualityRepository,
            ILibraryUiService libraryUiService,
            IColorQualityUiService colorQualityUiService,
            IDataBrowserBizService dataBrowserBizService,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.colorQualityFactory = colorQualityFactory;
            this.colorQualityRepository = colorQualityRepository;
            this.libraryUiService = libraryUiService;
            this.colorQualityUiService = colorQualityUiService;
            this.dataBrowserBizService = dataBrowserBizService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.SaveColorQualityJobAsTemplate;

        public bool CanExecute(
            SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters parameters)
        {
            // The parameters must be non-null before anything is read from them; CanExecute is
            // passed as the caller name.
            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(CanExecute));

            IPreviewElement preview = parameters.Job;

            FolderType folderType = parameters.FolderType;
            // An explicit FolderType wins; only when it is null and the job is a search result is
            // the type derived from the result's search data type.
            if (folderType == null && preview is IPreviewSearchResult previewSearchResult)
            {
                folderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
            }

            // Either a real ColorQuality entity, or a search result whose data type enum is
            // ColorQuality, counts as a color quality job.
            bool isInstanceOfColorQuality = preview is ColorQuality
                                            || (preview is IPreviewSearchResult previewSearchResultInstance &&
                                                previewSearchResultInstance.SearchDataTypeSafe.TypeEnum ==
                                                Domain.Search.SearchDataTypeEnum.ColorQuality);

            // Both conditions must hold: for example, a ColorQuality preview that is not a search
            // result, passed with a null FolderType, yields false because no folder type can be
            // derived.
            return folderType == FolderType.ColorQuality &&
                   isInstanceOfColorQuality;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters parameters,
            CancellationToken cancellationToken)
        {
            // Cast with as, so a job that is not a search result leaves this null and skips the
            // derivation below.
            IPreviewSearchResult? previewSearchResult = parameters.Job as IPreviewSearchResult;

            // Same derivation as in CanExecute, repeated here because execution does not reuse
            // CanExecute's result.
            FolderType folderType = parameters.FolderType;
            if (folderType == null && previewSearchResult is not null)
            {
                folderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
            }


            // The checks run after the derivation, so a folder type derived from the search result
            // passes the third check even when parameters.FolderType is null.
            Check.ArgumentNullCheck(parameters.Job, nameof(parameters.Job), nameof(OnExecuteAsync));
            Check.ArgumentNullCheck(parameters.MainViewModel, nameof(parameters.MainViewModel),
                nameof(OnExecuteAsync));
            Check.ArgumentNullCheck(folderType, nameof(parameters.FolderType),
                nameof(OnExecuteAsync));

            // The view model is passed via as RamphastosViewModel, so any other type reaches the
            // service as null. Only ColorQualityTemplate folders are offered, no folder is
            // preselected, cancel does nothing, and name clashes are checked by the color quality
            // UI service's delegate. ConfigureAwait(false) means the code after this await need
            // not resume on the original context.
            await libraryUiService.SelectFolderAndNameForItemFromModalLibraryAsync(
                parameters.MainViewModel as RamphastosViewModel,
                OpenFolder, [ FolderType.ColorQualityTemplate
                ],
                ColibriModule.ColorQuality,
                folderOid: null,
                nameSuggestion: parameters.NameSuggestion,
                cancelAction: () =>
                {
                },
                doesItemWithThisNameAlreadyExistInFolderAsyncDelegate: colorQualityUiService.DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();

            // The local function captures parameters and cancellationToken, so it uses the
            // command's inputs whenever the library modal invokes it.
            async Task OpenFolder(object sender, FolderSelectedEventArgs args)
            {
                // The chosen folder's id and the typed element name come from the event args and
                // are applied to the new template below.
                Guid templateFolderOid = args.Folder.Oid;
                string name = args.ElementName;

                // A job that is already a ColorQuality is used as is; otherwise the element is
                // loaded through the data browser, and a result of another type becomes null.
                ColorQuality job = parameters.Job as ColorQuality ??
                                   await dataBrowserBizService.LoadElementAsync(parameters.Job, cancellationToken) as
                                       ColorQuality;
                // A load that gave no ColorQuality stops here, before any template is created.
                Check.ArgumentNullCheck(job, nameof(job), nameof(OnExecuteAsync));

                // A template is built from the job with three null arguments; folder and name are
                // then set on the result, so the user's choices replace whatever the factory
                // assigned.
                ColorQuality templateJob =
                    colorQualityFactory.CreateTemplateFromTemplate(job, null, null, null);

                templateJob.FolderOid = templateFolderOid;
                templateJob.Name = name;

                // Saving is awaited first, so the toast below is only shown after SaveAsync
                // completes without throwing; if the main view model is not a ColibriViewModel, no
                // toast appears.
                await colorQualityRepository.SaveAsync(templateJob, cancellationToken)
                    .ConfigureAwait(false);

                (parameters.MainViewModel as ColibriViewModel)?.CreateToastr(
                    LiteralsResx.SuccessfullySaved,
                    LiteralsResx.INFORMATION, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastSuccess);
            }
        }

        /// <summary>
        /// Carries the job, its folder type, the main view model, the menu link and a name
        /// suggestion; FileDownload and FileUpload are always null for this command.
        /// </summary>
        public class SaveColorQualityJobAsTemplateCommandParameters : IContextMenuParameters
        {
            public SaveColorQualityJobAsTemplateCommandParameters(IPreviewElement job, FolderType folderType,
                IMainViewModel mainViewModel, MenuLink menuLink, string nameSuggestion)
            {
                Job = job;
                FolderType = folderType;
                MainViewModel = mainViewModel;
                MenuLink = menuLink;
                NameSuggestion = nameSuggestion;
            }


            public IPreviewElement Job { get; }

            public IMainViewModel MainViewModel { get; }

            public FolderType FolderType { get; }
            public string NameSuggestion { get; }
            public MenuLink MenuLink { get; }
            public FileDownload FileDownload => null;
            public FileUpload FileUpload => null;
        }
    }
}

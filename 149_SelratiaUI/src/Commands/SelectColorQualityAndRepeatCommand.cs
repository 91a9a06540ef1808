/*
 * Main-menu command that lets the user pick a color quality from a library modal and then repeats
 * it through RepeatColorQualityCommand. OnExecuteAsync opens the modal, stores the returned modal
 * view model in a field and returns success. The selection callback does the remaining work. It
 * takes the first selected element, loads it fully and calls FixAndUpgrade on it. It then fetches
 * its folder and runs the repeat command with the loaded job, the main view model and the folder's
 * type class.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class SelectColorQualityAndRepeatCommand :
        BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        private readonly IWhiteLabelService whiteLabelService;
        private readonly ILibraryUiService libraryUiService;
        private readonly RepeatColorQualityCommand repeatColorQualityCommand;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IFolderRepository folderRepository;

        public SelectColorQualityAndRepeatCommand(IColibriLoggerSingleton logger,
            IWhiteLabelService whiteLabelService,
            ILibraryUiService libraryUiService,
            RepeatColorQualityCommand repeatColorQualityCommand,
            IDataBrowserBizService dataBrowserBizService,
            IObjectFactory objectFactory,
            IFolderRepository folderRepository)
            : base(logger, objectFactory)
        {
            this.whiteLabelService = whiteLabelService;
            this.libraryUiService = libraryUiService;
            this.repeatColorQualityCommand = repeatColorQualityCommand;
            this.dataBrowserBizService = dataBrowserBizService;
            this.folderRepository = folderRepository;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.SelectColorQualityAndRepeatCommand;

        /// <summary>
        /// The menu text comes from the white-label service, not a fixed literal.
        /// </summary>
        public override string DisplayName => whiteLabelService.SelectColorQualityAndRepeat();

        /// <summary>
        /// Set on each execution to the modal view model returned by the library service.
        /// </summary>
        private ModalViewModel? modalViewModel;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The callback forwards the event args and the parameters object, which the compiler
            // accepts as IMainViewModel; exceptions thrown in it surface from the callback, not
            // from this method.
            modalViewModel = await libraryUiService.SelectColorQualityFromModalLibraryAsync(
                parameters.CurrentViewModel,
                async (s, e) => { await OpenElementEventHandlerColorQuality(e, parameters, cancellationToken).ConfigureAwait(false);},
                cancelAction: null, cancellationToken: cancellationToken).ConfigureAwait(false);

            // Success is returned as soon as the modal call completes, without depending on the
            // selection callback.
            return new CommandResult(true, String.Empty);
        }

        private async Task OpenElementEventHandlerColorQuality(
            ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric,
            IMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Only the first selected element is used; an empty selection throws.
            IPreviewElement? libraryDataElement = elementSelectedEventArgsGeneric.Elements.FirstOrDefault();

            if (libraryDataElement is null)
            {
                throw new InvalidOperationException("Invalid element, only 'ColorQuality' allowed.");
            }

            // The element is loaded in full through the data browser; a result that is not a
            // ColorQuality becomes null and causes the exception below, which includes the
            // element's Oid.
            ColorQuality? fullyLoaded =
                (await dataBrowserBizService.LoadElementAsync(libraryDataElement, cancellationToken)
                    .ConfigureAwait(false)) as ColorQuality;

            if (fullyLoaded is null)
            {
                throw new InvalidOperationException($"Could not load element '{libraryDataElement.Oid}'.");
            }

            // Called on the loaded object before it is handed to the repeat command, so the
            // command receives it after this call.
            fullyLoaded.FixAndUpgrade();

            // A job with a null FolderOid is looked up with Guid.Empty instead; the folder's
            // FolderTypeClass is then passed on.
            Folder folder = await folderRepository.GetSingleAsync(
                fullyLoaded.FolderOid ?? Guid.Empty, cancellationToken);

            // The repeat command is awaited with the loaded job, the main view model, the folder
            // type class and a null last argument, using the same cancellation token.
            await repeatColorQualityCommand.ExecuteAsync(
                new RepeatColorQualityCommand.RepeatColorQualityCommandParameters(
                    fullyLoaded,
                    parameters, folder
                        .FolderTypeClass,
                    null), cancellationToken);
        }
    }
}

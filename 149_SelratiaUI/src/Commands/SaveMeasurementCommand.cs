/*
 * Context-menu command that saves a single job measurement as a standard in a library folder the
 * user picks. After a short pause it opens a folder-selection modal limited to Standard folders,
 * and a callback records the chosen folder. It then polls until the modal is no longer shown, and
 * saves the first measurement only if a folder was chosen. When that name already exists in the
 * folder, it pushes a rename dialog whose action re-checks the new name before saving. Otherwise
 * it saves straight away with percent amounts.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using Selratia.Ui.Main.Services;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using FluentValidation;
using Selratia.Domain.Events;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class SaveMeasurementCommand : BaseCommandAsyncWithBaseResult<SaveMeasurementCommand.SaveSampleCommandParameters>,
        IContextMenuCommand<SaveMeasurementCommand.SaveSampleCommandParameters>
    {
        private readonly IObjectFactory objectFactory;
        private readonly ILibraryUiService libraryUiService;
        private readonly SaveMeasurementCommandService saveMeasurementCommandService;
        private readonly WhiteLabelService whiteLabelService;

        public SaveMeasurementCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            ILibraryUiService libraryUiService,
            SaveMeasurementCommandService saveMeasurementCommandService,
            WhiteLabelService whiteLabelService)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
            this.libraryUiService = libraryUiService;
            this.saveMeasurementCommandService = saveMeasurementCommandService;
            this.whiteLabelService = whiteLabelService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.SaveMeasurementCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(SaveMeasurementCommand.SaveSampleCommandParameters parameters, CancellationToken cancellationToken)
        {
            // A cancellable 200 ms pause comes before the modal opens.
            await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), cancellationToken).ConfigureAwait(false);

            // Filled by the selection callback; it stays null if the callback never fires, and
            // then nothing is saved.
            FolderSelectedEventArgs? openFolderEventHandlerAsyncE = null;

            // The callback only stores the event args and completes at once; the save happens
            // after the modal has closed, not inside the callback.
            ModalViewModel modalViewModel = await libraryUiService.SelectFolderFromModalLibraryAsync(
                parameters.ColibriViewModel,
                (_, e) =>
                {
                    openFolderEventHandlerAsyncE = e;
                    return Task.CompletedTask;
                },
                [ FolderType.Standard ],
                cancelAction: null, cancellationToken: cancellationToken
            );

            // Polls every 10 ms until ShowModalDialog turns false; Task.Delay throws
            // TaskCanceledException when the token is cancelled, which ends the wait.
            while (modalViewModel.ShowModalDialog)
            {
                await Task.Delay(10, cancellationToken);
            }

            // Only the first measurement is saved, which matches CanExecute allowing exactly one.
            if (openFolderEventHandlerAsyncE is not null)
            {
                await OnFolderSelectedAsync(openFolderEventHandlerAsyncE,
                    parameters.JobMeasurement.First(),
                    parameters.ColibriViewModel,
                    cancellationToken);
            }

            return CommandResult.CreateSuccessCommandResult();
        }

        /// <summary>
        /// Needs a view model and exactly one measurement: two selected measurements give false,
        /// and so does a null list.
        /// </summary>
        public bool CanExecute(SaveSampleCommandParameters contextMenuParameters) =>
            contextMenuParameters.ColibriViewModel is not null &&
            contextMenuParameters.JobMeasurement is not null && contextMenuParameters.JobMeasurement.Count == 1;

        private async Task OnFolderSelectedAsync(FolderSelectedEventArgs e, JobMeasurement jobMeasurement,
            ColibriViewModel colibriViewModel,
            CancellationToken ct)
        {
            // A name clash in the chosen folder leads to a rename dialog; a free name is saved
            // directly in the else branch.
            if (await saveMeasurementCommandService.NameExistsInFolderAsync(jobMeasurement.Name, e.Folder.Oid,
                    ct))
            {
                // The rename dialog starts out holding the current name. It is pushed only when
                // the view model is a RamphastosViewModel whose Root provides a modal stack;
                // otherwise the null-conditional chain shows nothing and nothing is saved.
                ChangeNameViewModel changeNameViewModel = objectFactory.Create<ChangeNameViewModel>();
                changeNameViewModel.NameLabelText = LiteralsResx.NewName;
                changeNameViewModel.Name = jobMeasurement.Name;

                ((colibriViewModel as ObriLin.Core.RamphastosViewModel)
                        ?.Root as IModalStackProvider)
                ?.ModalStackViewModel.PushModalDialog(LiteralsResx.NAME_EXISTS_IN_FOLDER, changeNameViewModel,
                    LiteralsResx.RENAME, LiteralsResx.CANCEL, action: async () =>
                    {
                        // The measurement takes the typed name first, and the check and save below
                        // use that name.
                        jobMeasurement.Name = changeNameViewModel.Name;

                        // The new name is checked again because it can still clash; on a clash the
                        // code logs it, shows an error toast titled with the white-label module
                        // name, and returns false without saving.
                        if (await saveMeasurementCommandService.NameExistsInFolderAsync(jobMeasurement.Name, e.Folder.Oid,
                                ct))
                        {
                            Logger.ErrorFormat("New Name already exists {0}",
                                jobMeasurement.Name);
                            colibriViewModel.CreateToastr(LiteralsResx.NameAlreadyExists,
                                whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError);
                            return false;
                        }

                        // With a free name the measurement is saved to the chosen folder with
                        // percent amounts, and the action returns true.
                        await saveMeasurementCommandService.SaveSampleAsStandardAsync(jobMeasurement,
                            e.Folder.Oid,
                            AmountTypeEnum.Percent, ct);
                        return true;
                    },
                    cancelAction: () => true,
                    size: ModalDialogSize.Small);
            }
            else
            {
                // No clash: the measurement is saved under its existing name with percent amounts.
                await saveMeasurementCommandService.SaveSampleAsStandardAsync(jobMeasurement, e.Folder.Oid,
                    AmountTypeEnum.Percent, ct);
            }
        }


        public class SaveSampleCommandParameters : ContextMenuParameters
        {
            public SaveSampleCommandParameters(ColibriViewModel colibriViewModel,
                IList<JobMeasurement> jobMeasurement)
            {
                ColibriViewModel = colibriViewModel;
                JobMeasurement = jobMeasurement;
            }


            public ColibriViewModel ColibriViewModel { get; }

            public IList<JobMeasurement> JobMeasurement { get; }
        }
    }
}

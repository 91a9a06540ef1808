/*
 * Context-menu command that opens a large headless modal for averaging several job measurements.
 * CanExecute requires at least two measurements. OnExecuteAsync re-checks that, then finds the
 * modal stack through the main view model's root. It creates an AverageMeasurementsViewModel and
 * initializes it with the measurements and the color quality of the first measurement's job
 * sequence. It then pushes the view model onto the modal stack and returns success right after the
 * push.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.ViewModels;
using Selratia.Ui.Widgets.AverageMeasurements.ViewModels;
using ObriLin.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace Selratia.Ui.Commands
{
    public class SaveAveragedSampleCommand
        : BaseCommandAsyncWithBaseResult<SaveAveragedSampleCommand.Parameters>,
            IContextMenuCommand<SaveAveragedSampleCommand.Parameters>
    {
        private readonly IObjectFactory objectFactory;

        public SaveAveragedSampleCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public virtual bool CanExecute(Parameters parameters)
        {
            // A null parameters object or a null list gives false, and so does a single
            // measurement: Count 1 gives false, Count 2 gives true.
            return parameters?.JobMeasurementsToAverage != null && parameters.JobMeasurementsToAverage.Count > 1;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType
            .SaveAveragedSampleColibriCommand;


        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters,
            CancellationToken cancellationToken)
        {
            // Re-checking here keeps the indexing below off an empty or missing list; too few
            // measurements yield an unsuccessful result with the EMPTY literal instead of an
            // exception.
            if (CanExecute(parameters) is false)
            {
                return new CommandResult(false, LiteralsResx.EMPTY);
            }

            // Both pattern checks must pass: the view model must be a RamphastosViewModel whose
            // Root provides a modal stack, otherwise there is nowhere to push the dialog.
            if (parameters.MainViewModel is not RamphastosViewModel rootViewModel ||
                rootViewModel.Root is not IModalStackProvider modalStackProvider)
            {
                throw new InvalidOperationException();
            }

            // The first measurement's color quality is the base for the whole average; index 0 is
            // in range because CanExecute guaranteed at least two entries.
            ColorQuality jobBase = parameters.JobMeasurementsToAverage[0].JobSequence.ColorQuality;

            AverageMeasurementsViewModel averageMeasurementsViewModel =
                objectFactory.Create<AverageMeasurementsViewModel>();
            // Initialization is awaited before the push, so the dialog opens with its data already
            // set; the token is passed through.
            await averageMeasurementsViewModel.InitializeAsync(parameters.JobMeasurementsToAverage, jobBase,
                cancellationToken);

            modalStackProvider.ModalStackViewModel.PushHeadlessModalDialog(averageMeasurementsViewModel,
                ModalDialogSize.Large);

            return CommandResult.CreateSuccessCommandResult();
        }

        public class Parameters : ContextMenuParameters
        {
            public Parameters(IMainViewModel mainViewModel, IList<JobMeasurement> jobMeasurementsToAverage)
            {
                MainViewModel = mainViewModel;
                JobMeasurementsToAverage = jobMeasurementsToAverage;
            }

            public IMainViewModel MainViewModel { get; }

            public IList<JobMeasurement> JobMeasurementsToAverage { get; }
        }
    }
}

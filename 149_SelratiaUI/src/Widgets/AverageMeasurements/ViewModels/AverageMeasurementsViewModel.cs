/*
 * A modal dialog view model that averages several job measurements into one and saves the result,
 * either as a library standard or as a new sequence in the color quality job. InitializeAsync must
 * run first. It stores the measurements, the job and the cancellation token, then prepares the
 * attribute editor and the comparison view. UpdateOnChange rebuilds the per-measurement models and
 * the averaged spectra whenever the list changes, and the comparison view's removal event feeds
 * back into it. Both save commands share a single-slot semaphore, published as Saving, so only one
 * save runs at a time.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Main.Services;
using Selratia.Ui.Measurements;
using Selratia.Ui.Measurements.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Widgets.MeasurementAssignment;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;
using Selratia.Ui.Widgets.MeasurementsComparison;
using Selratia.Ui.Widgets.MeasurementsComparison.Models;
using Selratia.Ui.Widgets.MeasurementsComparison.ViewModels;
using ObriLin.Core.Commands;
using Selratia.Services;
using InputMeasurementModel = Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models.MeasurementModel;
using Selratia.Spectrometer.Abstractions;

namespace Selratia.Ui.Widgets.AverageMeasurements.ViewModels
{
    /// <summary>
    /// measurementsToAverage is both the input to averaging and the list that removals shrink.
    /// measurementModelToJobMeasurement links spectrum oids shown in the comparison view back to
    /// those job measurements.
    /// </summary>
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    [SuppressMessage("ReSharper", "ComplexTypeEquality")]
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class AverageMeasurementsViewModel : ColibriViewModel, IClosableModalDialogViewModel
    {
        /// <summary>
        /// Averaging needs at least two measurements. With fewer, both save commands show an error
        /// and stop, and HasNotEnoughMeasurements reports true.
        /// </summary>
        private const int MinimumNumberOfMeasurements = 2;
        private readonly IColibriLogger logger;
        private readonly IObjectFactory objectFactory;
        private readonly InputMeasurementModelConverter inputMeasurementModelConverter;
        private readonly AveragedMeasurementModelConverter averagedMeasurementModelConverter;
        private readonly MeasurementModelAverageCalculator measurementModelAverageCalculator;
        private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
        private readonly ILibraryUiService libraryUiService;
        private readonly ExtendedOverWhiteAndBlackModelConverter extendedOverWhiteAndBlackModelConverter;
        private readonly IJobSequenceFactory jobSequenceFactory;
        private readonly SaveMeasurementCommandService saveMeasurementCommandService;
        private readonly WhiteLabelService whiteLabelService;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly MeasurementEditableAttributesModelFactory measurementEditableAttributesModelFactory;
        /// <summary>
        /// These fields are set in InitializeAsync, not in the constructor. The token is reused by
        /// every later save call.
        /// </summary>
        private CancellationToken cancellationToken;
        private ColorQuality colorQuality;
        private JobMeasurement? associatedTargetMeasurement;
        private IList<JobMeasurement> measurementsToAverage;
        private bool needsOverBlackMeasurement;
        private StdIlluminantObserver illuminantObserver;
        /// <summary>
        /// Maps the oid of each over-white and each over-black spectrum model to the oid of its job
        /// measurement. It is replaced on every UpdateOnChange, so removals always resolve against
        /// the models currently displayed.
        /// </summary>
        private Dictionary<Guid, Guid> measurementModelToJobMeasurement;
        /// <summary>
        /// Latest averages from UpdateOnChange. GetAveragedJobMeasurement reads them when a save
        /// starts, so a save uses whatever list was current at that moment.
        /// </summary>
        private ISingleMeasurementModel? averagedOverWhiteMeasurementModel;
        private ISingleMeasurementModel? averagedOverBlackMeasurementModel;
        private MeasurementEditableAttributesModel measurementEditableAttributesModel;

        /// <summary>
        /// One slot: the first save command takes it and a second waits on WaitAsync until the
        /// first releases it in its finally block.
        /// </summary>
        private readonly SemaphoreSlim savingSemaphoreSlim = new SemaphoreSlim(SavingSemaphoreMaxCount, SavingSemaphoreMaxCount);
        private const int SavingSemaphoreMaxCount = 1;
        
        public AverageMeasurementsViewModel(
            IColibriLogger logger,
            MeasurementsComparisonViewModel measurementsComparisonViewModel,
            InputMeasurementModelConverter inputMeasurementModelConverter,
            AveragedMeasurementModelConverter averagedMeasurementModelConverter,
            MeasurementModelAverageCalculator measurementModelAverageCalculator,
            IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
            EditJobMeasurementViewModel editJobMeasurementViewModel,
            MeasurementEditableAttributesModelFactory measurementEditableAttributesModelFactory,
            ILibraryUiService libraryUiService,
            ExtendedOverWhiteAndBlackModelConverter extendedOverWhiteAndBlackModelConverter,
            IJobSequenceFactory jobSequenceFactory,
            WhiteLabelService whiteLabelService,
            IObjectFactory objectFactory,
            SaveMeasurementCommandService saveMeasurementCommandService,
            IColorQualityRepository colorQualityRepository)
        {
            WatchPropertyChanges = false;

            this.logger = logger;
            // Both child view models go through init-only setters into readonly backing fields
            // declared further down.
            MeasurementsComparisonViewModel = measurementsComparisonViewModel;
            this.inputMeasurementModelConverter = inputMeasurementModelConverter;
            this.averagedMeasurementModelConverter = averagedMeasurementModelConverter;
            this.measurementModelAverageCalculator = measurementModelAverageCalculator;
            this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
            EditJobMeasurementViewModel = editJobMeasurementViewModel;
            this.measurementEditableAttributesModelFactory = measurementEditableAttributesModelFactory;
            this.libraryUiService = libraryUiService;
            this.extendedOverWhiteAndBlackModelConverter = extendedOverWhiteAndBlackModelConverter;
            this.jobSequenceFactory = jobSequenceFactory;
            this.whiteLabelService = whiteLabelService;
            this.objectFactory = objectFactory;
            this.saveMeasurementCommandService = saveMeasurementCommandService;
            this.colorQualityRepository = colorQualityRepository;
        }

        /// <summary>
        /// Requires a non-empty list and a non-null color quality, both enforced by Check. The
        /// first measurement is the reference for the whole dialog. Example: with three
        /// measurements where only the first has an over-black part, needsOverBlackMeasurement is
        /// still true for the comparison view.
        /// </summary>
        public async Task InitializeAsync(IList<JobMeasurement> aListOfMeasurementsToAverage, 
            ColorQuality aColorQuality,
            CancellationToken aCancellationToken)
        {
            Check.ArgumentListIsNotNullOrEmpty(aListOfMeasurementsToAverage, nameof(aListOfMeasurementsToAverage), nameof(InitializeAsync));
            Check.ArgumentNullCheck(aColorQuality, nameof(aColorQuality), nameof(InitializeAsync));

            this.measurementsToAverage = aListOfMeasurementsToAverage;
            this.colorQuality = aColorQuality;
            this.cancellationToken = aCancellationToken;
            this.illuminantObserver = StdIlluminantObserver.TryFromIllAndObs(this.colorQuality.DefaultCondition.StdIlluminant, this.colorQuality.DefaultCondition.StdObserver);

            var referenceMeasurement = measurementsToAverage.First();
            this.needsOverBlackMeasurement = referenceMeasurement.HasOverBlackMeasurement;
            var measurementId         = referenceMeasurement.Id;
            // Looks up the target measurement with the same Id as the reference. This entry seeds
            // the editable attributes and is the id passed when building the averaged job
            // measurement.
            this.associatedTargetMeasurement = 
                colorQuality.Target.Measurements.FirstOrDefault(t => t.Id == measurementId);
            
            // The name counts as mandatory unless the template data says otherwise, including when
            // settings or template data are missing. The editor is set up before the comparison
            // view, whose initialization runs the first UpdateOnChange.
            await InitializeEditJobMeasurementViewModel(colorQuality.Settings?.TemplateData?.MeasurementNameMandatory ?? true);
            InitializeMeasurementsComparisonViewModel();
        }

        private void InitializeMeasurementsComparisonViewModel()
        {
            MeasurementsComparisonViewModel.Initialize(needsOverBlackMeasurement,
                                                       false,
                                                       true,
                                                       new Dictionary<int, List<MeasurementPointModel>>(),
                                                       new List<ImageModel>(),
                                                       -1);
            // Subscribed here and unsubscribed in Dispose, before the children are disposed.
            this.measurementsComparisonViewModel.MeasurementsMustBeRemoved += this.RemoveMeasurementsEvent;
            UpdateOnChange();
        }

        private async Task InitializeEditJobMeasurementViewModel(bool isMeasurementNameMandatory)
        {
            // The editor is given this model, and the same instance is later read for the name
            // check and folded into the averaged measurement. What the user types therefore
            // reaches the saved result.
            measurementEditableAttributesModel = await this.measurementEditableAttributesModelFactory.CreateAsync(
                colorQuality.MeasurementShouldHaveThickness(associatedTargetMeasurement!),
                associatedTargetMeasurement!,
                cancellationToken);
            EditJobMeasurementViewModel.Initialize(measurementEditableAttributesModel, isMeasurementNameMandatory);
        }

        public bool ModalModeActive => true;
        public MeasurementsComparisonViewModel MeasurementsComparisonViewModel
        {
            get => measurementsComparisonViewModel!;
            private init => SetValue(ref measurementsComparisonViewModel, value);
        }
        public EditJobMeasurementViewModel EditJobMeasurementViewModel
        {
            get => editJobMeasurementViewModel;
            private init => SetValue(ref editJobMeasurementViewModel, value);
        }
        
        private readonly EditJobMeasurementViewModel editJobMeasurementViewModel;
        private readonly MeasurementsComparisonViewModel measurementsComparisonViewModel;

        /// <summary>
        /// Also true before InitializeAsync, while the list is still null. UpdateOnChange raises
        /// the change notification for this property after each rebuild.
        /// </summary>
        public bool HasNotEnoughMeasurements => this.measurementsToAverage == null || measurementsToAverage.Count < MinimumNumberOfMeasurements;

        public void Dispose()
        {
            measurementsComparisonViewModel.MeasurementsMustBeRemoved -= this.RemoveMeasurementsEvent;
            measurementsComparisonViewModel.Dispose();
            editJobMeasurementViewModel.Dispose();
        }
        
        private void UpdateOnChange()
        {
            // id of each measurement model is not permanent and changes for each execution of this method
            // we keep a relationship AveragedMeasurementModel's oid to the meaning oid of the job measurement
            this.measurementModelToJobMeasurement = new Dictionary<Guid, Guid>();
            
            // overWhiteAndBlackModels keeps one converted model per job measurement.
            // allMeasurementModels collects only the over-white input models, and
            // overBlackMeasurementModels collects the over-black ones.
            var overWhiteAndBlackModels = new List<IOverWhiteAndBlackModel>();
            var allMeasurementModels = new List<InputMeasurementModel>();
            var overBlackMeasurementModels = new List<InputMeasurementModel>();

            // A single counter numbers over-white and over-black models together in creation
            // order. Example: measurement A with over-black and B without gives A-white 0, A-black
            // 1, B-white 2.
            var measurementNumber = 0;
            foreach (var jobMeasurement in measurementsToAverage)
            {
                var overWhiteAndBlackModel = this.overWhiteAndBlackModelConverter.ConvertToOverWhiteAndBlackModel(jobMeasurement);
                overWhiteAndBlackModels.Add(overWhiteAndBlackModel);

                var overWhiteMeasurementModel = InputMeasurementModel.CreateOverWhiteMeasurementModel(measurementNumber++);
                
                overWhiteMeasurementModel.AffectMeasure(overWhiteAndBlackModel.OverWhiteModel.Oid, overWhiteAndBlackModel.OverWhiteModel, jobMeasurement.ColorPreview);
                measurementModelToJobMeasurement[overWhiteAndBlackModel.OverWhiteModel.Oid] = jobMeasurement.Oid;
                
                allMeasurementModels.Add(overWhiteMeasurementModel);

                // Measurements without an over-black part add nothing to the over-black list or
                // the map.
                if (!overWhiteAndBlackModel.HasOverBlackMeasurement)
                    continue;

                var overBlackMeasurementModel = InputMeasurementModel.CreateOverBlackMeasurementModel(measurementNumber++);
                
                // Over-black models get an empty color preview; only the over-white model shows
                // the measurement's preview.
                overBlackMeasurementModel.AffectMeasure(overWhiteAndBlackModel.OverBlackModel.Oid, overWhiteAndBlackModel.OverBlackModel, string.Empty);
                measurementModelToJobMeasurement[overWhiteAndBlackModel.OverBlackModel.Oid] = jobMeasurement.Oid;
                
                overBlackMeasurementModels.Add(overBlackMeasurementModel);
            }
            
            // White and black are averaged separately. In the A/B example, white averages two
            // spectra and black averages only A's.
            averagedOverWhiteMeasurementModel = measurementModelAverageCalculator.GetAveragedSpectrumFrom(allMeasurementModels);
            averagedOverBlackMeasurementModel = measurementModelAverageCalculator.GetAveragedSpectrumFrom(overBlackMeasurementModels);
            // The band-pass state comes from the averaged over-black model. It falls back to the
            // enum default when there is no over-black average or it has no facts condition.
            var bandPassCorrectedState = averagedOverBlackMeasurementModel?.FactsCondition?.BandpassCorrectedState ?? default;
            // Besides the averaged models, this returns the white standard Lab, which the
            // per-measurement input models below are computed against.
            var averagedMeasurementModels = averagedMeasurementModelConverter.GetAverageMeasurementModelsFrom(
                illuminantObserver,
                averagedOverWhiteMeasurementModel?.GetDefaultSpectrum(),
                averagedOverWhiteMeasurementModel?.Gloss,
                averagedOverBlackMeasurementModel?.GetDefaultSpectrum(),
                bandPassCorrectedState.ConvertToSpectrometer(),
                out var whiteStandardLab);

            // Lists every over-white model first, then the over-black ones. In the A/B example
            // that is A-white, B-white, A-black, unlike the interleaved numbering above.
            var allMeasurementModelsAssigned = overWhiteAndBlackModels.Select(o => o.OverWhiteModel).ToList();
            allMeasurementModelsAssigned.AddRange(overWhiteAndBlackModels.Where(o => o.HasOverBlackMeasurement).Select(o => o.OverBlackModel));
            var inputMeasurementModels = inputMeasurementModelConverter.GetMeasurementAveragingModelsFromAssignedMeasurements(illuminantObserver, whiteStandardLab, allMeasurementModels,
                this.needsOverBlackMeasurement, overBlackMeasurementModels, allMeasurementModelsAssigned);

            // The comparison view receives the freshly built per-measurement models alongside the
            // averaged models.
            MeasurementsComparisonViewModel.Update(inputMeasurementModels,
                                                   averagedMeasurementModels);
            OnPropertyChanged(nameof(HasNotEnoughMeasurements));
        }

        /// <summary>
        /// The event carries spectrum model oids, resolved to job measurements through the current
        /// map. Because a measurement's white and black oids map to the same job oid, choosing
        /// either one targets the whole measurement. A missing or empty list is only logged.
        /// </summary>
        private void RemoveMeasurementsEvent(object? sender, MeasurementsListEventArgs measurementsListEventArgs)
        {
            if (measurementsListEventArgs?.Measurements == null || !measurementsListEventArgs.Measurements.Any())
            {
                logger.Error("empty list");
                return;
            }

            foreach (var measurementToRemove in measurementsListEventArgs.Measurements)
            {
                // The Dictionary indexer throws KeyNotFoundException for an oid that is not in the
                // current map.
                var jobMeasurementOid = measurementModelToJobMeasurement[measurementToRemove];
                var measurementToDelete = measurementsToAverage.FirstOrDefault(m => m.Oid == jobMeasurementOid);
                if (measurementToDelete == null)
                {
                    logger.ErrorFormat("element to remove not found {0}", jobMeasurementOid);
                }

                measurementsToAverage.Remove(measurementToDelete);
            }

            // Dropping below two measurements only shows an info toast. The view is still rebuilt
            // with what remains, and the save commands then refuse to run.
            if (this.measurementsToAverage.Count < MinimumNumberOfMeasurements)
            {
                CreateToastrInfo(LiteralsResx.NotEnoughMeasurements);
            }
            UpdateOnChange();
            
        }

        /// <summary>
        /// Combines the averaged spectra with the edited attributes. The converter is given the
        /// target measurement's id and all the target's measurements.
        /// </summary>
        private JobMeasurement GetAveragedJobMeasurement()
        {
            var model = new ExtendedOverWhiteAndBlackModel(averagedOverWhiteMeasurementModel!, averagedOverBlackMeasurementModel, measurementEditableAttributesModel);
            
            return extendedOverWhiteAndBlackModelConverter.GetOverWhiteAndOverBlackJobMeasurement(associatedTargetMeasurement!.Id, colorQuality.Target.Measurements, model);
        }
        
        /// <summary>
        /// True while a save holds the semaphore slot; each command raises change notification for
        /// it on entry and after release.
        /// </summary>
        public bool Saving => this.savingSemaphoreSlim.CurrentCount < SavingSemaphoreMaxCount;
        
        /// <summary>
        /// Count and name are checked before the semaphore, so rejected attempts never block. If
        /// the token is cancelled while waiting, WaitAsync throws before the try block, so nothing
        /// is released that was not taken.
        /// </summary>
        [RamphastosCommand]
        public async Task SaveAsStandardCommand()
        {
            if (measurementsToAverage.Count < MinimumNumberOfMeasurements)
            {
                logger.Error("cannot execute SaveAsStandardCommand: not enough measurements");
                CreateToastrError(LiteralsResx.NotEnoughMeasurements);
                return;
            }

            if (string.IsNullOrWhiteSpace(measurementEditableAttributesModel.Name)) 
            {
                logger.Error("cannot execute SaveAsStandardCommand: no name");
                CreateToastrError(LiteralsResx.NameMustBeFilled);
                return;
            }

            await this.savingSemaphoreSlim.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                OnPropertyChanged(nameof(Saving));

                var averagedJobMeasurement = GetAveragedJobMeasurement(); // must be enclosed in semaphore
                
                // Only Standard folders are offered. The averaged measurement built above is
                // captured, and the callback saves it into the chosen folder.
                await libraryUiService.SelectFolderFromModalLibraryAsync(
                     this,
                     async (_, args) => await OnFolderSelectedAsync(args, averagedJobMeasurement, cancellationToken),
                     [FolderType.Standard],
                     null,
                     cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(SaveAsStandardCommand));
            }
            finally
            {
                this.savingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Saving));
            }
        }

        /// <summary>
        /// A free name is saved directly, with no toast. A taken name opens a rename dialog
        /// prefilled with the current name. Nothing is pushed if Root does not provide a modal
        /// stack.
        /// </summary>
        private async Task OnFolderSelectedAsync(FolderSelectedEventArgs e, JobMeasurement jobMeasurement, CancellationToken ct)
        {
            if (await saveMeasurementCommandService.NameExistsInFolderAsync(jobMeasurement.Name, e.Folder.Oid, ct))
            {
                var changeNameViewModel = objectFactory.Create<ChangeNameViewModel>();
                changeNameViewModel.NameLabelText = LiteralsResx.NewName;
                changeNameViewModel.Name = jobMeasurement.Name;

                (Root as IModalStackProvider)?.ModalStackViewModel.PushModalDialog(
                    LiteralsResx.NAME_EXISTS_IN_FOLDER,
                    changeNameViewModel,
                    LiteralsResx.RENAME,
                    LiteralsResx.CANCEL,
                    async () =>
                    {
                        // The new name is written into the measurement before it is checked.
                        // Returning false reports a repeated clash; returning true follows a
                        // successful save, while the cancel callback also returns true.
                        jobMeasurement.Name = changeNameViewModel.Name;
                        if (await saveMeasurementCommandService.NameExistsInFolderAsync(jobMeasurement.Name, e.Folder.Oid, ct))
                        {
                            logger.ErrorFormat("New Name already exists {0}", jobMeasurement.Name);
                            CreateToastrError(LiteralsResx.NameAlreadyExists);
                            return false;
                        }

                        await saveMeasurementCommandService.SaveSampleAsStandardAsync(jobMeasurement, e.Folder.Oid, AmountTypeEnum.Scan, ct);

                        CreateToastrInfo(LiteralsResx.SuccessfullySaved);
                        return true;
                    },
                    () => true,
                    ModalDialogSize.Small
                );
            }
            else
            {
                await saveMeasurementCommandService.SaveSampleAsStandardAsync(jobMeasurement, e.Folder.Oid, AmountTypeEnum.Scan, ct);
            }
        }

        /// <summary>
        /// Runs the same guards and uses the same semaphore as SaveAsStandardCommand, but appends
        /// the averaged measurement to the job as a new sequence instead of filing it in the
        /// library.
        /// </summary>
        [RamphastosCommand]
        public async Task AddToJobCommand()
        {
            if (measurementsToAverage.Count < MinimumNumberOfMeasurements)
            {
                logger.Error("cannot execute AddToJobCommand: not enough measurements");
                CreateToastrError(LiteralsResx.NotEnoughMeasurements);
                return;
            }

            if (string.IsNullOrWhiteSpace(measurementEditableAttributesModel.Name)) 
            {
                logger.Error("cannot execute AddToJobCommand: no name");
                CreateToastrError(LiteralsResx.NameMustBeFilled);
                return;
            }
            
            await this.savingSemaphoreSlim.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                OnPropertyChanged(nameof(Saving));

                var averagedJobMeasurement = GetAveragedJobMeasurement(); // must be enclosed in semaphore
                // The new sequence copies the last sequence's metadata and state, using the
                // default when the state is null. It also takes the job type and default
                // condition, and holds only the averaged measurement.
                var lastSequence = colorQuality.LastSequence;
                var sequence = jobSequenceFactory.CreateSequence(colorQuality.JobTypeEnum,
                                                                 lastSequence.GetMetaDataAs<AbstractJobSequenceMetaData>(),
                                                                 new List<JobMeasurement>
                                                                 {
                                                                     averagedJobMeasurement
                                                                 },
                                                                 colorQuality.DefaultCondition,
                                                                 lastSequence.State.GetValueOrDefault());
                colorQuality.AddNewSequences(colorQualityRepository, new List<JobSequence>{ sequence });

                // Raised with the new sequence's oid after it has been added through the
                // repository.
                colorQuality.RaiseSequenceChangedEvent(new SelectedJobSequenceChangedEventArgs(sequence.Oid)); 
                
                CreateToastrInfo(LiteralsResx.SuccessfullyAdded);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(AddToJobCommand));
            }
            finally
            {
                this.savingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Saving));
            }
        }

        [RamphastosCommand]
        public void CloseCommand()
        {
            OnClose();
        }
        /// <summary>
        /// Both toast helpers use the Information toastr type and the module name from
        /// whiteLabelService; they differ only in the message type.
        /// </summary>
        private void CreateToastrInfo(string message)
        {
            CreateToastr(message, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastInfo);
        }
        
        private void CreateToastrError(string message)
        {
            CreateToastr(message, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastError);
        }

        /// <summary>
        /// Raised by CloseCommand; with no subscriber, OnClose does nothing.
        /// </summary>
        public event Action? Close;
        private void OnClose() => Close?.Invoke();
    }
}

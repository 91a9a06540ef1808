/*
 * Runs a modal dialog in which incoming measurements are averaged per target and each average is
 * assigned to its target. Initialize clears any earlier state and builds four kinds of per-target
 * state that share the target's position as index: a target tile, an averaging child view model,
 * an optional edit view model and an entry in the assignment dictionary. Received measurements go
 * to the selected averaging child. Its MeasurementValuesHaveChanged event either stores the
 * child's average under the selected index or removes that entry. Once every target holds an
 * average, OnAllMeasurementsAssigned is raised. AreMeasurementsValid checks the editable
 * attributes of assigned targets with FluentValidation.
 */
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.Measurements.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using Selratia.Ui.Widgets.MeasurementsAveraging.ViewModels;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selratia.Ui.Widgets.MeasurementAssignment.ViewModels
{
    /// <summary>
    /// Keeps overWhiteAndBlackModelTargets, TargetMeasurements, measurementsAveragingViewModels and
    /// editJobMeasurementViewModels the same length and in the same order, so one index addresses
    /// the same target in all of them.
    /// </summary>
    public class AveragingMeasurementAssignmentViewModel : ColibriViewModel,
        IModalMeasurementsAssignedDialogViewModel, IModalDialogViewModel, IDisposable
    {
        // Services
        private readonly IColibriLogger logger;
        private readonly IUserState userState;
        private readonly IObjectFactory objectFactory;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IWhiteLabelService whiteLabelService;

        /// <summary>
        /// Built in Initialize from the name-mandatory flag, so it is null until Initialize runs.
        /// </summary>
        private IValidator<EditJobMeasurementViewModel> editJobMeasurementValidationRules;

        private bool averagingEnabled;
        private bool allOverWhiteMeasurementsFirst;
        /// <summary>
        /// Minimum and maximum are forwarded to each averaging child, but only for targets that
        /// have no entry in pointsDict.
        /// </summary>
        private int minimumNumberOfMeasurements;
        private int? maximumNumberOfMeasurements;
        /// <summary>
        /// Initialize sets this back to true whenever its nullable flag is null.
        /// </summary>
        private bool automaticallyCloseDialogWhenAllMeasurementsAreAssigned = true;


        // Facade / model converter
        private IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;


        // Facts condition
        private IFactsCondition factsCondition;


        // ViewModel
        private MeasurementsAveragingViewModel selectedMeasurementsAveragingViewModel;
        private List<MeasurementsAveragingViewModel> measurementsAveragingViewModels;
        private List<TargetMeasurementModel> targetMeasurements;

        /// <summary>
        /// The targets as passed to Initialize; their count is what AllMeasurementsAssigned
        /// compares against.
        /// </summary>
        private readonly List<IOverWhiteAndBlackModel> overWhiteAndBlackModelTargets;
        /// <summary>
        /// Keyed by target index; a key exists only while that target holds an average with enough
        /// valid measurements.
        /// </summary>
        public readonly Dictionary<int, IExtendedOverWhiteAndBlackModel> AveragedOverWhiteAndBlackModelAssignedToTargets;

        /// <summary>
        /// When false, SelectTarget never sets SelectedEditJobMeasurementViewModel, so it stays
        /// null after Reset.
        /// </summary>
        private bool displayMeasurementPropertyWindowFlag;

        // Observer
        private StdIlluminantObserver illuminantObserver;
        /// <summary>
        /// May hold null entries for targets without editable attributes; the nulls keep the list
        /// aligned with the target indices.
        /// </summary>
        private readonly List<EditJobMeasurementViewModel> editJobMeasurementViewModels;
        private EditJobMeasurementViewModel selectedEditJobMeasurementViewModel;
        private bool editMode;

        /// <summary>
        /// Maps a target index to its measurement points; a target with points gets its minimum and
        /// maximum measurement count fixed to the number of points.
        /// </summary>
        private Dictionary<int, List<MeasurementPointModel>> pointsDict;
        private List<ImageModel> imageModels;

        /// <summary>
        /// Creates empty collections up front so that Reset, which Initialize calls first, has
        /// lists to clear.
        /// </summary>
        public AveragingMeasurementAssignmentViewModel(IObjectFactory objectFactory,
            IUserState userState,
            IColibriLogger logger,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IWhiteLabelService whiteLabelService)
        {
            this.logger = logger;
            this.userState = userState;
            this.objectFactory = objectFactory;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.whiteLabelService = whiteLabelService;
            overWhiteAndBlackModelTargets = new List<IOverWhiteAndBlackModel>();
            AveragedOverWhiteAndBlackModelAssignedToTargets = new Dictionary<int, IExtendedOverWhiteAndBlackModel>();

            TargetMeasurements = new List<TargetMeasurementModel>();

            measurementsAveragingViewModels = new List<MeasurementsAveragingViewModel>();
            editJobMeasurementViewModels = new List<EditJobMeasurementViewModel>();
            pointsDict = new Dictionary<int, List<MeasurementPointModel>>();
            imageModels = new List<ImageModel>();
        }

        /// <summary>
        /// The order of steps matters. Targets must be added before the two Set methods iterate
        /// them. pointsDict and imageModels must be assigned before
        /// SetMeasurementsAveragingViewModels reads them. The edit view models must exist before
        /// earlier averages are replayed, because the replay reads them by index.
        /// </summary>
        public void Initialize(bool anAveragingEnabledFlag,
            bool anAllOverWhiteMeasurementsFirst,
            int aMinimumNumberOfMeasurements,
            int? aMaximumNumberOfMeasurements,
            bool? anAutomaticallyCloseDialogWhenAllMeasurementsAreAssignedFlag,
            IEnumerable<IOverWhiteAndBlackModel> newTargetMeasurements,
            Dictionary<int, IOverWhiteAndBlackModel> newAveragedOverWhiteAndBlackModelAssignedToTargets,
            StdIlluminantObserver anIlluminantObserver,
            IOverWhiteAndBlackModelConverter aOverWhiteAndBlackModelConverter,
            IFactsCondition aFactsCondition,
            bool aDisplayMeasurementPropertyWindowFlag,
            List<MeasurementEditableAttributesModel> averagedMeasurementEditableAttributesModels,
            bool isMeasurementNameMandatory,
            int? targetToSelect,
            Dictionary<int, List<MeasurementPointModel>> aPointsDict,
            List<ImageModel> aImageModels)
        {
            // Unsubscribes and disposes the averaging children from any earlier use and empties
            // all per-target lists, so the same instance can be initialized again.
            Reset();
            averagingEnabled = anAveragingEnabledFlag;
            allOverWhiteMeasurementsFirst = anAllOverWhiteMeasurementsFirst;
            minimumNumberOfMeasurements = aMinimumNumberOfMeasurements;
            maximumNumberOfMeasurements = aMaximumNumberOfMeasurements;
            AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned =
                anAutomaticallyCloseDialogWhenAllMeasurementsAreAssignedFlag ?? true;
            overWhiteAndBlackModelConverter = aOverWhiteAndBlackModelConverter;
            factsCondition = aFactsCondition;
            illuminantObserver = anIlluminantObserver;

            // From this point the number of targets fixes the size of every per-target list built
            // below.
            overWhiteAndBlackModelTargets.AddRange(newTargetMeasurements);
            editJobMeasurementValidationRules = new EditJobMeasurementViewModelValidator(isMeasurementNameMandatory);

            SetTargetMeasurements(aPointsDict);
            pointsDict = aPointsDict;
            imageModels = aImageModels;
            displayMeasurementPropertyWindowFlag = aDisplayMeasurementPropertyWindowFlag;
            SetMeasurementsAveragingViewModels(averagedMeasurementEditableAttributesModels, isMeasurementNameMandatory);

            // Replays averages that were assigned earlier, and each one refreshes its target tile.
            // Keys must be valid target indices or the indexed lookups throw.
            // OnAllMeasurementsAssigned is not raised here, because only
            // AssignAverageMeasureToSelectedTarget raises it.
            if (newAveragedOverWhiteAndBlackModelAssignedToTargets != null &&
                newAveragedOverWhiteAndBlackModelAssignedToTargets.Any())
            {
                foreach (var keyValuePair in newAveragedOverWhiteAndBlackModelAssignedToTargets)
                {
                    AssignAverageMeasureToTarget(keyValuePair.Key, keyValuePair.Value);
                }
            }

            // A null target defaults to the first one. After Reset, SelectedIndex is -1, so any
            // in-range index is selected; with no targets the call only logs.
            SelectTarget(targetToSelect ?? 0);
        }

        #region IModal overrides
        public bool ModalModeActive => true;

        public bool AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned
        {
            get { return automaticallyCloseDialogWhenAllMeasurementsAreAssigned; }
            private set { automaticallyCloseDialogWhenAllMeasurementsAreAssigned = value; }
        }
        public event MeasurementsAssignedEventHandler OnAllMeasurementsAssigned;
        #endregion IModal overrides

        public MeasurementsAveragingViewModel SelectedMeasurementsAveragingViewModel
        {
            get => selectedMeasurementsAveragingViewModel;
            private set => SetValue(ref selectedMeasurementsAveragingViewModel, value);
        }

        public List<TargetMeasurementModel> TargetMeasurements
        {
            get { return targetMeasurements; }
            private set
            {
                SetValue(ref targetMeasurements, value);
            }
        }

        public bool EditMode
        {
            get => editMode;
            set => SetValue(ref editMode, value);
        }

        /// <summary>
        /// The target picker is shown only for two or more targets; a null list compares as false.
        /// </summary>
        public bool ShowTargetAssignment => TargetMeasurements?.Count > 1;

        /// <summary>
        /// Only the first sample in the list is converted, using the facts condition from
        /// Initialize, so an empty list throws. The handled flag reported back is whatever the
        /// selected averaging child returns.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<Selratia.Domain.DbEntities.SampleAggregate.AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            ISingleMeasurementModel newOverWhiteAndBlackModel = overWhiteAndBlackModelConverter?.Convert(sampleList[0], factsCondition);
            bool measurementHandled = Add(newOverWhiteAndBlackModel);

            return new MeasurementReceivedHandler
            {
                MeasurementWasHandled = measurementHandled,
                ResponsibleObjectType = this.GetType()
            };
        }

        /// <summary>
        /// Requires a selected averaging child; before Initialize has selected a target the
        /// property is null.
        /// </summary>
        public bool Add(ISingleMeasurementModel singleMeasurementModel)
        {
            return SelectedMeasurementsAveragingViewModel.AssignMeasurements(singleMeasurementModel);
        }

        /// <summary>
        /// TargetMeasurements is cleared in place and not replaced, so its setter raises no change
        /// notification here.
        /// </summary>
        public void Reset()
        {
            ClearOverWhiteOverBlackModelTargets();
            ClearAveragedOverWhiteAndBlackModelAssignedToTargets();
            ClearTargetMeasurements();
            ClearMeasurementsAveragingViewModels();
            ClearEditJobMeasurementViewModels();
            SelectedMeasurementsAveragingViewModel = null;
            SelectedEditJobMeasurementViewModel = null;
            EditMode = false;
        }

        /// <summary>
        /// Only the averaging children are unsubscribed and disposed; the other collections are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            ClearMeasurementsAveragingViewModels();
        }

        /// <summary>
        /// Only targets that hold an average and have an edit view model are validated. Each
        /// failing target adds a block headed by the measurement literal and its index. For
        /// example, if targets 0 and 2 fail, the message holds two blocks separated by a blank
        /// line.
        /// </summary>
        public bool AreMeasurementsValid(out string message)
        {
            var errorMessages = new StringBuilder();
            bool valid = true;

            for (int i = 0; i < editJobMeasurementViewModels.Count; i++)
            {
                if (AveragedOverWhiteAndBlackModelAssignedToTargets.ContainsKey(i) && editJobMeasurementViewModels[i] is not null)
                {
                    var validationResult = editJobMeasurementValidationRules.Validate(editJobMeasurementViewModels.ElementAt(i));
                    if (!validationResult.IsValid)
                    {
                        valid = false;

                        errorMessages.AppendLine();
                        errorMessages.AppendLine($"{LiteralsResx.MEASUREMENT} {i}:");
                        errorMessages.AppendLine(string.Join(Environment.NewLine, validationResult.Errors.Select(x => x.ErrorMessage)));
                    }
                }
            }

            // Trim removes the blank line that the first failing block appends before its heading.
            message = valid ? string.Empty : errorMessages.ToString().Trim();

            return valid;
        }

        /// <summary>
        /// Keys are target indices, so equal counts mean every target has an entry. For example,
        /// with 3 targets and keys {0, 2} the result is false.
        /// </summary>
        public bool AllMeasurementsAssigned => AveragedOverWhiteAndBlackModelAssignedToTargets.Count == overWhiteAndBlackModelTargets.Count;

        private void OnMeasurementValuesChange(object sender)
        {
            // The average is always stored under the selected index, so a change reported by any
            // other child is only logged and not applied.
            if (sender == SelectedMeasurementsAveragingViewModel)
            {
                AssignAverageMeasureToSelectedTarget();
            }
            else
            {
                logger.ErrorFormat(" OnMeasurementValuesChange Wrong sender({0}): not SelectedMeasurementsAveragingViewModel", sender);
            }
        }

        /// <summary>
        /// If the selected child drops below enough valid measurements, the target's earlier
        /// average is removed, so a target never keeps a stale average. While all targets stay
        /// assigned, the event is raised again after each qualifying change.
        /// </summary>
        private void AssignAverageMeasureToSelectedTarget()
        {
            var index = SelectedIndex;
            if (measurementsAveragingViewModels.Count > index && 0 <= index)
            {
                if (SelectedMeasurementsAveragingViewModel.HasEnoughValidMeasurementsToAverage)
                {
                    AssignAverageMeasureToTarget(index, SelectedMeasurementsAveragingViewModel.GetAveragedOverWhiteAndBlackModel());
                    if (AllMeasurementsAssigned)
                    {
                        OnAllMeasurementsAssigned?.Invoke(new MeasurementsAssignedEventArgs());
                    }
                }
                else
                {
                    UnassignMeasurement(index);
                }
            }
            else
            {
                logger.ErrorFormat("AssignAverageMeasureToSelectedTarget: wrong selected index ({0})", index);
            }
        }

        /// <summary>
        /// Wraps the average together with that target's editable attributes (null when it has
        /// none) and replaces any earlier entry. The target tile gets a fresh colour preview with a
        /// tooltip made of the measurement literal and the index. The explicit notification is
        /// needed because the list instance itself does not change.
        /// </summary>
        private void AssignAverageMeasureToTarget(int index, IOverWhiteAndBlackModel averageOverWhiteAndBlackModel)
        {
            MeasurementEditableAttributesModel measurementEditableAttributesModel = editJobMeasurementViewModels[index]?.MeasurementEditableAttributesModel;

            var averagedMeasurementModel = new ExtendedOverWhiteAndBlackModel(averageOverWhiteAndBlackModel.OverWhiteModel, averageOverWhiteAndBlackModel.OverBlackModel, measurementEditableAttributesModel);
            AveragedOverWhiteAndBlackModelAssignedToTargets[index] = averagedMeasurementModel;

            TargetMeasurementModel.OverWhiteAndBlackMeasurementModel model =
                             CreateTargetOverWhiteAndBlackMeasurementModelFrom(averageOverWhiteAndBlackModel,
                             LiteralsResx.MEASUREMENT + " " + index.ToString());

            TargetMeasurements[index].AssignedMeasurement = model;

            OnPropertyChanged(nameof(TargetMeasurements));
        }

        private void UnassignMeasurement(int index)
        {
            // The range is only logged; the removal and the tile reset below still run with the
            // same index.
            if (measurementsAveragingViewModels.Count <= index || 0 > index)
            {
                logger.ErrorFormat("UnassignMeasurement: wrong index ({0})", index);
            }

            // Removing a key that is absent does nothing, so unassigning an unassigned target is
            // harmless for the dictionary.
            AveragedOverWhiteAndBlackModelAssignedToTargets.Remove(index);

            TargetMeasurements[index].AssignedMeasurement = null;
            OnPropertyChanged(nameof(TargetMeasurements));
        }

        private void DeselectAll()
        {
            foreach (var targetMeasurement in TargetMeasurements)
            {
                targetMeasurement.IsSelected = false;
            }
        }

        /// <summary>
        /// Returns the first tile flagged as selected, or -1 when none is; SelectTarget keeps at
        /// most one flag set by calling DeselectAll first.
        /// </summary>
        private int SelectedIndex
        {
            get
            {
                for (int i = 0; i < TargetMeasurements.Count; i++)
                {
                    if (TargetMeasurements[i].IsSelected)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        private void SelectTarget(int index)
        {
            // Selecting the already selected target, or an index out of range, changes nothing and
            // is logged as an error.
            if (measurementsAveragingViewModels.Count > index && 0 <= index && SelectedIndex != index)
            {
                DeselectAll();

                // The comparison widget shown comes from the user's settings and falls back to 0
                // when none are stored.
                measurementsAveragingViewModels[index].MeasurementsComparisonViewModel.SelectedWidgetId = userState.UiSettings?.AverageMeasuringWidgetId ?? 0;

                SelectedMeasurementsAveragingViewModel = measurementsAveragingViewModels[index];

                if (displayMeasurementPropertyWindowFlag)
                {
                    SelectedEditJobMeasurementViewModel = editJobMeasurementViewModels[index];
                }

                TargetMeasurements[index].IsSelected = true;
                OnPropertyChanged(nameof(TargetMeasurements));
            }
            else
            {
                logger.ErrorFormat("Select Wrong index({0}): measurementsAveragingViewModels size is {1}", index, measurementsAveragingViewModels.Count);
            }
        }

        ObriLin.Core.Commands.RamphastosParameterCommand<int> selectTargetCommand;
        /// <summary>
        /// The command is created on first access and cached in selectTargetCommand.
        /// </summary>
        public ObriLin.Core.Commands.RamphastosParameterCommand<int> SelectTargetCommand => selectTargetCommand ?? CreateValueCommand<int>(ref selectTargetCommand, OnSelectTarget);

        /// <summary>
        /// The id is a target index; it is also used to pick the image and the measurement point
        /// when the selected child has an image view. A UserFriendlyException is shown as a toast
        /// with its Reason, while any other exception goes to ShowErrorAndLogDetails.
        /// </summary>
        private void OnSelectTarget(int id)
        {
            try
            {
                SelectTarget(id);

                if ((SelectedMeasurementsAveragingViewModel.MeasurementsComparisonViewModel.ImageMeasurementPointViewModel is ImageMeasurementPointViewModel ipVm) &&  ipVm.HasImage)
                {
                    ipVm.SetSelectedImage(id);
                    ipVm.UpdateSelectedMeasurementPoint(id);
                }
                
                // ensure UI updates since it depends on the HasImage flag
                OnPropertyChanged(nameof(SelectedMeasurementsAveragingViewModel));
            }
            catch (UserFriendlyException ex)
            {
                logger.Debug(ex);
                CreateToaster(ex.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.ColorQuality, nameof(SelectTargetCommand));
            }
        }

        public EditJobMeasurementViewModel SelectedEditJobMeasurementViewModel
        {
            get => selectedEditJobMeasurementViewModel;
            private set => SetValue(ref selectedEditJobMeasurementViewModel, value);
        }

        #region MeasurementsAveragingViewModels related methods
        /// <summary>
        /// A target with points gets the same value for minimum and maximum. For example, 4 points
        /// means exactly 4 measurements are averaged. Targets without points use the limits given
        /// to Initialize. Each child also gets its own index i.
        /// </summary>
        private void SetMeasurementsAveragingViewModels(
            IReadOnlyList<MeasurementEditableAttributesModel> averagedMeasurementEditableAttributesModels,
            bool isMeasurementNameMandatory)
        {
            for (int i = 0; i < overWhiteAndBlackModelTargets.Count; i++)
            {
                IOverWhiteAndBlackModel overWhiteAndBlackModelTarget = overWhiteAndBlackModelTargets[i];

                var hasPoints = pointsDict.TryGetValue(i, out List<MeasurementPointModel> measurementPoints);

                MeasurementsAveragingViewModel measurementsAveragingViewModel = objectFactory.Create<MeasurementsAveragingViewModel>();
                measurementsAveragingViewModel.Initialize(overWhiteAndBlackModelTarget,
                    averagingEnabled, allOverWhiteMeasurementsFirst,
                    hasPoints ? measurementPoints.Count : minimumNumberOfMeasurements,
                    hasPoints ? measurementPoints.Count : maximumNumberOfMeasurements,
                    illuminantObserver, pointsDict, imageModels, i);

                // Removed again in ClearMeasurementsAveragingViewModels before the child is
                // disposed.
                measurementsAveragingViewModel.MeasurementValuesHaveChanged += OnMeasurementValuesChange;


                measurementsAveragingViewModels.Add(measurementsAveragingViewModel);

                // When the attributes list is missing or shorter than the target list, null is
                // added so the indices still line up.
                if (averagedMeasurementEditableAttributesModels == null || i >= averagedMeasurementEditableAttributesModels.Count)
                {
                    editJobMeasurementViewModels.Add(null);
                }
                else
                {
                    EditJobMeasurementViewModel editJobMeasurementViewModel = objectFactory.Create<EditJobMeasurementViewModel>();
                    editJobMeasurementViewModel.Initialize(averagedMeasurementEditableAttributesModels[i], isMeasurementNameMandatory);
                    editJobMeasurementViewModels.Add(editJobMeasurementViewModel);
                }
            }
        }

        /// <summary>
        /// Appends to the list Reset emptied. Each tile gets a preview built from the target itself
        /// and a tooltip made of the target literal and the index; points is null when the target
        /// has none.
        /// </summary>
        private void SetTargetMeasurements(Dictionary<int, List<MeasurementPointModel>> measurementPoints)
        {
            TargetMeasurementModel.OverWhiteAndBlackMeasurementModel model;

            for (int i = 0; i < overWhiteAndBlackModelTargets.Count; i++)
            {
                model = CreateTargetOverWhiteAndBlackMeasurementModelFrom(overWhiteAndBlackModelTargets[i], LiteralsResx.TARGET + " " + i.ToString());
                var hasPoints = measurementPoints.TryGetValue(i, out List<MeasurementPointModel> points);
                var targetMeasurementModel = new TargetMeasurementModel(i, model, hasPoints ? points : null);


                targetMeasurements.Add(targetMeasurementModel);
            }
        }

        private TargetMeasurementModel.OverWhiteAndBlackMeasurementModel CreateTargetOverWhiteAndBlackMeasurementModelFrom(IOverWhiteAndBlackModel overWhiteAndBlackModel, string tooltip)
        {
            return new TargetMeasurementModel.OverWhiteAndBlackMeasurementModel(tooltip, GetColorPreviewFrom(overWhiteAndBlackModel));
        }

        /// <summary>
        /// Uses the default spectrum of the over-white measurement. The over-black list stays empty
        /// when no over-black measurement exists. The bandpass state is taken from the over-white
        /// measurement's facts condition.
        /// </summary>
        private string GetColorPreviewFrom(IOverWhiteAndBlackModel overWhiteAndBlackModel)
        {
            var overWhiteSpectra = new List<double[]> { overWhiteAndBlackModel.OverWhiteModel.GetDefaultSpectrum() };
            var overBlackSpectra = new List<double[]>();

            if (overWhiteAndBlackModel.HasOverBlackMeasurement)
            {
                overBlackSpectra.Add(overWhiteAndBlackModel.OverBlackModel.GetDefaultSpectrum());
            }

            return colorCoordinateCalculator.ColorPreview(overWhiteSpectra, overBlackSpectra, illuminantObserver, overWhiteAndBlackModel.OverWhiteModel.FactsCondition.BandpassCorrectedState.ConvertToSpectrometer());
        }

        private void ClearMeasurementsAveragingViewModels()
        {
            foreach (var measurementsAveragingViewModel in measurementsAveragingViewModels)
            {
                // Unsubscribing before Dispose keeps a disposed child from reaching
                // OnMeasurementValuesChange through this handler.
                measurementsAveragingViewModel.MeasurementValuesHaveChanged -= OnMeasurementValuesChange;
                measurementsAveragingViewModel.Dispose();
            }

            measurementsAveragingViewModels.Clear();
        }

        private void ClearEditJobMeasurementViewModels()
        {
            editJobMeasurementViewModels.Clear();
        }
        #endregion MeasurementsAveragingViewModels related methods

        #region Utilities
        private void ClearOverWhiteOverBlackModelTargets()
        {
            overWhiteAndBlackModelTargets.Clear();
        }

        private void ClearAveragedOverWhiteAndBlackModelAssignedToTargets()
        {
            AveragedOverWhiteAndBlackModelAssignedToTargets.Clear();
        }

        private void ClearTargetMeasurements()
        {
            TargetMeasurements.Clear();
        }

        /// <summary>
        /// The toast title is the module name supplied by the white-label service for the
        /// ColorQuality module.
        /// </summary>
        private void CreateToaster(string message, ToastrMessageTypeEnum messageType, Exception e = null)
        {
            CreateToastr(message, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Regular, messageType, e);
        }
        #endregion
    }


    /// <summary>
    /// Validation of an edit view model is delegated entirely to its editable attributes model,
    /// using the same name-mandatory flag.
    /// </summary>
    public class EditJobMeasurementViewModelValidator : AbstractValidator<EditJobMeasurementViewModel>
    {
        public EditJobMeasurementViewModelValidator(bool isMeasurementNameMandatory)
        {
            RuleFor(x => x.MeasurementEditableAttributesModel).SetValidator(new MeasurementEditableAttributesModelValidator(isMeasurementNameMandatory));
        }
    }
}

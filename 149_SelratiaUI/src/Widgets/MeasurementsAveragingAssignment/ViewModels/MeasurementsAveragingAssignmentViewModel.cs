/*
 * Keeps two matching lists of measurement slots, one for readings over a white backing and one
 * over a black backing, and works out a live average and color preview for each list and for
 * optional target readings. A subclass calls InitializeInternal first: it sets the slot limits and
 * the illuminant, then builds the slots, the average models and the target models in that order.
 * After that, incoming readings go into the selected slot or a newly added one. Add, remove, reset
 * and select commands edit both lists and refresh the averages. Two events report value changes
 * and selection changes, with at most one slot selected across both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment.ViewModels
{
    /// <summary>
    /// Abstract base for the averaging widget: subclasses decide through SelectNewMeasurement which
    /// slot comes next after an assignment. The slot collections stay null until InitializeInternal
    /// has run, so every command and query assumes it has been called.
    /// </summary>
    public abstract class MeasurementsAveragingAssignmentViewModel : ColibriViewModel
    {
        #region contructor

        /// <summary>
        /// Receives error and debug traces, including the clamping of out-of-range slot limits.
        /// </summary>
        private readonly IColibriLogger logger;

        /// <summary>
        /// Supplies the module name used as the title of every toast raised by CreateToaster.
        /// </summary>
        private readonly IWhiteLabelService whiteLabelService;
        
        /// <summary>
        /// Turns one spectrum into the preview string shown for slots, averages and targets.
        /// </summary>
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;

        /// <summary>
        /// Builds the averaged spectrum of a whole slot list for RefreshAverageMeasurement.
        /// </summary>
        private readonly MeasurementModelAverageCalculator measurementModelAverageCalculator;

        /// <summary>
        /// Lower bound on slot count: InitializeInternal creates exactly this many slots per list,
        /// and RemoveMeasurementSlotCommand never goes below it.
        /// </summary>
        private int minimumNumberOfMeasurements;

        /// <summary>
        /// Upper bound on slot count, checked against the over-white list only; InitializeInternal
        /// sets it to 20 when the caller passes null.
        /// </summary>
        private int maximumNumberOfMeasurements;

        /// <summary>
        /// Illuminant and observer pair that every color preview is computed with; it must be set
        /// before any preview is calculated.
        /// </summary>
        private StdIlluminantObserver illuminantObserver;

        private bool showTargetAverage;

        private bool showTargetMeasurement;
        
        private bool needsOverBlackMeasurement;

        /// <summary>
        /// Starts true and flips on each rejected overwrite in AssignMeasurement, so the error
        /// toast shows on the first, third, fifth refusal and so on, and stays silent on the
        /// others.
        /// </summary>
        private bool isModalCall = true;

        private bool showAverageMeasurementModels = true;

        private bool showAddMeasurementSlotButton = true;

        private bool showRemoveMeasurementSlotButton = true;
        
        protected MeasurementsAveragingAssignmentViewModel(IColibriLogger logger, 
                                     IWhiteLabelService whiteLabelService,
                                     IColorCoordinateCalculator colorCoordinateCalculator,
                                     MeasurementModelAverageCalculator measurementModelAverageCalculator)
        {
            WatchPropertyChanges = false;
            // Defaults to true here; InitializeInternal overwrites it before the target models are
            // built.
            NeedsOverBlackMeasurement = true;
            this.logger = logger;
            this.whiteLabelService = whiteLabelService;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.measurementModelAverageCalculator = measurementModelAverageCalculator;
        }
        #endregion

        #region internal initialization

        /// <summary>
        /// Sets up the widget and must run before any other member is used. The limits are stored
        /// and optionally clamped before CreateMeasurementSlots reads them. The illuminant is
        /// stored before the target previews need it. A null maximum becomes 20, so min 3 with max
        /// null allows growing from 3 to 20 slots.
        /// </summary>
        protected void InitializeInternal(bool aNeedsOverBlackMeasurementFlag, 
                                          ISingleMeasurementModel overWhiteTargetSpectrum,
                                          ISingleMeasurementModel overBlackTargetSpectrum,
                                          int aMinimumNumberOfMeasurements,
                                          int? aMaximumNumberOfMeasurements,
                                          StdIlluminantObserver anIlluminantObserver,
                                          bool checkMinAndMaxNumberOfMeasurementsToAverage)
        {
            NeedsOverBlackMeasurement = aNeedsOverBlackMeasurementFlag;
            minimumNumberOfMeasurements = aMinimumNumberOfMeasurements;
            maximumNumberOfMeasurements = aMaximumNumberOfMeasurements ?? 20;
            illuminantObserver = anIlluminantObserver;
            // Without this check the minimum is used as given; it must be at least 1, because
            // CreateMeasurementSlots selects the slot at index 0.
            if (checkMinAndMaxNumberOfMeasurementsToAverage)
            {
                CheckMinAndMaxNumberOfMeasurementsToAverage();
            }
            CreateMeasurementSlots();
            CreateAveragedMeasurementModels();
            CreateAndInitializeTargetMeasurementModels(overWhiteTargetSpectrum, overBlackTargetSpectrum);
        }
        /// <summary>
        /// Clamps the limits in two steps: a minimum outside 1..20 becomes 3, then a maximum below
        /// the minimum is raised to it. For example, min 0 with max 2 gives min 3, and then max 3,
        /// because the maximum is compared against the corrected minimum.
        /// </summary>
        private void CheckMinAndMaxNumberOfMeasurementsToAverage()
        {
            if (minimumNumberOfMeasurements is < 1 or > 20)
            {
                logger.ErrorFormat("wrong aMinimumNumberOfMeasurements value ({0}). Set it to default", minimumNumberOfMeasurements);
                minimumNumberOfMeasurements = 3;
            }
            if (maximumNumberOfMeasurements >= minimumNumberOfMeasurements)
            {
                return;
            }
            logger.ErrorFormat("wrong aMaximumNumberOfMeasurements value ({0}): inferior to minimumNumberOfMeasurements ({1})). Set maximumNumberOfMeasurements value to minimumNumberOfMeasurements", maximumNumberOfMeasurements, minimumNumberOfMeasurements);
            maximumNumberOfMeasurements = minimumNumberOfMeasurements;
        }
        /// <summary>
        /// Builds fresh lists rather than clearing the old ones, so the property setters announce
        /// the new instances. Each slot index i gets one over-white and one over-black model with
        /// the same Id, which keeps the two lists the same length and aligned by position.
        /// </summary>
        private void CreateMeasurementSlots()
        {
            var allOverWhiteMeasurementModels = new ImprovedObservableCollection<MeasurementModel>();
            var allOverBlackMeasurementModels = new ImprovedObservableCollection<MeasurementModel>();
            for (var i = 0; i < minimumNumberOfMeasurements; i++)
            {
                allOverWhiteMeasurementModels.Add(MeasurementModel.CreateOverWhiteMeasurementModel(i));
                allOverBlackMeasurementModels.Add(MeasurementModel.CreateOverBlackMeasurementModel(i));
            }
            // Only the first over-white slot starts selected, so the first reading assigned goes
            // there.
            allOverWhiteMeasurementModels[0].IsSelected = true;
            AllOverWhiteMeasurements = allOverWhiteMeasurementModels;
            AllOverBlackMeasurements = allOverBlackMeasurementModels;
        }

        /// <summary>
        /// Stores an incoming reading and returns whether it was accepted. If a slot is selected,
        /// which may be an over-white or an over-black slot, it must still be empty: a filled slot
        /// is never overwritten. If nothing is selected, a slot is appended and filled, unless the
        /// over-white list has already reached the maximum. Returns false in both refused cases.
        /// </summary>
        public bool AssignMeasurement(Guid oid, ISingleMeasurementModel spectrum)
        {
            var selectedModel = FindSelectedMeasurementModel();
            if (selectedModel != null)
            {
                if (!selectedModel.IsUndefined)
                {
                    // The toast is shown only on alternate refusals, as tracked by isModalCall;
                    // the flip below happens on every refusal either way.
                    if (isModalCall)
                    {
                        CreateToaster(LiteralsResx.CannotOverwriteMeasurement, ToastrMessageTypeEnum.ToastError);
                    }
                    isModalCall = !isModalCall;
                    return false;
                }
                AssignMeasurement(selectedModel, oid, spectrum);
                return true;
            }
            if (!CanAddMeasurementSlot)
            {
                return false;
            }
            var indexOfLastMeasurement = AddMeasurementSlot();
            // This is marked selected directly, without a selection event, because no slot was
            // selected before it. The private overload then moves the selection on through
            // SelectNewMeasurement.
            AllOverWhiteMeasurements[indexOfLastMeasurement].IsSelected = true;
            AssignMeasurement(AllOverWhiteMeasurements[indexOfLastMeasurement], oid, spectrum);
            return true;
        }

        /// <summary>
        /// The order matters: the slot gets its spectrum and preview first, then the subclass moves
        /// the selection, then both averages are rebuilt from the updated lists, and only then are
        /// listeners told the values changed, so they see final averages.
        /// </summary>
        private void AssignMeasurement(MeasurementModel measurementModel, Guid oid, ISingleMeasurementModel spectrum)
        {
            measurementModel.AffectMeasure(oid, spectrum, CalculateColorPreview(spectrum));
            SelectNewMeasurement();
            RefreshAverageMeasurements();
            MeasurementValuesHaveChanged?.Invoke(this);
        }

        public int GetNumberOfDefinedOverWhiteMeasurements()
        {
            return GetNumberOfDefinedMeasurements(AllOverWhiteMeasurements);
        }

        public int GetNumberOfDefinedOverBlackMeasurements()
        {
            return GetNumberOfDefinedMeasurements(AllOverBlackMeasurements);
        }

        /// <summary>
        /// Uses the model's default spectrum together with its bandpass-corrected state, converted
        /// to the spectrometer form that the calculator expects.
        /// </summary>
        private string CalculateColorPreview(ISingleMeasurementModel singleMeasurementModel)
        {
            return CalculateColorPreview(singleMeasurementModel.GetDefaultSpectrum(), singleMeasurementModel.FactsCondition.BandpassCorrectedState.ConvertToSpectrometer());
        }

        /// <summary>
        /// Passes the spectrum as a one-element list and an empty second list, so the preview is
        /// computed from this single spectrum under the stored illuminant and observer.
        /// </summary>
        private string CalculateColorPreview(double[] spectrum, BandpassCorrectedState bandpassCorrectedState)
        {
            return colorCoordinateCalculator.ColorPreview(new List<double[]> { spectrum }, new List<double[]>(), illuminantObserver, bandpassCorrectedState);
        }

        #endregion

        #region UI properties

        public bool ShowTargetAverage
        {
            get => showTargetAverage;
            set => SetValue(ref showTargetAverage, value);
        }

        public bool ShowTargetMeasurement
        {
            get => showTargetMeasurement;
            set => SetValue(ref showTargetMeasurement, value);
        }
        
        public bool NeedsOverBlackMeasurement
        {
            get => needsOverBlackMeasurement;
            private set => SetValue(ref needsOverBlackMeasurement, value);
        }

        private ImprovedObservableCollection<MeasurementModel> allOverWhiteMeasurements;
        public ImprovedObservableCollection<MeasurementModel> AllOverWhiteMeasurements
        {
            get => allOverWhiteMeasurements;
            private set => SetValue(ref allOverWhiteMeasurements, value);
        }

        private ImprovedObservableCollection<MeasurementModel> allOverBlackMeasurements;
        public ImprovedObservableCollection<MeasurementModel> AllOverBlackMeasurements
        {
            get => allOverBlackMeasurements;
            private set => SetValue(ref allOverBlackMeasurements, value);
        }

        #endregion

        #region target measurement model properties

        /// <summary>
        /// Builds the target models from an optional reference reading. Both null leaves both
        /// targets null. Otherwise both target models are created, even when only one spectrum is
        /// given, and they are filled only where a spectrum exists. The over-black target is filled
        /// only when over-black measurement is needed; otherwise it stays an empty model.
        /// </summary>
        private void CreateAndInitializeTargetMeasurementModels(ISingleMeasurementModel overWhiteTargetSpectrum, ISingleMeasurementModel overBlackTargetSpectrum)
        {
            // Rejects a target that has an over-white reading but no over-black one while
            // over-black readings are required. A target with only an over-black reading does not
            // hit this check.
            if (NeedsOverBlackMeasurement && overWhiteTargetSpectrum != null && overBlackTargetSpectrum == null)
            {
                throw new ArgumentException("Invalid configuration: Target has not overblack spectrum and NeedsOverBlackMeasurement is true");
            }

            if (overWhiteTargetSpectrum == null && overBlackTargetSpectrum == null)
            {
                TargetOverWhiteMeasurementModel = null;
                TargetOverBlackMeasurementModel = null;
                return;
            }
            TargetOverWhiteMeasurementModel = MeasurementModel.CreateTargetOverWhiteMeasurementModel(0);
            TargetOverBlackMeasurementModel = MeasurementModel.CreateTargetOverBlackMeasurementModel(0);
            if (overWhiteTargetSpectrum != null)
            {
                // Each target gets a new sequential Guid. Its Oid therefore does not match any
                // slot in the lists, and Select(Guid?) never finds it.
                TargetOverWhiteMeasurementModel.AffectMeasure(SequentialGuidCreator.NewGuid(), overWhiteTargetSpectrum, CalculateColorPreview(overWhiteTargetSpectrum));
            }

            if (!NeedsOverBlackMeasurement)
            {
                return;
            }
            if (overBlackTargetSpectrum != null)
            {
                TargetOverBlackMeasurementModel.AffectMeasure(SequentialGuidCreator.NewGuid(), overBlackTargetSpectrum,CalculateColorPreview(overBlackTargetSpectrum));
            }
        }

        private MeasurementModel targetOverWhiteMeasurementModel;
        public MeasurementModel TargetOverWhiteMeasurementModel
        {
            get => targetOverWhiteMeasurementModel;
            private set => SetValue(ref targetOverWhiteMeasurementModel, value);
        }

        private MeasurementModel targetOverBlackMeasurementModel;
        public MeasurementModel TargetOverBlackMeasurementModel
        {
            get => targetOverBlackMeasurementModel;
            private set => SetValue(ref targetOverBlackMeasurementModel, value);
        }

        #endregion

        #region averaged measurement model properties

        public bool ShowAverageMeasurementModels
        {
            get => showAverageMeasurementModels;
            protected set => SetValue(ref showAverageMeasurementModels, value);
        }

        private MeasurementModel averageOverWhiteMeasurementModel;
        public MeasurementModel AverageOverWhiteMeasurementModel
        {
            get => averageOverWhiteMeasurementModel;
            private set => SetValue(ref averageOverWhiteMeasurementModel, value);
        }

        private MeasurementModel averageOverBlackMeasurementModel;
        public MeasurementModel AverageOverBlackMeasurementModel
        {
            get => averageOverBlackMeasurementModel;
            private set => SetValue(ref averageOverBlackMeasurementModel, value);
        }

        /// <summary>
        /// The average models exist for the widget's whole life and are refilled in place by
        /// RefreshAverageMeasurement rather than replaced.
        /// </summary>
        private void CreateAveragedMeasurementModels()
        {
            AverageOverWhiteMeasurementModel = MeasurementModel.CreateOverWhiteAverageMeasurementModel();
            AverageOverBlackMeasurementModel = MeasurementModel.CreateOverBlackAverageMeasurementModel();
        }

        private void RefreshAverageMeasurements()
        {
            RefreshAverageMeasurement(AverageOverWhiteMeasurementModel, allOverWhiteMeasurements);
            RefreshAverageMeasurement(AverageOverBlackMeasurementModel, allOverBlackMeasurements);
        }

        /// <summary>
        /// Writes the calculator's result into the existing average model. When the calculator
        /// returns null, the preview is the empty string and the null spectrum is still assigned,
        /// which clears the average. Guid.Empty is used as the Oid, the same value that
        /// Select(Guid?) treats as a request to clear the selection.
        /// </summary>
        private void RefreshAverageMeasurement(MeasurementModel model, IReadOnlyCollection<MeasurementModel> measurementModels)
        {
            var averagedSpectrumFrom = measurementModelAverageCalculator.GetAveragedSpectrumFrom(measurementModels);
            var colorPreview = averagedSpectrumFrom is null ? string.Empty : CalculateColorPreview(averagedSpectrumFrom);
            model.AffectMeasure(Guid.Empty, averagedSpectrumFrom, colorPreview);
        }
        #endregion

        #region measure command

        /// <summary>
        /// Command entry point; it hands the work to MeasureAsync with the command's cancellation
        /// token.
        /// </summary>
        [RamphastosCommand]
        public Task MeasureCommand()
        {
            return MeasureAsync(RamphastosCancellationToken);
        }

        #endregion

        #region add measurement slot command

        public bool ShowAddMeasurementSlotButton
        {
            get => showAddMeasurementSlotButton;
            protected set => SetValue(ref showAddMeasurementSlotButton, value);
        }

        /// <summary>
        /// Only the over-white count is tested. This is enough because slots are always added and
        /// removed in pairs. For example, with max 5 and 5 slots it returns false.
        /// </summary>
        public bool CanAddMeasurementSlot => AllOverWhiteMeasurements.Count < maximumNumberOfMeasurements;

        /// <summary>
        /// Appends a slot pair and selects the new over-white slot through Select, which clears any
        /// other selection and raises the selection event. The property notifications make bindings
        /// re-read the collections and both Can flags.
        /// </summary>
        [RamphastosCommand]
        public void AddMeasurementSlotCommand()
        {
            try
            {
                if (!CanAddMeasurementSlot)
                {
                    return;
                }
                var indexOfLastMeasurement = AddMeasurementSlot();
                Select(AllOverWhiteMeasurements, indexOfLastMeasurement);
                OnPropertyChanged("AllOverWhiteMeasurements");
                OnPropertyChanged("AllOverBlackMeasurements");
                OnPropertyChanged("CanAddMeasurementSlot");
                OnPropertyChanged("CanRemoveMeasurementSlot");
            }
            catch (UserFriendlyException ufe)
            {
                logger.Debug(ufe);
                CreateToaster(ufe.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, "AddMeasurementSlotCommand");
            }
        }

        /// <summary>
        /// Called after each successful assignment so the subclass can pick which slot should
        /// receive the next reading.
        /// </summary>
        protected abstract void SelectNewMeasurement();

        /// <summary>
        /// The new Id equals the list count before adding, so it continues the 0-based numbering
        /// from CreateMeasurementSlots. With slots 0, 1 and 2, the new pair gets Id 3. Returns that
        /// index for the caller to select.
        /// </summary>
        private int AddMeasurementSlot()
        {
            var indexOfLastMeasurement = AllOverWhiteMeasurements.Count;
            AllOverWhiteMeasurements.Add(MeasurementModel.CreateOverWhiteMeasurementModel(indexOfLastMeasurement));
            AllOverBlackMeasurements.Add(MeasurementModel.CreateOverBlackMeasurementModel(indexOfLastMeasurement));
            OnPropertyChanged("CanAddMeasurementSlot");
            OnPropertyChanged("CanRemoveMeasurementSlot");

            return indexOfLastMeasurement;
        }

        #endregion

        #region remove measurement slot command

        public bool ShowRemoveMeasurementSlotButton
        {
            get => showRemoveMeasurementSlotButton;
            protected set => SetValue(ref showRemoveMeasurementSlotButton, value);
        }

        /// <summary>
        /// Also counts only the over-white list; with min 3, removal is allowed from 4 slots
        /// upward.
        /// </summary>
        public bool CanRemoveMeasurementSlot => AllOverWhiteMeasurements.Count > minimumNumberOfMeasurements;

        /// <summary>
        /// Drops the last slot pair. If either dropped slot held a reading, both averages are
        /// rebuilt and the values event fires. Only if nothing defined was dropped does a dropped
        /// selection raise the selection event, with null. A selected slot that is removed is not
        /// replaced by a new selection.
        /// </summary>
        [RamphastosCommand]
        public void RemoveMeasurementSlotCommand()
        {
            try
            {
                if (!CanRemoveMeasurementSlot)
                {
                    return;
                }
                // Both flags start false and are only ever set to true by the two RemoveSlotIn
                // calls, so a hit in either list counts.
                var selectionHasBeenChanged = false;
                var aMeasurementHasBeenRemoved = false;
                RemoveSlotIn(AllOverWhiteMeasurements, ref selectionHasBeenChanged, ref aMeasurementHasBeenRemoved);
                RemoveSlotIn(AllOverBlackMeasurements, ref selectionHasBeenChanged, ref aMeasurementHasBeenRemoved);

                if (aMeasurementHasBeenRemoved)
                {
                    RefreshAverageMeasurements();
                    MeasurementValuesHaveChanged?.Invoke(this);
                }
                else if (selectionHasBeenChanged)
                {
                    MeasurementSelectionStatesHaveChanged?.Invoke(this, null);
                }

                OnPropertyChanged("AllOverWhiteMeasurements");
                OnPropertyChanged("AllOverBlackMeasurements");
                OnPropertyChanged("CanAddMeasurementSlot");
                OnPropertyChanged("CanRemoveMeasurementSlot");
            }
            catch (UserFriendlyException ufe)
            {
                logger.Debug(ufe);
                CreateToaster(ufe.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, "RemoveMeasurementSlotCommand");
            }
        }

        /// <summary>
        /// Removes the last element of one list and records, through the ref flags, whether it was
        /// selected or held a reading. An empty list is left untouched and the flags keep their
        /// values.
        /// </summary>
        private static void RemoveSlotIn(IList<MeasurementModel> measurementModel, ref bool selectionHasBeenChanged, ref bool aMeasurementHasBeenRemoved)
        {
            if (!measurementModel.Any())
            {
                return;
            }
            var indexOfLast = measurementModel.Count - 1;
            var foundModel = measurementModel[indexOfLast];
            if (foundModel.IsSelected)
            {
                selectionHasBeenChanged = true;
            }
            if (!foundModel.IsUndefined)
            {
                aMeasurementHasBeenRemoved = true;
            }

            measurementModel.RemoveAt(indexOfLast);
        }

        #endregion

        #region select view model commands

        /// <summary>
        /// Selects by slot Id, which is the slot's position index; an unknown Id is only logged.
        /// </summary>
        [RamphastosCommand]
        public void SelectOverWhiteMeasurementCommand(int id)
        {
            try
            {
                Select(AllOverWhiteMeasurements, id);
            }
            catch (UserFriendlyException ufe)
            {
                logger.Debug(ufe);
                CreateToaster(ufe.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, "SelectOverWhiteMeasurementCommand");
            }
        }

        [RamphastosCommand]
        public void SelectOverBlackMeasurementCommand(int id)
        {
            try
            {
                Select(AllOverBlackMeasurements, id);
            }
            catch (UserFriendlyException ufe)
            {
                logger.Debug(ufe);
                CreateToaster(ufe.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, "SelectOverBlackMeasurementCommand");
            }
        }
        /// <summary>
        /// Selects by measurement Oid. Null or Guid.Empty clears the selection, raising the event
        /// with null only if something was selected. Otherwise the over-white list is searched
        /// before the over-black one, and an Oid found in neither is only logged.
        /// </summary>
        public void Select(Guid? oid)
        {
            if (oid is null || oid == Guid.Empty)
            {
                if (FindSelectedMeasurementModel() != null)
                {
                    DeselectAllMeasurementModels();
                    MeasurementSelectionStatesHaveChanged?.Invoke(this, null);
                }
                return;
            }
            if (Select(AllOverWhiteMeasurements, oid.Value))
            {
                return;
            }
            if (Select(AllOverBlackMeasurements, oid.Value))
            {
                return;
            }
            logger.DebugFormat(" cannot find measurement Oid {0}", oid);
        }

        /// <summary>
        /// Returns false when no slot has this Oid, so the caller can go on to try the other list.
        /// </summary>
        private bool Select(IReadOnlyCollection<MeasurementModel> measurements, Guid oid)
        {
            var measurementModel = measurements.FirstOrDefault(m => m.Oid == oid);
            if (measurementModel == null)
            {
                return false;
            }
            Select(measurements, measurementModel);
            return true;
        }

        private void Select(IReadOnlyCollection<MeasurementModel> measurements, int id)
        {
            var measurementModel = measurements.FirstOrDefault(m => m.Id == id);
            if (measurementModel == null)
            {
                logger.DebugFormat(" cannot find measurement Id {0}", id);
                return;
            }
            Select(measurements, measurementModel);
        }

        /// <summary>
        /// A null target does nothing; Reset relies on this when every over-white slot is defined.
        /// The already-selected check looks only inside the given list, so selecting Id 2 in the
        /// black list while white Id 2 is selected still switches the selection. Deselecting both
        /// lists keeps at most one selected slot overall.
        /// </summary>
        private void Select(IEnumerable<MeasurementModel> measurements, MeasurementModel measurementToSelect)
        {
            if (measurementToSelect == null)
            {
                return;
            }
            var measurementModel = measurements.FirstOrDefault(m => m.IsSelected);
            if (measurementModel != null && measurementModel.Id == measurementToSelect.Id)
            {
                logger.DebugFormat(" select already selected element {0}", measurementModel.Oid);
                return;
            }
            DeselectAllMeasurementModels();
            measurementToSelect.IsSelected = true;
            MeasurementSelectionStatesHaveChanged?.Invoke(this, measurementToSelect.Oid);
        }

        /// <summary>
        /// The over-white list is checked first, so if both lists had a selected slot the
        /// over-white one would be returned; returns null when nothing is selected.
        /// </summary>
        public MeasurementModel FindSelectedMeasurementModel()
        {
            var measurementModel = allOverWhiteMeasurements.FirstOrDefault(m => m.IsSelected);
            measurementModel ??= AllOverBlackMeasurements.FirstOrDefault(m => m.IsSelected);
            return measurementModel;
        }

        private void DeselectAllMeasurementModels()
        {
            DeselectAllOverWhiteMeasurementModels();
            DeselectAllOverBlackMeasurementModels();
        }

        private void DeselectAllOverBlackMeasurementModels()
        {
            foreach (var overBlackMeasurement in AllOverBlackMeasurements)
            {
                overBlackMeasurement.IsSelected = false;
            }
        }

        private void DeselectAllOverWhiteMeasurementModels()
        {
            foreach (var overWhiteMeasurement in AllOverWhiteMeasurements)
            {
                overWhiteMeasurement.IsSelected = false;
            }
        }

        #endregion

        #region new measurement command

        /// <summary>
        /// Raised after slot values change, each time after the averages have been rebuilt.
        /// </summary>
        public event MeasurementValuesChangedEventHandler MeasurementValuesHaveChanged;
        /// <summary>
        /// Carries the newly selected Oid, or null when the selection was cleared or a selected
        /// slot was removed.
        /// </summary>
        public event MeasurementSelectionChangedEventHandler MeasurementSelectionStatesHaveChanged;

        /// <summary>
        /// Empties every slot whose Oid is in the list, searching both lists for each Guid. A null
        /// or empty list is logged as an error. If no Guid matched, nothing is refreshed and no
        /// event fires. Otherwise averages are rebuilt, listeners are told, and the first empty
        /// over-white slot is selected, or the selection is left as it was if none is empty. Only
        /// the lists that changed are announced.
        /// </summary>
        public void Reset(List<Guid> measurements)
        {
            if (measurements == null || !measurements.Any())
            {
                logger.Error("Reset: null or empty list");
                return;
            }
            var allOverWhiteMeasurementsHaveBeenUpdated = false;
            var allOverBlackMeasurementsHaveBeenUpdated = false;
            foreach (var item in measurements)
            {
                // The |= keeps a true from any earlier Guid, so one match anywhere marks that list
                // as updated.
                allOverWhiteMeasurementsHaveBeenUpdated |= FindAndReset(item, allOverWhiteMeasurements);
                allOverBlackMeasurementsHaveBeenUpdated |= FindAndReset(item, allOverBlackMeasurements);
            }
            if (!allOverBlackMeasurementsHaveBeenUpdated && !allOverWhiteMeasurementsHaveBeenUpdated)
            {
                return;
            }
            RefreshAverageMeasurements();
            MeasurementValuesHaveChanged?.Invoke(this);
            Select(allOverWhiteMeasurements, GetFirstUnDefinedMeasurementModel(allOverWhiteMeasurements));
            if (allOverWhiteMeasurementsHaveBeenUpdated)
            {
                OnPropertyChanged(nameof(AllOverWhiteMeasurements));
            }
            if (allOverBlackMeasurementsHaveBeenUpdated)
            {
                OnPropertyChanged(nameof(AllOverBlackMeasurements));
            }
        }

        /// <summary>
        /// Resets only the first slot with that Oid and keeps its selection state, so a reset slot
        /// that was selected stays selected and can receive the next reading.
        /// </summary>
        private static bool FindAndReset(Guid measurementOidToReset, IEnumerable<MeasurementModel> measurementModels)
        {
            var measurementModel = measurementModels.FirstOrDefault(m => m.Oid == measurementOidToReset);
            if (measurementModel == null)
            {
                return false;
            }
            measurementModel.ResetAllExceptSelectionState();
            return true;
        }

        #endregion

        #region pass to new measure command

        /// <summary>
        /// Empties the first over-black slot with this Id and then rebuilds the averages. An
        /// unknown Id changes nothing and raises no event. The selection is not touched.
        /// </summary>
        [RamphastosCommand]
        public void ResetOverBlackMeasureCommand(int measurementId)
        {
            try
            {
                foreach (var overBlackMeasurement in AllOverBlackMeasurements)
                {
                    if (overBlackMeasurement.Id == measurementId)
                    {
                        overBlackMeasurement.ResetAllExceptSelectionState();
                        RefreshAverageMeasurements();
                        MeasurementValuesHaveChanged?.Invoke(this);
                        OnPropertyChanged("AllOverBlackMeasurements");
                        break;
                    }
                }
            }
            catch (UserFriendlyException ufe)
            {
                logger.Debug(ufe);
                CreateToaster(ufe.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, "ResetOverBlackMeasureCommand");
            }
        }

        /// <summary>
        /// Over-white counterpart of ResetOverBlackMeasureCommand, with the same first-match and
        /// no-match behavior.
        /// </summary>
        [RamphastosCommand]
        public void ResetOverWhiteMeasureCommand(int measurementId)
        {
            try
            {
                foreach (var overWhiteMeasurement in AllOverWhiteMeasurements)
                {
                    if (overWhiteMeasurement.Id == measurementId)
                    {
                        overWhiteMeasurement.ResetAllExceptSelectionState();
                        RefreshAverageMeasurements();
                        MeasurementValuesHaveChanged?.Invoke(this);
                        OnPropertyChanged("AllOverWhiteMeasurements");
                        break;
                    }
                }
            }
            catch (UserFriendlyException ufe)
            {
                logger.Debug(ufe);
                CreateToaster(ufe.Reason, ToastrMessageTypeEnum.ToastError);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality, "ResetOverWhiteMeasureCommand");
            }
        }

        #endregion

        #region private helpers

        /// <summary>
        /// Every toast from this widget is positioned and titled with the module name from the
        /// white-label service; the exception argument is optional and is passed through.
        /// </summary>
        private void CreateToaster(string message, ToastrMessageTypeEnum messageType, Exception e = null)
        {
            CreateToastr(message,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastrTypeEnum.Positionned,
                messageType,
                e);
        }

        /// <summary>
        /// Returns the first empty slot in list order, or null when every slot holds a reading.
        /// </summary>
        protected static MeasurementModel GetFirstUnDefinedMeasurementModel(IEnumerable<MeasurementModel> measurements)
        {
            foreach (var measurement in measurements)
            {
                if (measurement.IsUndefined)
                {
                    return measurement;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts slots holding a reading. For example, 5 slots with 2 empty give 3.
        /// </summary>
        private static int GetNumberOfDefinedMeasurements(IEnumerable<MeasurementModel> measurements)
        {
            var result = 0;
            foreach (var measurement in measurements)
            {
                if (!measurement.IsUndefined)
                {
                    result++;
                }
            }
            return result;
        }
        
        /// <summary>
        /// The oid argument is null when the selection was cleared rather than moved to a slot.
        /// </summary>
        public delegate void MeasurementSelectionChangedEventHandler(object sender, Guid? oid);

        public delegate void MeasurementValuesChangedEventHandler(object sender);

        #endregion
    }
}

/*
 * Coordinates averaging of repeated measurements for one target. Initialize picks one of three
 * assignment view models: single when averaging is off, all-over-white-first when that is
 * requested or no over-black is needed, and sequential otherwise. It then wires that model and the
 * comparison view model to this class. Measurements enter through AssignMeasurements, and each
 * value change runs UpdateOnChange, which prunes the local list, recomputes the average and its
 * LabCh, refreshes the comparison rows and raises MeasurementValuesHaveChanged. Removal and
 * selection requests from the comparison view go back to the assignment model, and selection
 * changes in the assignment model go to the comparison view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;
using MeasurementModel = Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models.MeasurementModel;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.ViewModels;
using Selratia.Ui.Widgets.MeasurementsComparison;
using Selratia.Ui.Widgets.MeasurementsComparison.Models;
using Selratia.Ui.Widgets.MeasurementsComparison.ViewModels;

namespace Selratia.Ui.Widgets.MeasurementsAveraging.ViewModels;

public class MeasurementsAveragingViewModel : ColibriViewModel, IDisposable
{
    private readonly IColibriLogger logger;
    private readonly SingleMeasurementAssignmentViewModel singleMeasurementAssignmentViewModel;
    private readonly SequentialMeasurementsAveragingAssignmentViewModel sequentialMeasurementsAveragingAssignmentViewModel;
    private readonly AllOverWhiteFirstMeasurementsAveragingAssignmentViewModel allOverWhiteFirstMeasurementsAveragingAssignmentViewModel;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly InputMeasurementModelConverter inputMeasurementModelConverter;
    private readonly AveragedMeasurementModelConverter averagedMeasurementModelConverter;
    /// <summary>
    /// Set by Initialize, either from the caller's flag or from whether the target's over-black
    /// model has a default spectrum. It decides the assignment mode, whether over-black counts are
    /// checked, and whether an over-black average is built.
    /// </summary>
    private bool needsOverBlackMeasurement;
    private bool averagingEnabled;
    /// <summary>
    /// Set by PreInitialize and never below 1. It only counts when averaging is enabled; otherwise
    /// the required count is 1.
    /// </summary>
    private int minimumNumberOfMeasurements;
    private StdIlluminantObserver illuminantObserver;
    private MeasurementsComparisonViewModel measurementsComparisonViewModel;
    private MeasurementsAveragingAssignmentViewModel measurementsAveragingAssignmentViewModel;
    /// <summary>
    /// Holds every non-null measurement passed to AssignMeasurements, including ones the assignment
    /// model did not match. UpdateOnChange drops entries whose Oid is no longer among the assigned
    /// over-white or over-black measurements.
    /// </summary>
    private readonly List<ISingleMeasurementModel> singleMeasurementModels = new List<ISingleMeasurementModel>();

    /// <summary>
    /// Only stores dependencies. The assignment view model in use, the counts and the
    /// illuminant/observer stay unset until one of the Initialize overloads runs.
    /// </summary>
    public MeasurementsAveragingViewModel(IColibriLogger logger,
                                          SingleMeasurementAssignmentViewModel singleMeasurementAssignmentViewModel,
                                          SequentialMeasurementsAveragingAssignmentViewModel
                                              sequentialMeasurementsAveragingAssignmentViewModel,
                                          AllOverWhiteFirstMeasurementsAveragingAssignmentViewModel
                                              allOverWhiteFirstMeasurementsAveragingAssignmentViewModel,
                                          MeasurementsComparisonViewModel measurementsComparisonViewModel,
                                          IColorCoordinateCalculator colorCoordinateCalculator,
                                          InputMeasurementModelConverter inputMeasurementModelConverter,
                                          AveragedMeasurementModelConverter averagedMeasurementModelConverter)
    {
        this.WatchPropertyChanges = false;
        this.logger = logger;
        this.singleMeasurementAssignmentViewModel = singleMeasurementAssignmentViewModel;
        this.sequentialMeasurementsAveragingAssignmentViewModel =
            sequentialMeasurementsAveragingAssignmentViewModel;
        this.allOverWhiteFirstMeasurementsAveragingAssignmentViewModel =
            allOverWhiteFirstMeasurementsAveragingAssignmentViewModel;
        // Goes through the property setter, so SetValue handles it, while the other dependencies
        // are written straight to fields.
        this.MeasurementsComparisonViewModel = measurementsComparisonViewModel;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.inputMeasurementModelConverter = inputMeasurementModelConverter;
        this.averagedMeasurementModelConverter = averagedMeasurementModelConverter;
    }

    public delegate void MeasurementValuesChangedEventHandler(object sender);

    /// <summary>
    /// Raised last in UpdateOnChange, after the comparison view model has its new rows and
    /// selection.
    /// </summary>
    public event MeasurementValuesChangedEventHandler MeasurementValuesHaveChanged;

    /// <summary>
    /// Sets up measuring without a reference target. The over-black need comes from the caller's
    /// flag, and the comparison view model is told there is no associated target, with empty point
    /// and image collections.
    /// </summary>
    public void Initialize(bool aNeedsOverBlackMeasurementFlag,
                           bool anAveragingEnabledFlag,
                           bool allOverWhiteMeasurementsFirst,
                           int aMinimumNumberOfMeasurements,
                           int? aMaximumNumberOfMeasurements,
                           StdIlluminantObserver anIlluminantObserver)
    {
        this.needsOverBlackMeasurement = aNeedsOverBlackMeasurementFlag;

        this.PreInitialize(anAveragingEnabledFlag, aMinimumNumberOfMeasurements, anIlluminantObserver);

        // Mode choice. Averaging off gives single, ignoring both counts and
        // allOverWhiteMeasurementsFirst. Averaging on with no over-black needed gives
        // all-over-white-first, whatever that flag is. Averaging on, over-black needed and the
        // flag false gives sequential.
        if (!this.averagingEnabled)
        {
            this.singleMeasurementAssignmentViewModel.Initialize(this.needsOverBlackMeasurement,
                                                                 this.illuminantObserver);
            this.MeasurementsAveragingAssignmentViewModel = this.singleMeasurementAssignmentViewModel;
        }
        else
            if (allOverWhiteMeasurementsFirst || !this.needsOverBlackMeasurement)
            {
                this.allOverWhiteFirstMeasurementsAveragingAssignmentViewModel.Initialize(
                    this.needsOverBlackMeasurement,
                    this.minimumNumberOfMeasurements,
                    aMaximumNumberOfMeasurements,
                    this.illuminantObserver);
                this.MeasurementsAveragingAssignmentViewModel = this.allOverWhiteFirstMeasurementsAveragingAssignmentViewModel;
            }
            else
            {
                this.sequentialMeasurementsAveragingAssignmentViewModel.Initialize(
                    this.needsOverBlackMeasurement,
                    this.minimumNumberOfMeasurements,
                    aMaximumNumberOfMeasurements,
                    this.illuminantObserver);
                this.MeasurementsAveragingAssignmentViewModel = this.sequentialMeasurementsAveragingAssignmentViewModel;
            }
        
        // Runs after the assignment model is chosen, because PostInitialize subscribes to that
        // model's events.
        this.PostInitialize(false, 
                            new Dictionary<int, List<MeasurementPointModel>>(), 
                            new List<ImageModel>());
    }

    /// <summary>
    /// Requires a target whose over-white model has a default spectrum; otherwise it throws
    /// ArgumentNullException. Over-black becomes required exactly when the target's over-black
    /// model also has one.
    /// </summary>
    public void Initialize(IOverWhiteAndBlackModel associatedTarget,
                           bool anAveragingEnabledFlag,
                           bool allOverWhiteMeasurementsFirst,
                           int aMinimumNumberOfMeasurements,
                           int? aMaximumNumberOfMeasurements,
                           StdIlluminantObserver anIlluminantObserver,
                           Dictionary<int, List<MeasurementPointModel>> pointsDict,
                           List<ImageModel> imageModels,
                           int selectedTargetId = -1)
    {
        if (associatedTarget?.OverWhiteModel?.GetDefaultSpectrum() == null)
        {
            throw new ArgumentNullException(nameof(associatedTarget));
        }

        this.needsOverBlackMeasurement = associatedTarget.OverBlackModel?.GetDefaultSpectrum() != null;

        this.PreInitialize(anAveragingEnabledFlag, aMinimumNumberOfMeasurements, anIlluminantObserver);

        if (!this.averagingEnabled)
        {
            // Passes the target's own models, so a null or spectrum-less OverBlackModel reaches
            // the single assignment model as given.
            this.singleMeasurementAssignmentViewModel.Initialize(associatedTarget.OverWhiteModel,
                                                                 associatedTarget.OverBlackModel,
                                                                 this.illuminantObserver);
            this.MeasurementsAveragingAssignmentViewModel = this.singleMeasurementAssignmentViewModel;
        }
        else
            if (allOverWhiteMeasurementsFirst || !this.needsOverBlackMeasurement)
            {
                this.allOverWhiteFirstMeasurementsAveragingAssignmentViewModel.Initialize(
                    associatedTarget.OverWhiteModel,
                    associatedTarget.OverBlackModel,
                    this.minimumNumberOfMeasurements,
                    aMaximumNumberOfMeasurements,
                    this.illuminantObserver);
                this.MeasurementsAveragingAssignmentViewModel =
                    this.allOverWhiteFirstMeasurementsAveragingAssignmentViewModel;
            }
            else
            {
                this.sequentialMeasurementsAveragingAssignmentViewModel.Initialize(
                    associatedTarget.OverWhiteModel,
                    associatedTarget.OverBlackModel,
                    this.minimumNumberOfMeasurements,
                    aMaximumNumberOfMeasurements,
                    this.illuminantObserver);
                this.MeasurementsAveragingAssignmentViewModel =
                    this.sequentialMeasurementsAveragingAssignmentViewModel;
            }

        this.PostInitialize(true, pointsDict, imageModels, selectedTargetId);
    }

    /// <summary>
    /// Shared by both Initialize overloads. Only values below 1 are replaced: a minimum of 0 logs
    /// an error and becomes 3, while 5 is kept.
    /// </summary>
    private void PreInitialize(bool anAveragingEnabledFlag,
                               int aMinimumNumberOfMeasurements,
                               StdIlluminantObserver anIlluminantObserver)
    {
        this.averagingEnabled = anAveragingEnabledFlag;
        this.minimumNumberOfMeasurements = aMinimumNumberOfMeasurements;

        if (this.minimumNumberOfMeasurements < 1)
        {
            logger.ErrorFormat("wrong minimumNumberOfMeasurements value ({0}). Set it to default",
                               this.minimumNumberOfMeasurements);
            this.minimumNumberOfMeasurements = 3;
        }

        this.illuminantObserver = anIlluminantObserver;
    }

    /// <summary>
    /// The bool named associatedTarget only tells the comparison view model whether a reference
    /// target exists: true from the target overload, false otherwise.
    /// </summary>
    private void PostInitialize(bool associatedTarget,
                                Dictionary<int, List<MeasurementPointModel>> pointsDict,
                                List<ImageModel> imageModels,
                                int selectedTargetId = -1)
    {
        this.MeasurementsAveragingAssignmentViewModel.MeasurementValuesHaveChanged +=
            this.OnMeasurementValuesChange;
        this.MeasurementsAveragingAssignmentViewModel.MeasurementSelectionStatesHaveChanged +=
            this.OnMeasurementSelectionStatesChange;

        this.MeasurementsComparisonViewModel.Initialize(this.needsOverBlackMeasurement,
                                                        associatedTarget,
                                                        this.averagingEnabled,
                                                        pointsDict,
                                                        imageModels,
                                                        selectedTargetId);
        // Subscribes through the field, which holds the same object the property returned on the
        // line above.
        this.measurementsComparisonViewModel.MeasurementsMustBeRemoved += this.RemoveMeasurementsEvent;
        this.measurementsComparisonViewModel.MeasurementMustBeSelected += this.ChangeSelection;
    }

    public MeasurementsComparisonViewModel MeasurementsComparisonViewModel
    {
        get => this.measurementsComparisonViewModel;
        private set => this.SetValue(ref this.measurementsComparisonViewModel, value);
    }

    public MeasurementsAveragingAssignmentViewModel MeasurementsAveragingAssignmentViewModel
    {
        get => this.measurementsAveragingAssignmentViewModel;
        private set => this.SetValue(ref this.measurementsAveragingAssignmentViewModel, value);
    }

    /// <summary>
    /// A null measurement returns false and leaves the list unchanged. Any other measurement is
    /// kept in the local list even when the assignment model, keyed by its Oid, reports no match.
    /// </summary>
    public bool AssignMeasurements(ISingleMeasurementModel newMeasurement)
    {
        if (newMeasurement == null)
        {
            return false;
        }

        this.singleMeasurementModels.Add(newMeasurement);

        var matched = this.MeasurementsAveragingAssignmentViewModel.AssignMeasurement(newMeasurement.Oid, newMeasurement);

        return matched;
    }

    /// <summary>
    /// Example: averaging on with minimum 3 and 3 over-white measurements defined, but over-black
    /// needed and only 2 defined, gives false. With averaging off, one over-white measurement, plus
    /// one over-black when needed, is enough.
    /// </summary>
    public bool HasEnoughValidMeasurementsToAverage
    {
        get
        {
            var nbMini = this.averagingEnabled ? this.minimumNumberOfMeasurements : 1;

            if (nbMini > this.MeasurementsAveragingAssignmentViewModel.GetNumberOfDefinedOverWhiteMeasurements())
            {
                return false;
            }

            return  !this.needsOverBlackMeasurement ||
                    nbMini <= this.MeasurementsAveragingAssignmentViewModel.GetNumberOfDefinedOverBlackMeasurements();
        }
    }
    
    /// <summary>
    /// Requires Initialize to have run, since the assignment model it unsubscribes from is null
    /// before that. It detaches the four handlers added in PostInitialize, then disposes the
    /// comparison view model.
    /// </summary>
    public void Dispose()
    {
        // unsubscribe to avoid side effect
        this.MeasurementsAveragingAssignmentViewModel.MeasurementValuesHaveChanged -=
            this.OnMeasurementValuesChange;
        this.MeasurementsAveragingAssignmentViewModel.MeasurementSelectionStatesHaveChanged -=
            this.OnMeasurementSelectionStatesChange;
        this.measurementsComparisonViewModel.MeasurementsMustBeRemoved -= this.RemoveMeasurementsEvent;
        this.measurementsComparisonViewModel.MeasurementMustBeSelected -= this.ChangeSelection;

        this.measurementsComparisonViewModel.Dispose();
    }

    /// <summary>
    /// Return the averaged over-white + over-black measurement
    /// </summary>
    /// <returns>The averaged measurement in an Over-white and Over-black model</returns>
    public OverWhiteAndBlackModel GetAveragedOverWhiteAndBlackModel()
    {
        // Returns null rather than a partial average while the required counts are not met.
        if (!this.HasEnoughValidMeasurementsToAverage)
        {
            return null;
        }

        // The converter receives both the full list of over-white measurements and the assignment
        // model's current over-white average.
        var averagedOverWhiteMeasurement = this.inputMeasurementModelConverter.GetAveragedSingleMeasurementModelFrom(
            this.MeasurementsAveragingAssignmentViewModel.AllOverWhiteMeasurements,
            this.MeasurementsAveragingAssignmentViewModel.AverageOverWhiteMeasurementModel);

        // Stays null when no over-black is needed, so the returned model then has only an
        // over-white side.
        ISingleMeasurementModel averagedOverBlackMeasurement = null;

        if (this.needsOverBlackMeasurement)
        {
            averagedOverBlackMeasurement = this.inputMeasurementModelConverter.GetAveragedSingleMeasurementModelFrom(
                this.MeasurementsAveragingAssignmentViewModel.AllOverBlackMeasurements,
                this.MeasurementsAveragingAssignmentViewModel.AverageOverBlackMeasurementModel);
        }

        return new OverWhiteAndBlackModel(averagedOverWhiteMeasurement, averagedOverBlackMeasurement);
    }

    /// <summary>
    /// Computes the reference LabCh from the target's over-white spectrum, using the stored
    /// illuminant/observer and the target's bandpass state, or leaves it null when there is no
    /// target spectrum. The converter then builds the averaged model and returns the LabCh it
    /// actually used through the out value, which this method passes on.
    /// </summary>
    public (AveragedMeasurementModel, IColorCoordLabCh) GetAveragedMeasurementModelAndColorCoordLabCh()
    {
        IColorCoordLabCh colorCoordLabCh = null;

        if (this.MeasurementsAveragingAssignmentViewModel.TargetOverWhiteMeasurementModel?.Spectrum != null)
        {
            var source = this.MeasurementsAveragingAssignmentViewModel.TargetOverWhiteMeasurementModel.Spectrum;
            colorCoordLabCh = colorCoordinateCalculator.LabChFromSpectrum(
                source.GetDefaultSpectrum(),
                this.illuminantObserver.Illuminant,
                this.illuminantObserver.Observer,
                bandpassCorrected: source.FactsCondition.BandpassCorrectedState.ConvertToSpectrometer());
        }

        // Each read is null-propagated, so a missing average gives null spectra and gloss instead
        // of an exception. The bandpass state falls back to default(BandpassCorrectedState) when
        // the average or its conditions are missing.
        var averageOverBlackSpectrum = this.MeasurementsAveragingAssignmentViewModel.AverageOverBlackMeasurementModel?.Spectrum;
        var averagedMeasurementModel = this.averagedMeasurementModelConverter.GetAverageMeasurementModelsFrom(
            this.illuminantObserver,
            this.MeasurementsAveragingAssignmentViewModel.AverageOverWhiteMeasurementModel?.Spectrum?.GetDefaultSpectrum(),
            this.MeasurementsAveragingAssignmentViewModel.AverageOverWhiteMeasurementModel?.Spectrum?.Gloss,
            averageOverBlackSpectrum?.GetDefaultSpectrum(),
            out var effectiveColorCoordLabCh,
            colorCoordLabCh,
            bandpassCorrectedState: this.MeasurementsAveragingAssignmentViewModel.AverageOverWhiteMeasurementModel?.Spectrum?.FactsCondition?.BandpassCorrectedState.ConvertToSpectrometer() ?? 
                                    default(BandpassCorrectedState));

        return (averagedMeasurementModel, effectiveColorCoordLabCh);
    }

    private void OnMeasurementValuesChange(object sender)
    {
        this.UpdateOnChange();
    }

    /// <summary>
    /// Order matters here. Pruning comes first, so the row conversion only sees measurements still
    /// assigned. The effective LabCh is computed before the rows, which are built against it. The
    /// event is raised last, so listeners read refreshed state.
    /// </summary>
    private void UpdateOnChange()
    {
        var all = new List<MeasurementModel>();
        all.AddRange(this.MeasurementsAveragingAssignmentViewModel.AllOverWhiteMeasurements);
        all.AddRange(this.MeasurementsAveragingAssignmentViewModel.AllOverBlackMeasurements);

        RemoveUnassignedSingleMeasurementModel(all, singleMeasurementModels);

        var resultTuple = this.GetAveragedMeasurementModelAndColorCoordLabCh();
        var averagedMeasurementModel = resultTuple.Item1;
        var effectiveColorCoordLabCh = resultTuple.Item2;

        var measurements = this.inputMeasurementModelConverter.GetMeasurementAveragingModelsFromAssignedMeasurements(
            this.illuminantObserver,
            effectiveColorCoordLabCh,
            this.MeasurementsAveragingAssignmentViewModel.AllOverWhiteMeasurements,
            this.needsOverBlackMeasurement,
            this.MeasurementsAveragingAssignmentViewModel.AllOverBlackMeasurements, 
            this.singleMeasurementModels);

        this.MeasurementsComparisonViewModel.Update(measurements, averagedMeasurementModel);

        var selectedMeasurementModel = this.MeasurementsAveragingAssignmentViewModel.FindSelectedMeasurementModel();
        // Passes the selected measurement's Oid, or null when nothing is selected.
        this.MeasurementsComparisonViewModel.UpdateSelection(selectedMeasurementModel?.Oid);

        this.MeasurementValuesHaveChanged?.Invoke(this);
    }

    private void RemoveMeasurementsEvent(object sender, MeasurementsListEventArgs measurementsListEventArgs)
    {
        // A null event args object passes null to Reset; otherwise the listed measurements are
        // handed over.
        this.MeasurementsAveragingAssignmentViewModel.Reset(measurementsListEventArgs?.Measurements);
    }

    /// <summary>
    /// Selection requested in the comparison view is forwarded to the assignment model;
    /// OnMeasurementSelectionStatesChange carries changes the other way.
    /// </summary>
    private void ChangeSelection(object sender, Guid? oid)
    {
        this.MeasurementsAveragingAssignmentViewModel.Select(oid);
    }

    private void OnMeasurementSelectionStatesChange(object sender, Guid? selectedOid)
    {
        this.MeasurementsComparisonViewModel.UpdateSelection(selectedOid);
    }

    /// <summary>
    /// Public and static, so it works on any list. Example: the list holds A, B and C while only A
    /// and C are assigned, so B is removed. The assigned Oids are re-enumerated for each entry
    /// checked.
    /// </summary>
    public static void RemoveUnassignedSingleMeasurementModel(
            IEnumerable<MeasurementModel> allAssignedMeasurements,
            List<ISingleMeasurementModel> singleMeasurementModelsToClean)
    {
        singleMeasurementModelsToClean.RemoveAll(j => !allAssignedMeasurements.Select(am => am.Oid).Contains(j.Oid));
    }
}

/*
 * Runs a modal dialog that averages target or substrate measurements by wrapping a
 * MeasurementsAveragingViewModel. Initialize must come first: it clears earlier state, stores the
 * converter and facts condition, creates and subscribes a fresh child view model, and sets up the
 * Space and Enter shortcuts. Incoming samples flow from MeasurementReceived through the converter
 * into Add, which passes them to the child. Whenever the child reports changed values,
 * AveragedMeasurement is recomputed. Reset and Dispose unsubscribe and dispose the child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.ViewModels;
using Selratia.Ui.Widgets.MeasurementsAveraging.ViewModels;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.App;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;

public class TargetOrSubstrateAveragingViewModel : ColibriViewModel, IModalAverageTargetOrSubstrateMeasurementsDialogViewModel
{
    private readonly IColibriLogger logger;
    private readonly IObjectFactory objectFactory;

    /// <summary>
    /// Owned by this view model: created in Initialize and disposed in
    /// ClearMeasurementsAveragingViewModel.
    /// </summary>
    private MeasurementsAveragingViewModel measurementsAveragingViewModel;

    /// <summary>
    /// Null until the child has enough valid measurements to average, and set back to null by
    /// Reset.
    /// </summary>
    public OverWhiteAndBlackModel? AveragedMeasurement;

    /// <summary>
    /// Stored by Initialize for use by MeasurementReceived, and null before that.
    /// </summary>
    private IOverWhiteAndBlackModelConverter? overWhiteAndBlackModelConverter;

    private IFactsCondition? factsCondition;

    public TargetOrSubstrateAveragingViewModel(IColibriLogger logger, IObjectFactory objectFactory)
    {
        this.logger = logger;
        this.objectFactory = objectFactory;
    }

    public void Initialize(bool aNeedsOverBlackMeasurementFlag, bool anAveragingEnabledFlag, bool anAllOverWhiteMeasurementsFirst, int aMinimumNumberOfMeasurements, int? aMaximumNumberOfMeasurements, StdIlluminantObserver anIlluminantObserver, IOverWhiteAndBlackModelConverter aOverWhiteAndBlackModelConverter, IFactsCondition aFactsCondition)
    {
        // Ensure previous creations are cleared before we start
        Reset();

        overWhiteAndBlackModelConverter = aOverWhiteAndBlackModelConverter;
        factsCondition = aFactsCondition;

        // A fresh child is made on every Initialize. It is subscribed before it is published
        // through the property.
        var measurementsAveragingViewModel = objectFactory.Create<MeasurementsAveragingViewModel>();

        measurementsAveragingViewModel.Initialize(aNeedsOverBlackMeasurementFlag, anAveragingEnabledFlag, anAllOverWhiteMeasurementsFirst, aMinimumNumberOfMeasurements, aMaximumNumberOfMeasurements, anIlluminantObserver);
        measurementsAveragingViewModel.MeasurementValuesHaveChanged += OnMeasurementValuesChange;

        MeasurementsAveragingViewModel = measurementsAveragingViewModel;

        InitializeKeyboardShortcuts();
    }

    public bool ModalModeActive => true;

    public MeasurementsAveragingViewModel MeasurementsAveragingViewModel
    {
        get => measurementsAveragingViewModel;
        private set
        {
            SetValue(ref measurementsAveragingViewModel, value);
        }
    }

    /// <summary>
    /// Null before Initialize; after that it lists the key ids in the shortcut map.
    /// </summary>
    public List<string>? KeyboardShortcuts => actionPerKeyboardShortcut?.Keys.ToList();

    // Dictionary (Keycode/Action) to do the shortcuts
    private Dictionary<string, Action>? actionPerKeyboardShortcut;

    private void InitializeKeyboardShortcuts()
    {
        // Space starts a measurement and Enter closes the dialog.
        actionPerKeyboardShortcut = new Dictionary<string, Action>
            {
                { ShortcutKeyCode.Space.Id, MeasureAction },
                { ShortcutKeyCode.Enter.Id, ExitAction }
            };
    }

    [RamphastosCommand]
    public void TriggerShortcutCommand(string keyboardShortcut)
    {
        // Initialize must have run, because the map is dereferenced without a check. An unknown
        // key id throws instead of being ignored.
        if (!actionPerKeyboardShortcut!.ContainsKey(keyboardShortcut))
        {
            throw new InvalidOperationException("Could not find menu item for command '" + keyboardShortcut + "'.");
        }

        actionPerKeyboardShortcut[keyboardShortcut]();
    }

    public override MeasurementReceivedHandler? MeasurementReceived(
        ImprovedObservableCollection<AbstractSample>? sampleList,
        SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        // Any failure during conversion or assignment is reported as not handled instead of
        // propagating to the caller.
        try
        {
            // The ! operators assume that Initialize has already supplied the converter and the
            // facts condition.
            var singleMeasurementModel = ConvertOverWhiteAndBlackToSingleMeasurement(overWhiteAndBlackModelConverter, sampleList!, factsCondition!);

            var result = Add(singleMeasurementModel);

            return new MeasurementReceivedHandler
            {
                MeasurementWasHandled = result,
                ResponsibleObjectType = GetType()
            };
        }
        catch (Exception)
        {
            return new MeasurementReceivedHandler
            {
                MeasurementWasHandled = false,
                ResponsibleObjectType = GetType()
            };
        }
    }

    public bool Add(ISingleMeasurementModel singleMeasurementModel)
    {
        // No child exists before Initialize or after Reset or Dispose. In that case the
        // measurement is logged and refused.
        if (MeasurementsAveragingViewModel != null)
        {
            return MeasurementsAveragingViewModel.AssignMeasurements(singleMeasurementModel);
        }

        logger.DebugFormat("No MeasurementsAveragingViewModel selected. Cannot assign measurement '{0}'.", singleMeasurementModel.Oid);

        return false;
    }

    public void Dispose()
    {
        ClearMeasurementsAveragingViewModel();
    }

    /// <summary>
    /// Dispose clears only the child, while Reset also drops the averaged result.
    /// </summary>
    public void Reset()
    {
        ClearMeasurementsAveragingViewModel();
        AveragedMeasurement = null;
    }

    public bool IsAveragedMeasurementValid()
    {
        return AveragedMeasurement != null;
    }

    private void ClearMeasurementsAveragingViewModel()
    {
        if (MeasurementsAveragingViewModel == null)
        {
            return;
        }

        // Detaching before disposal keeps a late event from the old child from recomputing the
        // average.
        MeasurementsAveragingViewModel.MeasurementValuesHaveChanged -= OnMeasurementValuesChange;
        MeasurementsAveragingViewModel.Dispose();
        MeasurementsAveragingViewModel = null;
    }

    private void OnMeasurementValuesChange(object sender)
    {
        // This is a reference check: events from any other sender are only logged and never
        // applied.
        if (sender == MeasurementsAveragingViewModel)
        {
            AssignAverageMeasureToSelectedTarget();
        }
        else
        {
            logger.ErrorFormat(" OnMeasurementValuesChange Wrong sender({0}): not MeasurementsAveragingViewModel", sender);
        }
    }

    private void AssignAverageMeasureToSelectedTarget()
    {
        // Example: if the child lacks enough valid measurements, the average becomes null and
        // IsAveragedMeasurementValid returns false.
        AveragedMeasurement = MeasurementsAveragingViewModel.HasEnoughValidMeasurementsToAverage
            ? MeasurementsAveragingViewModel.GetAveragedOverWhiteAndBlackModel()
            : null;
    }

    private void MeasureAction()
    {
        // Runs on the thread pool so the shortcut handler returns at once, and passes in the view
        // model's cancellation token.
        Task.Run(() => MeasureAsync(RamphastosCancellationToken));
    }

    private void ExitAction()
    {
        // Closes only when the topmost modal hosts a dialog of this type. Its action command runs
        // on the thread pool and is not awaited here.
        var m = GetTopModal();

        if (m?.ModalDialogViewModel is TargetOrSubstrateAveragingViewModel)
        {
            Task.Run(async () => await m.ActionCommand.Execute().ConfigureAwait(false));
        }
        else
        {
            logger.Error("TargetOrSubstrateAveragingViewModel not found ");
        }
    }
}

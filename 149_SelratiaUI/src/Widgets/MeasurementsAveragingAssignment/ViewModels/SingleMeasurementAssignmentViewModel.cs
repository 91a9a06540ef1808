/*
 * Assignment view model for exactly one over-white and, optionally, one over-black measurement,
 * with no averaging. Slot add/remove buttons and average models are hidden, and the minimum and
 * maximum counts are both 1. After each measurement, SelectNewMeasurement moves selection from the
 * over-white slot to the over-black slot, then clears it.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Interfaces;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment.ViewModels;

public class SingleMeasurementAssignmentViewModel : MeasurementsAveragingAssignmentViewModel
{
    #region constructor

    public SingleMeasurementAssignmentViewModel(IColibriLogger logger, IWhiteLabelService whiteLabelService,
        IColorCoordinateCalculator colorCoordinateCalculator, MeasurementModelAverageCalculator measurementModelAverageCalculator)
        : base(logger, whiteLabelService, colorCoordinateCalculator, measurementModelAverageCalculator)
    {
    }

    #endregion

    #region initialization

    public void Initialize(bool needsOverBlackMeasurement, StdIlluminantObserver anIlluminantObserver)
    {
        // Hiding the slot buttons matches the fixed count of 1 passed as both the minimum and the
        // maximum.
        ShowAddMeasurementSlotButton = false;
        ShowRemoveMeasurementSlotButton = false;
        ShowAverageMeasurementModels = false;

        // The last argument is false here, whereas the sequential view model passes true.
        InitializeInternal(needsOverBlackMeasurement, null, null, 1, 1, anIlluminantObserver, false);
    }

    public void Initialize(ISingleMeasurementModel overWhiteTargetSpectrum, ISingleMeasurementModel? overBlackTargetSpectrum, StdIlluminantObserver anIlluminantObserver)
    {
        ShowAddMeasurementSlotButton = false;
        ShowRemoveMeasurementSlotButton = false;
        ShowAverageMeasurementModels = false;

        InitializeInternal(overBlackTargetSpectrum != null, overWhiteTargetSpectrum, overBlackTargetSpectrum, 1, 1, anIlluminantObserver, false);
    }

    #endregion

    #region measurement model state

    /// <summary>
    /// Works only on slot 0 of each list. When over-black is not needed, selecting over-white and
    /// then calling this leaves nothing selected; otherwise a second call clears the over-black
    /// selection.
    /// </summary>
    protected override void SelectNewMeasurement()
    {
        if (AllOverWhiteMeasurements[0].IsSelected)
        {
            AllOverWhiteMeasurements[0].IsSelected = false;

            if (NeedsOverBlackMeasurement)
            {
                AllOverBlackMeasurements[0].IsSelected = true;
            }
        }
        else if (AllOverBlackMeasurements[0].IsSelected)
        {
            AllOverBlackMeasurements[0].IsSelected = false;
        }
    }

    #endregion
}

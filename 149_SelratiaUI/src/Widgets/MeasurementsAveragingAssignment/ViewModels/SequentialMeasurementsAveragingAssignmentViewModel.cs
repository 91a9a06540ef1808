/*
 * Averaging assignment view model in which selection alternates between the over-white and
 * over-black slot lists after each measurement. Both Initialize overloads delegate to the base
 * InitializeInternal. One takes the over-black requirement explicitly; the other derives it from
 * whether an over-black target spectrum is supplied. SelectNewMeasurement clears the current
 * selection and picks the first undefined slot in the opposite list, falling back to the same
 * list.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment.ViewModels;

public class SequentialMeasurementsAveragingAssignmentViewModel : MeasurementsAveragingAssignmentViewModel
{
    #region constructor

    public SequentialMeasurementsAveragingAssignmentViewModel(IColibriLogger logger, IWhiteLabelService whiteLabelService,
        IColorCoordinateCalculator colorCoordinateCalculator, MeasurementModelAverageCalculator measurementModelAverageCalculator)
        : base(logger, whiteLabelService, colorCoordinateCalculator, measurementModelAverageCalculator)
    {
    }

    #endregion

    #region initialization

    public void Initialize(bool needsOverBlackMeasurement, int aMinimumNumberOfMeasurements, int? aMaximumNumberOfMeasurements, StdIlluminantObserver anIlluminantObserver)
    {
        // No target spectra are supplied, so both targets are passed as null.
        InitializeInternal(needsOverBlackMeasurement, null, null, aMinimumNumberOfMeasurements, aMaximumNumberOfMeasurements, anIlluminantObserver, true);
    }

    public void Initialize(ISingleMeasurementModel overWhiteTargetSpectrum, ISingleMeasurementModel? overBlackTargetSpectrum, int aMinimumNumberOfMeasurements,
        int? aMaximumNumberOfMeasurements, StdIlluminantObserver anIlluminantObserver)
    {
        // A null over-black target means no over-black measurements are required.
        InitializeInternal(overBlackTargetSpectrum != null, overWhiteTargetSpectrum, overBlackTargetSpectrum, aMinimumNumberOfMeasurements, aMaximumNumberOfMeasurements, anIlluminantObserver, true);
    }

    #endregion

    #region measurement model state

    /// <summary>
    /// Example: with an over-white slot selected and over-black slots [defined, undefined], the
    /// second over-black slot becomes selected. If every over-black slot is defined, the first
    /// undefined over-white slot is chosen instead. If no slot is undefined, nothing stays
    /// selected.
    /// </summary>
    protected override void SelectNewMeasurement()
    {
        foreach (var targetOverWhiteMeasurement in AllOverWhiteMeasurements)
        {
            // Only the first selected over-white slot is handled, because every path below
            // returns.
            if (!targetOverWhiteMeasurement.IsSelected) continue;

            targetOverWhiteMeasurement.IsSelected = false;

            var targetOverBlackMeasurement = GetFirstUnDefinedMeasurementModel(AllOverBlackMeasurements);
            if (targetOverBlackMeasurement != null)
            {
                targetOverBlackMeasurement.IsSelected = true;
                return;
            }

            var targetOverWhiteMeasurement1 = GetFirstUnDefinedMeasurementModel(AllOverWhiteMeasurements);
            if (targetOverWhiteMeasurement1 != null)
            {
                targetOverWhiteMeasurement1.IsSelected = true;
            }

            return;
        }

        // Reached only when no over-white slot was selected.
        foreach (var targetOverBlackMeasurement in AllOverBlackMeasurements)
        {
            if (!targetOverBlackMeasurement.IsSelected) continue;

            targetOverBlackMeasurement.IsSelected = false;

            var targetOverWhiteMeasurement = GetFirstUnDefinedMeasurementModel(AllOverWhiteMeasurements);
            if (targetOverWhiteMeasurement != null)
            {
                targetOverWhiteMeasurement.IsSelected = true;
                return;
            }

            var targetOverBlackMeasurement1 = GetFirstUnDefinedMeasurementModel(AllOverBlackMeasurements);
            if (targetOverBlackMeasurement1 != null)
            {
                targetOverBlackMeasurement1.IsSelected = true;
            }

            // Returning here leaves any later selected over-black slots untouched.
            return;
        }
    }

    #endregion
}

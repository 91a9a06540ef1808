/*
 * Specialises the averaging-assignment view model so that over-white measurements are handled
 * before over-black ones. Both Initialize overloads forward to the base InitializeInternal. The
 * first passes no target spectra, while the second passes them and derives the over-black
 * requirement from whether an over-black target is given. SelectNewMeasurement moves the current
 * selection to the candidate returned by GetFirstUnDefinedMeasurementModel. It searches the
 * over-white list first and turns to the over-black list only when over-black measurements are
 * needed.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment.ViewModels
{
    public class AllOverWhiteFirstMeasurementsAveragingAssignmentViewModel : MeasurementsAveragingAssignmentViewModel
    {
        public AllOverWhiteFirstMeasurementsAveragingAssignmentViewModel(IColibriLogger logger, IWhiteLabelService whiteLabelService, IColorCoordinateCalculator colorCoordinateCalculator, MeasurementModelAverageCalculator measurementModelAverageCalculator) : base(logger, whiteLabelService, colorCoordinateCalculator, measurementModelAverageCalculator)
        {
        }

        public void Initialize(bool needsOverBlackMeasurement, int aMinimumNumberOfMeasurements, int? aMaximumNumberOfMeasurements, StdIlluminantObserver anIlluminantObserver)
        {
            // No target spectra are supplied, so the over-black requirement comes straight from
            // the caller's flag.
            InitializeInternal(needsOverBlackMeasurement, null, null, aMinimumNumberOfMeasurements, aMaximumNumberOfMeasurements, anIlluminantObserver, true);
        }

        public void Initialize(ISingleMeasurementModel overWhiteTargetSpectrum, ISingleMeasurementModel overBlackTargetSpectrum, int aMinimumNumberOfMeasurements, int? aMaximumNumberOfMeasurements, StdIlluminantObserver anIlluminantObserver)
        {
            InitializeInternal(overBlackTargetSpectrum != null, overWhiteTargetSpectrum, overBlackTargetSpectrum, aMinimumNumberOfMeasurements, aMaximumNumberOfMeasurements, anIlluminantObserver, true);
        }

        protected override void SelectNewMeasurement()
        {
            //As default; select the first over white measurement and if it is not defined than select the next undefined over white measurement
            //if there is no undefined over white measurement than select the first over black measurement, if it is not defined than select the next undefined
            //over black measurement otherwise leave the first selected
            foreach (var measurement in AllOverWhiteMeasurements)
            {
                // Only the first selected over-white measurement is handled. It is deselected
                // before the search, so a null candidate leaves nothing selected.
                if (!measurement.IsSelected) continue;
                measurement.IsSelected = false;
                var newSelectedOverWhiteMeasurement =
                    GetFirstUnDefinedMeasurementModel(AllOverWhiteMeasurements);
                if (newSelectedOverWhiteMeasurement != null)
                {
                    newSelectedOverWhiteMeasurement.IsSelected = true;
                }
                else
                {
                    // When no over-white candidate remains, the selection moves to the over-black
                    // list only if over-black measurements are needed.
                    if (!NeedsOverBlackMeasurement) return;
                    var newSelectedOverBlackMeasurement =
                        GetFirstUnDefinedMeasurementModel(AllOverBlackMeasurements);
                    if (newSelectedOverBlackMeasurement != null)
                    {
                        newSelectedOverBlackMeasurement.IsSelected = true;
                    }
                }

                // Returning here stops the over-black scan below from also moving a selection.
                return;
            }

            // Reached only when no over-white measurement was selected. The over-black list is
            // then handled the same way, and the first selected entry ends the loop.
            if (!NeedsOverBlackMeasurement) return;
            foreach (var measurement in AllOverBlackMeasurements)
            {
                if (!measurement.IsSelected) continue;
                measurement.IsSelected = false;
                var newSelectedOverBlackMeasurement =
                    GetFirstUnDefinedMeasurementModel(AllOverBlackMeasurements);
                if (newSelectedOverBlackMeasurement != null)
                {
                    newSelectedOverBlackMeasurement.IsSelected = true;
                }
                break;
            }
        }
    }
}

/*
 * Context-menu parameters that carry the measurements view model whose history is to be cleared;
 * the value may be null.
 */
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class ClearMeasurementHistoryCommandParameters : ContextMenuParameters
    {
        public IMeasurementsViewModel MeasurementsViewModel { get; }

        public ClearMeasurementHistoryCommandParameters(IMeasurementsViewModel measurementsViewModel)
        {
            this.MeasurementsViewModel = measurementsViewModel;
        }
    }
}

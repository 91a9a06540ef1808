/*
 * Initializes asynchronously, and reports or clears the measurement history, returning a bool each
 * time.
 */
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface IMeasurementsViewModel
{
    Task InitAsync();

    bool HasMeasurements();
    bool ClearMeasurementHistory();
}

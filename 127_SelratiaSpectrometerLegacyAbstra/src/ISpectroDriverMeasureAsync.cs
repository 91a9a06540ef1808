/*
 * Async counterpart of ISpectroDriver.Measure that returns a bool and supports cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverMeasureAsync
{
    Task<bool> MeasureAsync(CancellationToken ct = default);
}

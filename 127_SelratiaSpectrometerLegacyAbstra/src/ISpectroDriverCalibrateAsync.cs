/*
 * Async counterpart of ISpectroDriver.Calibrate, cancellable through an optional token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverCalibrateAsync
{
    Task CalibrateAsync(CancellationToken ct = default);
}

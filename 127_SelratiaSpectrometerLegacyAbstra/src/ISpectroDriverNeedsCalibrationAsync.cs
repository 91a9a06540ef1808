/*
 * Async query for whether the driver needs calibration, with an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverNeedsCalibrationAsync
{
    Task<bool> NeedsCalibrationAsync(CancellationToken ct = default);
}

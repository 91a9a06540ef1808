/*
 * Async counterpart of ISpectroDriver.InitLocalTrigger that returns a bool and takes an optional
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverInitLocalTriggerAsync
{
    Task<bool> InitLocalTriggerAsync(CancellationToken ct = default);
}

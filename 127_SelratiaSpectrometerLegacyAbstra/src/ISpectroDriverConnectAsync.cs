/*
 * Async connection check that returns a ConnectionResponse and lets callers suppress message boxes
 * or cancel.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverConnectAsync
{
    Task<ConnectionResponse> CheckConnectionAsync(bool suppressMessageBoxes = false, CancellationToken ct = default);
}

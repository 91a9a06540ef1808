/*
 * Declares an async lookup of the protocol handler application name.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IWebMeasurementsService
{
    Task<string> GetProtocolHandlerApplicationNameAsync(CancellationToken ct = default);
}

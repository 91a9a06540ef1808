/*
 * Declares an async, cancellable initialization that yields a string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.Spectro;

public interface IWebMeasurementSubscriber
{
  Task<string> InitializeAsync(CancellationToken cancellationToken);
}

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IStartupChecker
{
    /// <summary>
    /// Checks important startup things. A <see cref="ColibriWarning"/> will be raised up there is some warning detected.
    /// Typically it is not necessary to check existing connections on a restart because there is no profile switching at runtime.
    /// </summary>
    /// <param name="ct"></param>
    /// <returns></returns>
    Task<IReadOnlyCollection<ColibriWarning>> CheckAsync(CancellationToken ct = default);
}

using Selratia.Domain.Tuples;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IStartupInfoMessageChecker
{
    /// <summary>
    /// Checks important startup things. A <see cref="ColibriInformation"/> will be raised up there is some important information for the user detected.
    /// </summary>
    /// <param name="ct"></param>
    /// <returns></returns>
    Task<IReadOnlyCollection<ColibriInformation>> GetInfoMessagesAsync(CancellationToken ct = default);
}

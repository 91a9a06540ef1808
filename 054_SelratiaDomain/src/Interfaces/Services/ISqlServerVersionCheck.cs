/*
 * Declares an async database server compatibility check returning a flag and a message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface ISqlServerVersionCheck
{
    Task<Tuple<bool, string>> IsCompatibleAsync(CancellationToken ct = default);
}

/*
 * Declares an asynchronous scan for cancelled tasks that hands task Guids, with a token, to a
 * supplied callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IRecipeCalculationTaskCanceller
{
    Task LookForCancelledTasksAsync(CancellationToken cancellationToken, Action<Guid, CancellationToken> action);
}

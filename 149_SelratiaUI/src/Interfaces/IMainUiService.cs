/*
 * Asynchronously tries to close an IClosableAware, returning a bool and taking a continuation
 * function.
 */
using System;

using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface IMainUiService
{
    public Task<bool> TryCloseAsync(IClosableAware closableAware, Func<Task> actionToBeContinued, CancellationToken ct);
}

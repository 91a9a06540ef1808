using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Monitors changes. Maually transactions will not be monitored, but the result can be written using IMonitorToken.
/// </summary>
public interface IDataMonitor
{
   /// <summary>
   /// Monitors changes of a task which returns a <see cref="HttpResponseMessage"/>.
   /// </summary>
   /// <param name="responseTask">The task which returns <see cref="HttpResponseMessage"/>.</param>
   IMonitorToken MonitorSave( Type type, Task<HttpResponseMessage> responseTask );

   /// <summary>
   /// The current <see cref="MonitorStatus"/> of this instance.
   /// </summary>
   MonitorStatus Status { get; }

   /// <summary>
   /// The number of running tasks.
   /// </summary>
   int NoOfRunningTasks { get; }

   /// <summary>
   /// Starts waiting for pending tasks.
   /// </summary>
   /// <param name="waitTime">Timeout for waiting.</param>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="progress"> <see cref="IProgress{T}"/></param>
   Task WaitForPendingSaveTasksAsync( TimeSpan waitTime, CancellationToken cancellationToken, IProgress<ProgressInformation>? progress = null );
}

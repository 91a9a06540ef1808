namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// IMonitorToken specifies an token to be used in <see cref="IDataMonitor.MonitorSave(Type, Task{HttpResponseMessage})"/>.
/// </summary>
public interface IMonitorToken
{
   /// <summary>
   /// The key (<see cref="Guid"/>) of the token.
   /// </summary>
   Guid Key { get; set; }

   /// <summary>
   /// The start time of the <see cref="IMonitorToken"/>.
   /// </summary>
   DateTime StartTime { get; }

   /// <summary>
   /// The type of the entitity that triggered the save build up.
   /// </summary>
   Type? Type { get; }
}

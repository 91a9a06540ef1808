/*
 * Identifies one monitored save by its GUID key, the type given at registration and the UTC time
 * the token was created.
 */
using System;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.WebApiPersistence.Client
{
    public class MonitorToken : IMonitorToken
    {
        public Guid Key { get; set; }
        public DateTime StartTime { get; }
        public Type Type { get; }

        public MonitorToken(Guid key, Type type)
        {
            Type = type;
            StartTime = DateTime.UtcNow;
            Key = key; 
        }
    }
}

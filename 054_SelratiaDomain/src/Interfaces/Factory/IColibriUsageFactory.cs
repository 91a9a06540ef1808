/*
 * Builds a usage record for one event, tying the application user name to the local account,
 * machine name and IP address.
 */
using System;

using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColibriUsageFactory
    {
        /// <summary>
        /// dateTime is nullable, so the event time can be left unset.
        /// </summary>
        ColibriUsage Create(string colibriUserName, ColibriUsageEvent usageEvent, DateTime? dateTime, string localUserName, string machineName, string ipAdress);
    }
}

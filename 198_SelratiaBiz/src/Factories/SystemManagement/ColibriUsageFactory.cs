/*
 * Builds a ColibriUsage record from a user name, a usage event, a time, a local user name, a
 * machine name and an IP address. Each string is checked against a length limit before anything is
 * created. The event is stored as its EventString rather than as the event object.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SystemManagement
{
    public class ColibriUsageFactory : EntityFactoryBase<ColibriUsage>, IColibriUsageFactory
    {
        public ColibriUsage Create(string colibriUserName,
            ColibriUsageEvent usageEvent,
            DateTime? dateTime,
            string localUserName,
            string machineName,
            string ipAdress)
        {
            // The null-conditional length checks let null values through, because a lifted
            // comparison with null is false: a null colibriUserName passes, while one of 256
            // characters throws. The limit is 255 for every string except the address, which
            // allows 50.
            if (colibriUserName?.Length > 255)
            {
                throw new ArgumentException("Maximum length of 255 exceeded!", nameof(colibriUserName));
            }

            if (usageEvent?.EventString?.Length > 255)
            {
                throw new ArgumentException("Maximum length of 255 exceeded!", nameof(usageEvent));
            }

            if (localUserName?.Length > 255)
            {
                throw new ArgumentException("Maximum length of 255 exceeded!", nameof(localUserName));
            }

            if (machineName?.Length > 255)
            {
                throw new ArgumentException("Maximum length of 255 exceeded!", nameof(machineName));
            }

            if (ipAdress?.Length > 50)
            {
                throw new ArgumentException("Maximum length of 50 exceeded!", nameof(ipAdress));
            }

            var colibriUsage = Create();
            colibriUsage.ColibriUsername = colibriUserName;
            // A null usageEvent stores a null Event instead of throwing.
            colibriUsage.Event = usageEvent?.EventString;
            colibriUsage.DateTime = dateTime;
            colibriUsage.LocalUsername = localUserName;
            colibriUsage.Machinename = machineName;
            colibriUsage.IpAddress = ipAdress;

            return colibriUsage;
        }
    }
}

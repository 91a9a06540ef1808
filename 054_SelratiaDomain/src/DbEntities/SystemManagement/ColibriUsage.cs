/*
 * Records one usage event: the application user name, an event string, a timestamp, and the local
 * user name, machine name and IP address it came from. Every value is stored as written through
 * SetValuePersistent, with no parsing or validation in this class.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class ColibriUsage : ModelBase
    {
        private string colibriUsername;
        private string _Event;
        private DateTime? dateTime;
        private string localUsername;
        private string machinename;
        private string iPAddress;

        [ModelProperty(PropertyAlias = "CoUsNa")]
        public string ColibriUsername
        {
            get { return colibriUsername; }
            set { SetValuePersistent(ref colibriUsername, value, nameof(ColibriUsername)); }
        }

        /// <summary>
        /// Event is a plain string, not an enum, so this class accepts any text.
        /// </summary>
        [ModelProperty(PropertyAlias = "Ev")]
        public string Event
        {
            get { return _Event; }
            set { SetValuePersistent(ref _Event, value, nameof(Event)); }
        }

        /// <summary>
        /// Declared with new, like CNWSession's DateTime, so a ModelBase-typed reference does not
        /// reach it.
        /// </summary>
        [ModelProperty(PropertyAlias = "DaTi")]
        public new DateTime? DateTime
        {
            get { return dateTime; }
            set { SetValuePersistent(ref dateTime, value, nameof(DateTime)); }
        }

        [ModelProperty(PropertyAlias = "LoUsNa")]
        public string LocalUsername
        {
            get { return localUsername; }
            set { SetValuePersistent(ref localUsername, value, nameof(LocalUsername)); }
        }

        [ModelProperty(PropertyAlias = "Ma")]
        public string Machinename
        {
            get { return machinename; }
            set { SetValuePersistent(ref machinename, value, nameof(Machinename)); }
        }

        /// <summary>
        /// Stored as a string; nothing here checks the address format.
        /// </summary>
        [ModelProperty(PropertyAlias = "IpAd")]
        public string IpAddress
        {
            get { return iPAddress; }
            set { SetValuePersistent(ref iPAddress, value, nameof(IpAddress)); }
        }
    }
}

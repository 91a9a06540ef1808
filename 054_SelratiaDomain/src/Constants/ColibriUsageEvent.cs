/*
 * Defines a closed set of usage event values, each wrapping one event string, and maps a received
 * string back to its shared instance. Every instance registers itself in a static lookup as it is
 * built, so FromEventString can only find the seven instances declared below.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// All Colibri UsageEvents to be registered on Server
    /// </summary>
    public class ColibriUsageEvent
    {
        /// <summary>
        /// Must stay declared above the instances: static initializers run in text order, and the
        /// constructor adds to this dictionary.
        /// </summary>
        private static readonly Dictionary<string, ColibriUsageEvent> dictionary = new Dictionary<string, ColibriUsageEvent>();

        public static readonly ColibriUsageEvent ColibriLogin = new ColibriUsageEvent("LOGIN");
        public static readonly ColibriUsageEvent ColibriLogout = new ColibriUsageEvent("LOGOUT");
        public static readonly ColibriUsageEvent WebLogin = new ColibriUsageEvent("WEB_LOGIN");
        public static readonly ColibriUsageEvent WebLogout = new ColibriUsageEvent("WEB_LOGOUT");
        public static readonly ColibriUsageEvent CgwLogin = new ColibriUsageEvent("CGW_LOGIN");
        public static readonly ColibriUsageEvent CgwLogout = new ColibriUsageEvent("CGW_LOGOUT");
        public static readonly ColibriUsageEvent BrandColorWsLogin = new ColibriUsageEvent("BRANDCOLORWS_LOGIN");

        private ColibriUsageEvent(string eventString)
        {
            EventString = eventString;
            // A repeated event string would make Add throw while the type initializes.
            dictionary.Add(EventString, this);
        }

        public string EventString { get; }

        public static ColibriUsageEvent FromEventString(string eventString)
        {
            // An unknown string, matched case-sensitively, yields null rather than an exception.
            return dictionary.TryGetValue(eventString, out ColibriUsageEvent loginEvent) ? loginEvent : null;
        }

        public override string ToString()
        {
            return EventString;
        }
    }
}

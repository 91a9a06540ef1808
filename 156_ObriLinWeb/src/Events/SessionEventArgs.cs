/*
 * Event data holding a single session id, set in the constructor and read-only afterwards.
 */
using System;

namespace ObriLin.Web.Events
{
    public class SessionEventArgs : EventArgs
    {
        public SessionEventArgs(string sessionId)
        {
            SessionId = sessionId;
        }

        public string SessionId { get; private set; }
    }
}

/*
 * Event data for a change of session id: the old id, the new id and a reason of any object type,
 * all set once at construction.
 */
using System;

namespace ObriLin.Web.Events
{
    
    public class SessionIdChangeEventArgs : EventArgs
    {
        public SessionIdChangeEventArgs(string oldSessionId, string newSessionId, object reason)
        {
            OldSessionId = oldSessionId;
            NewSessionId = newSessionId;
            Reason = reason;
        }

        public string OldSessionId { get; private set; }

        public string NewSessionId { get; private set; }

        public object Reason { get; private set; }
    }
}

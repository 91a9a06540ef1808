/*
 * Carries two window ids for an event: the window to open and the window it was requested from,
 * both fixed at construction.
 */
using System;

namespace ObriLin.Web.Events
{
    public class OpenViewRequestedEventArgs : EventArgs
    {
        public OpenViewRequestedEventArgs(string windowId, string originWindowId)
        {
            WindowId = windowId;
            OriginWindowId = originWindowId;
        }

        public string WindowId { get; private set; }

        public string OriginWindowId { get; private set; }
    }
}

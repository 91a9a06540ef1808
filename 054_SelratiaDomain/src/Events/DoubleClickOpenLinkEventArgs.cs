/*
 * Reports whether opening a link on double-click succeeded, as a flag fixed at construction.
 */
using System;

namespace Selratia.Domain.Events
{
    public class DoubleClickOpenLinkEventArgs : EventArgs
    {
        public bool Success { get; private set; }

        public DoubleClickOpenLinkEventArgs(bool success)
        {
            Success = success;
        }
    }
}

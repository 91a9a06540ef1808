/*
 * Wraps one exception in event arguments so it can travel through an event-handler style delegate.
 */
using System;

namespace Selratia.Licensing.Ui.MessageBox
{
    public class ExceptionEventArgs : EventArgs
    {
        readonly Exception exception;

        public ExceptionEventArgs(Exception exception)
        {
            this.exception = exception;
        }

        public Exception Exception => exception;
    }
}

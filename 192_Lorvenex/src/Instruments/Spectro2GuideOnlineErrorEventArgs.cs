/*
 * Carries an error number and message for an online error event. Both values are set once in the
 * constructor and are read-only afterwards.
 */
using System;

namespace Lorvenex.Instruments
{
    public class Spectro2GuideOnlineErrorEventArgs : EventArgs
    {
        public int ErrorNumber { get; }

        public string ErrorMessage { get; }

        public Spectro2GuideOnlineErrorEventArgs(int errorNumber, string errorMessage)
        {
            this.ErrorNumber = errorNumber;
            this.ErrorMessage = errorMessage;
        }
    }
}

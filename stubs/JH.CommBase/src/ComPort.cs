// Stand-in for JH.CommBase's line-oriented serial port: no port is ever open, so no instrument answers.
using System;

namespace JH.CommBase
{
    public class ComPort : IDisposable
    {
        /// <summary>A line received from the instrument (handed to the driver's receive handler).</summary>
        public class ReceiveEventArgs : EventArgs
        {
            public string s;
        }

        /// <summary>An error while receiving (handed to the driver's receive-exception handler).</summary>
        public class ReceiveExceptionEventArgs : EventArgs
        {
            public Exception exception;
        }

        /// <summary>Sends a command and waits for the reply line; with no open port there is none.</summary>
        public string Transact(string command)
        {
            throw new InvalidOperationException("The serial port is not open.");
        }

        /// <summary>Sends a command without waiting for a reply; with no open port it cannot be sent.</summary>
        public void SendCommand(string command)
        {
            throw new InvalidOperationException("The serial port is not open.");
        }

        /// <summary>State of the Clear To Send line: low, as no instrument is attached.</summary>
        public bool CTS()
        {
            return false;
        }

        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>The error the port raises when it cannot be opened or a transfer fails.</summary>
    public class CommPortException : Exception
    {
        public CommPortException(string description) : base(description)
        {
        }
    }
}

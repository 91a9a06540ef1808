/*
 * Carries one string read from a named pipe to the handlers of NamedPipeServer.MessageEvent, which
 * builds a new instance for each message it reads.
 */
using System;
using System.Diagnostics;

namespace Selratia.IPC
{
    /// <summary>
    /// Object to wrap the message received through a named pipe.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        #region Public properties

        private string message;

        /// <summary>
        /// The setter lets a handler replace the text, but the server never reads the instance back
        /// after raising the event.
        /// </summary>
        public string Message
        {
            [DebuggerStepThrough]
            get { return message; }
            [DebuggerStepThrough]
            set { message = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the MessageEventArgs class with a message.
        /// </summary>
        /// <param name="message"></param>
        public MessageEventArgs(string message)
        {
            this.message = message;
        }
        #endregion
    }
}

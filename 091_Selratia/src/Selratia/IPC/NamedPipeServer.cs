/*
 * Listens on a named pipe on a background thread and turns each client connection into one
 * MessageEvent carrying the string read from it. Open builds the ServerPipeConnection from Name
 * and starts PipeListener, which repeats connect, read, raise and disconnect for as long as it
 * runs. Close interrupts that thread and disposes the connection. Name must be set, by the
 * constructor or the property, before Open, and handlers run on the pipe thread, not on the thread
 * that called Open.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Selratia.IPC.NamedPipes;
using log4net;

namespace Selratia.IPC
{
    public class NamedPipeServer
    {
        #region Public fields

        public delegate void MessageEventHandler(object sender, MessageEventArgs requestEventArgs);
        
        #endregion

        #region Public events
        
        /// <summary>
        /// Raised once per read, on the pipe thread; an exception thrown by a handler is caught and
        /// logged in PipeListener, and the loop goes on to the next client.
        /// </summary>
        public event MessageEventHandler MessageEvent;

        #endregion
        #region Public Properties
        private string name;

        public string Name
        {
            [DebuggerStepThrough]
            get { return name; }
            [DebuggerStepThrough]
            set { name = value; }
        }

        #endregion

        #region Private fields

        // named pipe server
        private static readonly ILog Log = LogManager.GetLogger(typeof(NamedPipeServer));
        /// <summary>
        /// Passed unchanged to ServerPipeConnection, in this order, as the out and in buffer sizes
        /// and the read limit.
        /// </summary>
        private const uint outBuffer = 512;
        private const uint inBuffer = 512;
        private const int MAX_READ_BYTES = 5000;
        
        /// <summary>
        /// Both are created by Open and then shared between PipeListener and Close, so Open must
        /// have run before Close.
        /// </summary>
        private ServerPipeConnection connection;
        private Thread pipeThread;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the NamedPipeServer class.
        /// </summary>
        public NamedPipeServer()
        {
        }

        /// <summary>
        /// Creates a new instance of the NamedPipeServer class with a name for the pipe.
        /// </summary>
        /// <param name="name"></param>
        public NamedPipeServer(string name)
        {
            this.name = name;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialised and opens the named pipe.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if Name has not been set.</exception>
        public void Open()
        {
            // Null and empty names are both rejected, so an empty string also raises
            // ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "Name must not be null or zero length!");
            }
            connection = new ServerPipeConnection(name, outBuffer, inBuffer,MAX_READ_BYTES, 1);
            pipeThread = new Thread(PipeListener);
            
            // A background thread does not keep the process alive once the foreground threads have
            // ended.
            pipeThread.IsBackground = true;
            // The native handle in the name tells the threads of several servers apart in a
            // debugger.
            pipeThread.Name = "Named Pipe Thread " + connection.NativeHandle;
            pipeThread.Start();
        }
        /// <summary>
        /// Closes the named pipe.
        /// </summary>

        public void Close()
        {
            if (pipeThread.IsAlive)
            {
                // Interrupt only takes effect when the thread is in, or next enters, a managed
                // wait. If that happens inside Read, the inner catch logs it and the loop
                // continues; anywhere else it reaches the outer catch and ends the loop.
                pipeThread.Interrupt();
            }
            // The connection is disposed without waiting for the listener thread to exit.
            connection?.Dispose();
        }

        #endregion

        #region Private methods

        private void PipeListener()
        {
            try
            {
                while(true)
                {
                    // Each pass serves exactly one client: connect, read a single message, then
                    // disconnect.
                    connection.Connect();
                    
                    try
                    {
                        string message = connection.Read();
                        // With no subscribers, the message is still read and then dropped.
                        if (MessageEvent != null)
                        {
                            MessageEventArgs args = new MessageEventArgs(message);
                            MessageEvent(this, args );
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in Read or in a handler only affects this client; the loop
                        // still disconnects and waits for the next one.
                        Log.Error(ex.Message, ex);
                    }

                    // Disconnect sits outside the inner try, so an exception here, like one from
                    // Connect, reaches the outer catch and stops the listener.
                    connection.Disconnect();

                }
            }
            catch (Exception e)
            {
                // Anything caught here ends the thread, and no further messages are raised until
                // Open is called again.
                Log.Fatal(e.Message, e);
            }
        }

        #endregion
    }
}

/*
 * Sends one command over TCP and reads one reply line. Each call opens a new connection to the
 * configured host and port, writes the command in ASCII followed by a newline, reads a single
 * line, and disposes the stream and client. A lock makes calls on the same instance run one at a
 * time. An exception is logged and reported as (false, empty string).
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.IO;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Dispenser.Driver
{
    class MettlerEthernetConnection : IMettlerConnection
    {
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory.CreateLogger<MettlerEthernetConnection>();
        private MettlerToledoIcs425DispenserConfiguration configuration;
        private readonly object lockObject = new object();

        public MettlerEthernetConnection(MettlerToledoIcs425DispenserConfiguration configuration)
        {
            // Only the configuration is kept; no socket exists between calls.
            this.configuration = configuration;
        }



        public Tuple<bool, string> SendCommand(string command)
        {
            lock (lockObject)
            {
                try
                {
                    // A raw stream write adds no terminator, so the newline is appended here to
                    // end the command line.
                    command = command + "\n";
                    using (var tcpSocket = new TcpClient(configuration.Host, configuration.Port))
                    {
                        Byte[] dataToSend = Encoding.ASCII.GetBytes(command);
                        using (NetworkStream networkStream = tcpSocket.GetStream())
                        {
                            networkStream.Write(dataToSend, 0, dataToSend.Length);
                            Log.Debug("Sent: " + command);

                            string responseString = string.Empty;
                            using (StreamReader reader = new StreamReader(networkStream))
                            {
                                // Blocks until a line ending arrives or the peer closes the
                                // connection; only the first line is used.
                                responseString = reader.ReadLine();
                            }

                            Log.Debug("Received: " + responseString);
                            networkStream.Close();
                            tcpSocket.Close();

                            return new(true, responseString);
                        }
                    }


                }
                catch (Exception exc)
                {
                    Log.Error(exc);
                }


                return new(false, string.Empty);
            }

        }



    }
}

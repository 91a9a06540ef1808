/*
 * Sends one command over a serial port and reads one reply line. The port is built from the
 * configured settings but opened only inside SendCommand and closed in its finally block, so it is
 * never held open between commands. A lock makes calls on the same instance run one at a time. An
 * exception is logged and reported as (false, empty string).
 */
using System;
using System.IO.Ports;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Dispenser.Driver
{
    class MettlerComConnection : IMettlerConnection
    {
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory.CreateLogger<MettlerComConnection>();
        private readonly SerialPort serialPort;
        private readonly object lockObject = new object();

        public MettlerComConnection(MettlerToledoIcs425DispenserConfiguration configuration)
        {

            // Building the port does not open it; the read and write timeouts set here limit how
            // long each exchange can block.
            serialPort = new SerialPort(configuration.ComPort, configuration.BaudRate, configuration.ParityBit, configuration.Bits, configuration.StopBits);
            serialPort.Handshake = configuration.HandShake;
            serialPort.ReadTimeout = configuration.ReadTimeout;
            serialPort.WriteTimeout = configuration.WriteTimeout;
            Log.Debug("Serial Port created but not yet opened");
        }



        public Tuple<bool, string> SendCommand(String command)
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");
                    // WriteLine adds the port's NewLine terminator after the command.
                    serialPort.WriteLine(command);
                    Log.Debug("Sent: " + command);
                    string? response = serialPort.ReadLine();
                    // Trimmed so that prefix checks such as "S S" are not upset by leading
                    // whitespace or a trailing carriage return.
                    response = response.Trim();
                    Log.Debug("Received: " + response);
                    return new(true, response);
                }
                catch (Exception exc)
                {
                    Log.Error(exc);
                }
                finally
                {
                    // Runs on both the success and the failure path, after the return value has
                    // already been set.
                    serialPort.Close();
                    Log.Debug("Serial Port closed");
                }

                return new(false, string.Empty);
            }

        }

    }
}

using System;
using System.IO.Ports;
using System.Threading;
using log4net;

namespace Selratia.Services.Com
{
    /// <summary>
    /// Sends the ';'-separated commands of the settings to a serial port (the measure screen does
    /// so before a measurement, as UsbService does for a USB device).
    /// </summary>
    public static class ComService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ComService));

        /// <summary>
        /// Opens the port with the given settings, waits openWaitTime milliseconds, then writes
        /// each command in order and closes the port. Every failure is logged and gives false.
        /// </summary>
        public static bool RunCommands(string portName, int baudRate, int parity, int dataBits, int stopBits,
            bool dtrEnable, bool rtsEnable, int openWaitTime, string commands)
        {
            try
            {
                Log.Debug($"Running Com Commands on {portName} ({baudRate}, {(Parity)parity}, {dataBits}, {(StopBits)stopBits})");
                using (var serialPort = new SerialPort(portName, baudRate, (Parity)parity, dataBits, (StopBits)stopBits))
                {
                    serialPort.DtrEnable = dtrEnable;
                    serialPort.RtsEnable = rtsEnable;
                    serialPort.Open();
                    if (openWaitTime > 0)
                    {
                        Thread.Sleep(openWaitTime);
                    }

                    foreach (var command in commands.Split(';'))
                    {
                        serialPort.Write(command);
                    }

                    serialPort.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error running COM command on port '{0}' and command '{1}'. Error: '{2}'.", portName, commands, ex);
                return false;
            }
        }
    }
}

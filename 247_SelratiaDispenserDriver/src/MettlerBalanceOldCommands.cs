/*
 * Talks to a balance over a serial port using short text commands: T tares, SI and S read the
 * weight, and ID asks for identification. Each call opens the port, sends one command, reads the
 * reply and closes the port again. The whole exchange runs under one lock, so two calls on the
 * same instance never use the port at the same time. Exceptions raised inside the exchange are
 * logged, the port is closed if it is still open, and the caller gets false (with -1 and KG for
 * weight reads). Weight replies are split on spaces, and the unit is mapped through
 * ConvertMettlerUnitToColibriDosageUnit.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using log4net;
using Selratia.Domain.Constants;

namespace Selratia.Dispenser.Driver
{
    public class MettlerBalanceOldCommands : IBalance
    {
        /// <summary>
        /// Created once in the constructor but open only while a single command runs, so the port
        /// is free between calls.
        /// </summary>
        private readonly SerialPort serialPort;
        private readonly object lockObject = new object();

        private static readonly ILog Log = LogManager.GetLogger(typeof(MettlerBalanceOldCommands));

        /// <summary>
        /// Copies the configuration into the SerialPort without opening it. Problems with opening
        /// the port only appear when a command runs, and they come back as a false result.
        /// </summary>
        public MettlerBalanceOldCommands(ManualMettlerDispenserConfiguration configuration)
        {
            serialPort = new SerialPort(configuration.ComPort, configuration.BaudRate, configuration.ParityBit, configuration.Bits, configuration.StopBits);
            serialPort.Handshake = configuration.HandShake;
            serialPort.ReadTimeout = configuration.ReadTimeout;
            serialPort.WriteTimeout = configuration.WriteTimeout;

            Log.Debug("Serial Port created but not yet opened");
        }

        /// <summary>
        /// Does not touch the port and always reports success.
        /// </summary>
        public bool Reset()
        {
            return true;
        }

        /// <summary>
        /// Sends T and returns true once the line has been written. No reply is read, so true means
        /// only that the command went out.
        /// </summary>
        public bool SetBalanceToZero()
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");

                    serialPort.WriteLine("T");
                    Log.Debug("Sent Tare command");

                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    return true;
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    ClosePortAfterError();

                    return false;
                }
            }
        }

        public Tuple<bool, double, DOSAGE_UNIT> ReadBalanceImmediately()
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");

                    // ReadBalanceImmediately sends SI, while ReadBalanceStableWeight sends S; the
                    // parsing that follows differs only in which reply prefixes are accepted.
                    serialPort.WriteLine("SI");
                    Log.Debug("Sent SI command");

                    // ReadLine waits up to ReadTimeout milliseconds. A timeout throws and ends in
                    // the catch block with the failure tuple.
                    string answer = serialPort.ReadLine();
                    Log.Debug("Received response: " + answer);

                    // The port is closed before parsing, so it is released even when the reply
                    // turns out to be unusable.
                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    // Accepts replies that start with S or SD followed by a space. Example: 'S
                    // 12.34 g' splits into S, 12.34 and g because empty entries are dropped, which
                    // gives weight 12.34 and unit g.
                    if (answer.StartsWith("S ") || answer.StartsWith("SD "))
                    {
                        string[] splitResult = answer.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        // A reply with fewer than three parts throws IndexOutOfRangeException, and
                        // the catch turns it into the failure tuple.
                        string weightString = splitResult[1];
                        string unitString = splitResult[2];
                        // ReadLine removes only the NewLine value, which is \n by default, so a
                        // trailing \r would otherwise stay on the unit and make it unknown.
                        unitString = unitString.Replace("\n", "").Replace("\r", "");

                        double weight;

                        // InvariantCulture keeps the dot as decimal separator whatever the system
                        // locale is. NumberStyles.Any also accepts a sign, so -0.50 parses to
                        // -0.5.
                        if (double.TryParse(weightString, NumberStyles.Any, CultureInfo.InvariantCulture, out weight))
                        {
                            Tuple<bool, DOSAGE_UNIT> mettlerToColibri = ConvertMettlerUnitToColibriDosageUnit(unitString);

                            if (mettlerToColibri.Item1)
                            {
                                return new Tuple<bool, double, DOSAGE_UNIT>(true, weight, mettlerToColibri.Item2);
                            }
                            else
                            {
                                Log.Error("No known unit");

                                // Every failure path in the weight reads returns the same tuple,
                                // false with -1 and KG, so callers must test the first item.
                                return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                            }
                        }

                        Log.Error("Parse Error");

                        return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                    }
                    
                    // Replies with any other prefix return the failure tuple without an error log
                    // entry.
                    return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    ClosePortAfterError();

                    return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                }
            }
        }

        public Tuple<bool, double, DOSAGE_UNIT> ReadBalanceStableWeight()
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");

                    serialPort.WriteLine("S");
                    Log.Debug("Sent S command");

                    string answer = serialPort.ReadLine();
                    Log.Debug("Received response: " + answer);

                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    // Only the plain S prefix is accepted here, so an SD reply to the S command
                    // counts as a failure.
                    if (answer.StartsWith("S "))
                    {
                        string[] splitResult = answer.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        string weightString = splitResult[1];
                        string unitString = splitResult[2];
                        unitString = unitString.Replace("\n", "").Replace("\r", "");

                        double weight;

                        if (double.TryParse(weightString, NumberStyles.Any, CultureInfo.InvariantCulture, out weight))
                        {
                            Tuple<bool, DOSAGE_UNIT> mettlerToColibri = ConvertMettlerUnitToColibriDosageUnit(unitString);

                            if (mettlerToColibri.Item1)
                            {
                                return new Tuple<bool, double, DOSAGE_UNIT>(true, weight, mettlerToColibri.Item2);
                            }
                            else
                            {
                                Log.Error("No known unit");

                                return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                            }
                        }

                        Log.Error("Parse Error");

                        return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                    }

                    return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    ClosePortAfterError();

                    return new Tuple<bool, double, DOSAGE_UNIT>(false, -1, DOSAGE_UNIT.KG);
                }
            }
        }

        /// <summary>
        /// Sends ID and joins the next three reply lines with Environment.NewLine. Their content is
        /// not checked, so any three lines count as success. If fewer than three lines arrive
        /// within the timeout, ReadLine throws and the result is false with an empty string.
        /// </summary>
        public Tuple<bool, string> Status()
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");

                    serialPort.WriteLine("ID");
                    Log.Debug("Sent balance data command");

                    string answer = serialPort.ReadLine() + Environment.NewLine + serialPort.ReadLine() + Environment.NewLine + serialPort.ReadLine();
                    Log.Debug("Received response: " + answer);

                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    return new Tuple<bool, string>(true, answer);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    ClosePortAfterError();

                    return new Tuple<bool, string>(false, String.Empty);
                }
            }
        }

        /// <summary>
        /// Called only from catch blocks. Its own exceptions are logged and swallowed, so the
        /// caller still returns its failure result.
        /// </summary>
        private void ClosePortAfterError()
        {
            try
            {
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Matches the trimmed unit exactly and case-sensitively. For example, 'G' or 'mg' give
        /// false with NONE, which the readers log as 'No known unit'.
        /// </summary>
        private Tuple<bool, DOSAGE_UNIT> ConvertMettlerUnitToColibriDosageUnit(string mettlerUnit)
        {
            switch (mettlerUnit)
            {
                case "g":
                    return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.GRAMM);
                case "t":
                    return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.TON);
                case "lb":
                    return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.POUND);
                case "kg":
                    return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.KG);
                default:
                    return new Tuple<bool, DOSAGE_UNIT>(false, DOSAGE_UNIT.NONE);
            }
        }
    }
}

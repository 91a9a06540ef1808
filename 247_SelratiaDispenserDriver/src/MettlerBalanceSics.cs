/*
 * Uses the same open, send, read and close pattern as MettlerBalanceOldCommands, but for a command
 * set whose replies begin with the command and a letter that is checked by prefix. The commands
 * are @ for reset, Z for zeroing, SI and S for the weight, and I2 for balance data. Reset and
 * zeroing succeed only when the reply starts with the expected acknowledgement. Weight replies
 * carry the weight in the third and the unit in the fourth space-separated part. Each exchange
 * holds the instance lock, and exceptions are logged, the port is closed if open, and the caller
 * gets false.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using log4net;
using Selratia.Domain.Constants;

namespace Selratia.Dispenser.Driver
{
    public class MettlerBalanceSics : IBalance
    {
        /// <summary>
        /// Opened only while a single command runs and closed again afterwards, so nothing holds
        /// the port between calls.
        /// </summary>
        private readonly SerialPort serialPort;
        private readonly object lockObject = new object();

        private static readonly ILog Log = LogManager.GetLogger(typeof(MettlerBalanceSics));

        /// <summary>
        /// Copies the configuration into the SerialPort without opening it; the first command is
        /// where opening errors show up, as a false result.
        /// </summary>
        public MettlerBalanceSics(ManualMettlerDispenserConfiguration configuration)
        {
            serialPort = new SerialPort(configuration.ComPort, configuration.BaudRate, configuration.ParityBit, configuration.Bits, configuration.StopBits);
            serialPort.Handshake = configuration.HandShake;
            serialPort.ReadTimeout = configuration.ReadTimeout;
            serialPort.WriteTimeout = configuration.WriteTimeout;

            Log.Debug("Serial Port created but not yet opened");
        }

        public bool Reset()
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");

                    // Reset succeeds only if the first reply line starts with I4 A followed by a
                    // space; any other reply returns false.
                    serialPort.WriteLine("@");
                    Log.Debug("Sent Reset command");

                    string answer = serialPort.ReadLine();
                    Log.Debug("Received response: " + answer);

                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    return answer.StartsWith("I4 A ");
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    ClosePortAfterError();

                    return false;
                }
            }
        }

        public bool SetBalanceToZero()
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");

                    // Unlike the zeroing in MettlerBalanceOldCommands, this one reads a reply, so
                    // a balance that does not answer causes a ReadTimeout exception and a false
                    // result.
                    serialPort.WriteLine("Z");
                    Log.Debug("Sent Zero command");

                    string answer = serialPort.ReadLine();
                    Log.Debug("Received response: " + answer);

                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    // Success needs a reply that starts with Z A.
                    return answer.StartsWith("Z A");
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

                    serialPort.WriteLine("SI");
                    Log.Debug("Sent SI command");

                    // ReadLine waits up to ReadTimeout milliseconds. A timeout throws, is logged,
                    // and returns the failure tuple.
                    string answer = serialPort.ReadLine();
                    Log.Debug("Received response: " + answer);

                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    // Example: 'S S      100.00 g' splits into S, S, 100.00 and g, so index 2
                    // holds the weight and index 3 the unit. A reply starting with S D is accepted
                    // here as well.
                    if (answer.StartsWith("S S") || answer.StartsWith("S D"))
                    {
                        string[] splitResult = answer.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        // A reply with fewer than four parts throws IndexOutOfRangeException,
                        // which the catch turns into the failure tuple.
                        string weightString = splitResult[2];
                        string unitString = splitResult[3];
                        // ReadLine strips only the NewLine value, so any trailing \r is removed
                        // here to keep the unit matchable.
                        unitString = unitString.Replace("\n", "").Replace("\r", "");

                        double weight;

                        // InvariantCulture fixes the dot as decimal separator. For example,
                        // '100.00' parses as 100 on any system locale.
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

                    // Only an S S reply is accepted for the stable read; S D and every other reply
                    // return the failure tuple.
                    if (answer.StartsWith("S S"))
                    {
                        string[] splitResult = answer.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        string weightString = splitResult[2];
                        string unitString = splitResult[3];
                        // Same trimming as in ReadBalanceImmediately: ReadLine leaves a \r in
                        // place, and this removes it.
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

        public Tuple<bool, string> Status()
        {
            lock (lockObject)
            {
                try
                {
                    serialPort.Open();
                    Log.Debug("Serial Port opened");

                    // Only one reply line is read for I2, unlike the three lines read for ID in
                    // MettlerBalanceOldCommands.
                    serialPort.WriteLine("I2");
                    Log.Debug("Sent balance data command");

                    string answer = serialPort.ReadLine();
                    Log.Debug("Received response: " + answer);

                    serialPort.Close();
                    Log.Debug("Serial Port closed");

                    if (answer.StartsWith("I2 A "))
                    {
                        // The reply must start with I2 A and a space, and every occurrence of that
                        // text is removed. For example, 'I2 A abc' returns 'abc'.
                        return new Tuple<bool, string>(true, answer.Replace("I2 A ", ""));
                    }

                    // A reply without the prefix is logged and returned as false with an empty
                    // string.
                    Log.Error("Bad Status string received.");

                    return new Tuple<bool, string>(false, String.Empty);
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
        /// Matches the trimmed unit exactly and case-sensitively against g, t, lb and kg. Anything
        /// else, such as 'G', gives false with NONE, which the readers log as 'No known unit'.
        /// </summary>
        private Tuple<bool, DOSAGE_UNIT> ConvertMettlerUnitToColibriDosageUnit(string mettlerUnit)
        {
            switch(mettlerUnit)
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

/*
 * Drives a balance through short text commands sent over an IMettlerConnection, which is chosen
 * once from the configuration. Each public method sends one command, or two when it retries, then
 * decides the result from the prefix of the reply line and parses the space-separated fields.
 * Exceptions are logged and turned into failure values, never thrown to the caller. The weight
 * reads and Tare return a tuple of status, weight, unit and decimal places, and the failure shapes
 * come from private properties. Units are translated in both directions by MettlerService.
 */
using Selratia.Domain.Constants;
using System;
using System.Globalization;
using System.Threading;

namespace Selratia.Dispenser.Driver
{

    public class MettlerBalanceSics : IMettlerBalance
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(MettlerBalanceSics));

        /// <summary>
        /// Set once in the constructor; every command goes through it.
        /// </summary>
        IMettlerConnection connection;

        public MettlerBalanceSics(MettlerToledoIcs425DispenserConfiguration configuration)
        {
            // Any ConnectionType other than Com selects the Ethernet connection.
            if (configuration.ConnectionType == ConnectionType.Com)
            {
                connection = new MettlerComConnection(configuration);
            }
            else
            {
                connection = new MettlerEthernetConnection(configuration);
            }
        }

        public bool Reset()
        {
            try
            {
                var response = connection.SendCommand("@");
                if (response.Item1)
                {
                    // Only a reply starting with "I4 A " counts as a successful reset; a failed
                    // send, another reply or an exception gives false.
                    return response.Item2.StartsWith("I4 A ");
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }

            return false;

        }


        public bool SetBalanceToZero()
        {
            try
            {
                var response = connection.SendCommand("Z");

                if (response.Item1)
                {
                    if(response.Item2.StartsWith("Z A"))
                    {
                        return true;
                    }
                    else
                    {
                        // If the weight has a high fluctuation (e.g. after the first tare with an empty balance)
                        // the response to a Z command could be Z I, which means immediate execution not possible.
                        // Waiting for a short time and executing the command again should do the trick
                        Thread.Sleep(200);
                        // Retried once after 200 ms, and the second reply's prefix alone decides
                        // the result.
                        response = connection.SendCommand("Z");

                        return response.Item2.StartsWith("Z A");
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }

            return false;
        }



        /// <summary>
        /// Returns (accepted, limit hit). A "TA A" reply gives (true, false) and "TA L" gives
        /// (false, true); an unknown unit, a failed send, any other reply or an exception gives
        /// (false, false).
        /// </summary>
        public Tuple<bool, bool> SetTareValue(double amount, DOSAGE_UNIT dosageUnit)
        {

            try
            {
                var unit = MettlerService.ConvertSelratiaDosageUnitToMettlerUnit(dosageUnit);
                if (unit.Item1)
                {
                    var command = "TA " +
                        amount.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                        " " + unit.Item2;
                    var response = connection.SendCommand(command);
                    if (response.Item1)
                    {
                        if (response.Item2.StartsWith("TA A"))
                        {
                            return new(true, false);
                        }
                        else if (response.Item2.StartsWith("TA L"))
                        {
                            return new(false, true);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);

            }

            return new(false, false);

        }

        public Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceImmediately()
        {
            try
            {
                var response = connection.SendCommand("SI");


                if (response.Item1)
                {
                    // Accepts both "S S" (stable) and "S D" (not yet stable) replies, so this
                    // returns the current weight even while it still moves.
                    if (response.Item2.StartsWith("S S") ||
                        response.Item2.StartsWith("S D"))
                    {
                        // Empty entries are dropped, so padded replies split cleanly: "S S
                        // 12.34 g" gives S, S, 12.34 and g, with the weight at index 2 and the
                        // unit at index 3.
                        string[] splitArray = response.Item2.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        string weightString = splitArray[2];
                        string unitString = splitArray[3];
                        
                        if (double.TryParse(weightString, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                        {
                            var unit = MettlerService.ConvertMettlerUnitToSelratiaDosageUnit(unitString);
                            if (unit.Item1)
                            {
                                return new(true, result, unit.Item2, GetDecimalPlaces(weightString));
                            }
                            else
                            {
                                Log.Error("No known unit");
                                return ReadBalanceError;
                            }
                        }
                        else
                        {
                            Log.Error("Parse Error");
                            return ReadBalanceError;
                        }


                    }
                    else if (IsUnderloadOverload(response.Item2))
                    {
                        // Still reports success but carries no weight, which lets callers tell an
                        // overloaded or underloaded balance apart from a failed connection.
                        return ReadBalanceOverloadUnderload;
                    }


                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }

            return ReadBalanceError;
        }

        public Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceStableWeight()
        {
            try
            {
                var response = connection.SendCommand("S");

                if (response.Item1)
                {
                    // Only a stable "S S" reply is parsed here. Unlike ReadBalanceImmediately, the
                    // unit text is trimmed before it is converted.
                    if (response.Item2.StartsWith("S S"))
                    {
                        string[] splitArray = response.Item2.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        string weightString = splitArray[2];
                        string unitString = splitArray[3].Trim();
                        
                        if(double.TryParse(weightString, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                        {
                            var unit = MettlerService.ConvertMettlerUnitToSelratiaDosageUnit(unitString);
                            if (unit.Item1)
                            {
                                return new(true, result, unit.Item2, GetDecimalPlaces(weightString));
                            }
                            else
                            {
                                Log.Error("No known unit");
                                return ReadBalanceError;
                            }
                        }
                        else
                        {
                            Log.Error("Parse Error");
                            return ReadBalanceError;
                        }


                    }
                    else if (IsUnderloadOverload(response.Item2))
                    {
                        return ReadBalanceOverloadUnderload;
                    }


                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }

            return ReadBalanceError;
        }

        private bool IsUnderloadOverload(string response)
        {
            // Matches the sign forms of the weight reply; any other reply not handled by the
            // caller falls through to ReadBalanceError.
            return (response.StartsWith("S -") || response.StartsWith("S +"));          
        }

        private Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceError
        {
            // Status false, no weight, unit NONE and -1 decimals; each read of the property builds
            // a new tuple.
            get { return new(false, null, DOSAGE_UNIT.NONE, -1); }
        }

        private Tuple<bool, double?, DOSAGE_UNIT, int> ReadBalanceOverloadUnderload     // no weight available, but balance connection seems to be ok
        {
            get { return new(true, null, DOSAGE_UNIT.NONE, -1); }
        }


        private Tuple<MettlerBalanceResponse.TareResponse, double?, DOSAGE_UNIT, int> TareError
        {
            // Generic tare failure, used for a failed send, a parse or unit failure, or any reply
            // the method does not recognise.
            get { return new(MettlerBalanceResponse.TareResponse.Error, null, DOSAGE_UNIT.NONE, -1); }
        }

        private Tuple<MettlerBalanceResponse.TareResponse, double?, DOSAGE_UNIT, int> TareErrorLowerLimitExceeded
        {
            get { return new(MettlerBalanceResponse.TareResponse.LowerLimitExceeded, null, DOSAGE_UNIT.NONE, -1); }
        }

        private Tuple<MettlerBalanceResponse.TareResponse, double?, DOSAGE_UNIT, int> TareErrorUpperLimitExceeded
        {
            get { return new(MettlerBalanceResponse.TareResponse.UpperLimitExceeded, null, DOSAGE_UNIT.NONE, -1); }
        }

        /// <summary>
        /// Counts the characters after the first dot: "12.345" gives ".345", length 4, so 3 places;
        /// "12." gives 0; a value without a dot defaults to 2.
        /// </summary>
        private int GetDecimalPlaces(string valueString)
        {

            int indexOfDecimal = valueString.IndexOf('.');
            if (indexOfDecimal >= 0)
            {
                return valueString.Substring(indexOfDecimal).Length - 1;
            }

            return 2;
        }


        public Tuple<bool, string> Status()
        {
            try
            {
                var response = connection.SendCommand("I2");
                // Succeeds only when the send worked and the reply starts with "I2 A "; that text
                // is removed and the rest is returned.
                if (response.Item1 && response.Item2.StartsWith("I2 A "))
                {
                    return new(true, response.Item2.Replace("I2 A ", ""));
                }
                else
                {
                    Log.Error("Bad Status string received.");
                    return new(false, string.Empty);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                return new(false, string.Empty);
            }

        }


        public Tuple<MettlerBalanceResponse.TareResponse, double?, DOSAGE_UNIT, int> Tare()
        {
            try
            {
                var command = "T";
                var expectedResponse = "T S";
                var response = connection.SendCommand(command);

                if (response.Item1)
                {
                    // A "T I" reply is retried once after 200 ms. If the second reply is still not
                    // "T S", "T +" or "T -", the method ends in TareError.
                    if (response.Item2.StartsWith("T I"))
                    {
                        // If the weight has a high fluctuation (e.g. after the first tare with an empty balance)
                        // the response to a T command could be T I, which means immediate execution not possible.
                        // Waiting for a short time and executing the command again should do the trick
                        Thread.Sleep(200);
                        response = connection.SendCommand(command);
                    }

                    if (response.Item2.StartsWith(expectedResponse))
                    {
                        // Parsed like a stable weight reply: the field at index 2 is the tare
                        // weight and index 3 is its unit.
                        string[] splitArray = response.Item2.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                        string weightString = splitArray[2];
                        string unitString = splitArray[3].Trim();
                        if (double.TryParse(weightString, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                        {
                            var unit = MettlerService.ConvertMettlerUnitToSelratiaDosageUnit(unitString);
                            if (unit.Item1)
                            {
                                return new(MettlerBalanceResponse.TareResponse.Success, result, unit.Item2, GetDecimalPlaces(weightString));
                            }
                            else
                            {
                                Log.Error("No known unit");
                                return TareError;
                            }
                        }
                        else
                        {
                            Log.Error("Parse Error");
                            return TareError;
                        }
                    }
                    else if (response.Item2.StartsWith("T +"))
                    {
                        // "T +" and "T -" map to the upper and lower limit outcomes, both with no
                        // weight.
                        return TareErrorUpperLimitExceeded;
                    }
                    else if (response.Item2.StartsWith("T -"))
                    {
                        return TareErrorLowerLimitExceeded;
                    }

                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }

            return TareError;
        }

    }
}

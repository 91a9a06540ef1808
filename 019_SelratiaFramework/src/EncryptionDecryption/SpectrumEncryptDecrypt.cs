/*
 * Turns arrays of spectrum values into encrypted strings and back. Writing depends on the static
 * EncryptionVersion. Version1 encrypts a plain list behind "@ ". Version2 encrypts a compact
 * difference and run-length code, shortened through LookupTable, behind "# ". Reading strips
 * whichever marker is present and decrypts the rest. Version2 payloads are then rebuilt by
 * DeCompress, while other text is parsed as a delimited number list.
 */
using System;
using System.Collections.Generic;
using Selratia.Framework.Collections;

namespace Selratia.Framework.EncryptionDecryption
{
    public class SpectrumEncryptDecrypt
    {
        public enum EncryptionVersionEnum
        {
            Version1,
            Version2
        }
        /// <summary>
        /// This is a shared mutable static, so changing it switches the format of every later
        /// encryption in the process; reading accepts both markers whatever its value.
        /// </summary>
        public static EncryptionVersionEnum EncryptionVersion = EncryptionVersionEnum.Version2;


        /// <summary>
        /// Every Version1 and Version2 payload is encrypted and decrypted with this same pair.
        /// </summary>
        private const string PassPhrase = "<SPECTRUM_PASS_PHRASE>";
        private const string InitVector = "<SPECTRUM_INIT_VECTOR>";
        /// <summary>
        /// The marker stays unencrypted in front of the payload and alone tells readers which
        /// decoding to apply; a string with neither marker is treated as plain text.
        /// </summary>
        private const string EncryptionMarkerV1 = "@ ";
        private const string EncryptionMarkerV2 = "# ";
        // Lookup table for spectrum compression
        private static class LookupTable
        {
            /// <summary>
            /// Maps a sign or run marker plus one lower-case hex digit to a single symbol. No
            /// symbol is a lower-case hex digit or a marker character, so symbols stay distinct
            /// from the digits left behind.
            /// </summary>
            public static readonly KeyValuePairs Vp = new KeyValuePairs();

            static LookupTable()
            {
                Vp.Put("+1", "g");
                Vp.Put("+2", "h");
                Vp.Put("+3", "i");
                Vp.Put("+4", "j");
                Vp.Put("+5", "k");
                Vp.Put("+6", "l");
                Vp.Put("+7", "m");
                Vp.Put("+8", "n");
                Vp.Put("+9", "o");
                Vp.Put("+a", "A");
                Vp.Put("+b", "B");
                Vp.Put("+c", "C");
                Vp.Put("+d", "D");
                Vp.Put("+e", "E");
                Vp.Put("+f", "F");
                Vp.Put("+0", "G");

                Vp.Put("-1", "H");
                Vp.Put("-2", "I");
                Vp.Put("-3", "J");
                Vp.Put("-4", "K");
                Vp.Put("-5", "L");
                Vp.Put("-6", "M");
                Vp.Put("-7", "N");
                Vp.Put("-8", "O");
                Vp.Put("-9", "P");
                Vp.Put("-a", "Q");
                Vp.Put("-b", "R");
                Vp.Put("-c", "S");
                Vp.Put("-d", "T");
                Vp.Put("-e", "U");
                Vp.Put("-f", "V");
                Vp.Put("-0", "W");

                Vp.Put("*1", "X");
                Vp.Put("*2", "Y");
                Vp.Put("*3", "Z");
                Vp.Put("*4", ",");
                Vp.Put("*5", ":");
                Vp.Put("*6", ".");
                Vp.Put("*7", "_");
                Vp.Put("*8", "$");
                Vp.Put("*9", "[");
                Vp.Put("*a", "]");
                Vp.Put("*b", "(");
                Vp.Put("*c", ")");
                Vp.Put("*d", "{");
                Vp.Put("*e", "}");
                Vp.Put("*f", "!");
            }
        }

        /// <summary>
        /// A Version2 payload comes back as a plain "f7" list, for example "1.5000000;2.0000000;",
        /// a Version1 payload as its decrypted text, and an unmarked string unchanged.
        /// </summary>
        public static string DecryptSpectrumString(string spectrumString)
        {
            string decryptedString = Decrypt(spectrumString);
            // The marker is tested on the argument because Decrypt has already removed it from the
            // result.
            if (spectrumString.StartsWith(EncryptionMarkerV2))
            {
                decryptedString = SpectrumArrayToString(DeCompress(decryptedString), false);
            }
            return decryptedString;
        }

        public static double[] SpectrumStringToArray(string spectrumString)
        {
            string decryptedString = Decrypt(spectrumString);
            if (spectrumString.StartsWith(EncryptionMarkerV2))
            {
                return DeCompress(decryptedString);
            }
            // Trailing separators are dropped and empty items are skipped, so "1.5;;2;" gives two
            // values.
            decryptedString = decryptedString.TrimEnd(';', '\t');
            string[] containedIntensityStrings = decryptedString.Split(new[] { ';', '\t', ' ', '\n' },
            StringSplitOptions.RemoveEmptyEntries);
            double[] intensities = new double[containedIntensityStrings.Length];
            for (int i = 0; i < containedIntensityStrings.Length; i++)
            {
                // A token that fails to parse leaves its slot at 0.0, so there is still one entry
                // per token.
                try
                {
                    intensities[i] = double.Parse(containedIntensityStrings[i], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }
            return intensities;
        }

        /// <summary>
        /// Works in place on the given array.
        /// </summary>
        public static void MakeNonNaN(double[] doubles, double defValue)
        {
            for (int i = 0; i < doubles.Length; i++)
            {
                if (double.IsNaN(doubles[i]))
                {
                    doubles[i] = defValue;
                }
            }
        }


        /// <summary>
        /// Strings with neither marker are returned unchanged, so plain lists and encrypted strings
        /// can be passed alike.
        /// </summary>
        private static string Decrypt(string spectrumString)
        {
            string validPartOfString;
            if (spectrumString.StartsWith(EncryptionMarkerV1))
            {
                validPartOfString = spectrumString.Remove(0, EncryptionMarkerV1.Length);
            }
            else if (spectrumString.StartsWith(EncryptionMarkerV2))
            {
                validPartOfString = spectrumString.Remove(0, EncryptionMarkerV2.Length);
            }
            else
            {
                return spectrumString;
            }            
            RijndaelEnhanced rijndael = new RijndaelEnhanced(PassPhrase, InitVector);
            return rijndael.Decrypt(validPartOfString);
        }

        /// <summary>
        /// Encodes a double array in an encrypted spectrum string.
        /// </summary>
        /// <param name="values">The value array</param>
        /// <returns>encrypted spectrum string</returns>
        public static string SpectrumArrayToString(double[] values)
        {
            return SpectrumArrayToString(values, true);
        }

        /// <summary>
        /// Encodes a double array in an encrypted spectrum string.
        /// </summary>
        /// <param name="multiValues"></param>
        /// <param name="row">The row in the multivalue array, which </param>
        /// <returns>encrypted spectrum string</returns>
        public static string SpectrumArrayToString(double[,] multiValues, int row)
        {
            double[] values = new double[multiValues.GetLength(1)];
            for (int index = 0; index < values.Length; index++)
            {
                values[index] = multiValues[row, index];
            }
            return SpectrumArrayToString(values, true);
        }

        public static string EncryptSpectrumString(string valueString)
        {
            // Empty or already marked strings come back as they are, so calling this twice changes
            // nothing more.
            if (string.IsNullOrEmpty(valueString) || valueString.StartsWith(EncryptionMarkerV1) || valueString.StartsWith(EncryptionMarkerV2))
            {
                return valueString;
            }
            return SpectrumArrayToString(SpectrumStringToArray(valueString), true);
        }

        public static string SpectrumArrayToString(double[] values, bool encrypt)
        {
            string spectrumString;

            // With encrypt false the output is unencrypted, seven decimals per value each followed
            // by ";", for example 1.5 gives "1.5000000;".
            if ((encrypt) && (EncryptionVersion == EncryptionVersionEnum.Version2))
            {
                spectrumString = EncryptV2(values);
            }
            else if ((encrypt) && (EncryptionVersion == EncryptionVersionEnum.Version1))
            {
                spectrumString = EncryptV1(values);
            }
            else
            {
                int numberOfValues = values.Length;
                System.Text.StringBuilder newBinSpectrumString = new System.Text.StringBuilder(numberOfValues * 8);
                for (int i = 0; i < numberOfValues; i++)
                {
                    newBinSpectrumString.Append(values[i].ToString("f7", System.Globalization.CultureInfo.InvariantCulture));
                    newBinSpectrumString.Append(";");
                }
                spectrumString = newBinSpectrumString.ToString();
            }
            return spectrumString;
        }

        private static string EncryptV2(double[] values)
        {
            int numberOfValues = values.Length;
            System.Text.StringBuilder valueString = new System.Text.StringBuilder(numberOfValues * 8);
            // detailLevel ends as the number of decimals needed to hold every value exactly,
            // capped at 7; -1 means all values are multiples of ten.
            int detailLevel = -1;
            for (int i = 0; i < numberOfValues; i++)
            {
                // At seven decimals nothing can raise the level further, so scanning stops and
                // later values are not rounded in the caller's array.
                if (detailLevel == 7)
                {
                    break;
                }
                values[i] = Math.Round(values[i], 7);
                // Each precision from the current level up to 6 at which the value is not exact
                // raises the level by one. Example for 2.5 from -1: at d = -1 floor(0.25) = 0
                // differs, at d = 0 floor(2.5) = 2 differs, and at d = 1 25 / 10 matches, giving
                // level 1.
                for (int d = detailLevel; d < 7; d++)
                {
                    double value = (int)Math.Floor(values[i] * Math.Pow(10, d));
                    if (values[i].NotEqual(value / Math.Pow(10, d)))
                    {
                        detailLevel++;
                    }
                }
            }
            double factor = Math.Pow(10, detailLevel);
            // check if all values couble be converted to int
            for (int i = 0; i < numberOfValues; i++)
            {
                // If any scaled value is outside Int32 range, the whole array falls back to the
                // Version1 format, whatever EncryptionVersion says.
                try
                {
                    Convert.ToInt32(values[i] * factor);
                }
                catch (OverflowException)
                {
                    return EncryptV1(values);
                }
            }

            // The output starts with the signed hex detail level; an empty array encodes as just
            // "-1" and decodes to an empty array.
            AppendValue(valueString, detailLevel);
            int previousValue = 0;
            int previousDifference = 0;
            int numDifferences = 1;
            for (int i = 0; i < numberOfValues; i++)
            {
                int intValue = Convert.ToInt32(values[i] * factor);
                int difference = intValue - previousValue;
                // A repeated difference only extends the run. Because previousDifference starts at
                // 0, a leading 0 also opens a run: [0] encodes as "-1*2", which DeCompress turns
                // back into one zero.
                if (difference == previousDifference)
                {
                    numDifferences++;
                    previousValue = intValue;
                }
                else
                {
                    // A new difference first closes the open run as "*" plus its hex counter. The
                    // counter includes the difference already written, so "*3" means two more
                    // repeats.
                    if (numDifferences > 1)
                    {
                        valueString.Append("*");
                        valueString.Append(numDifferences.ToString("x"));
                        numDifferences = 1;
                    }
                    previousDifference = difference;
                    previousValue = intValue;

                    AppendValue(valueString, difference);
                }
            }
            // Closes a run still open after the last value. Example: 1.5, 2.0, 2.5 and 3.0 at
            // level 1 give 15, 20, 25 and 30, and the text "+1+f+5*3".
            if (numDifferences > 1)
            {
                valueString.Append("*");
                valueString.Append(numDifferences.ToString("x"));
            }

            // Lower case keeps hex letters apart from the upper-case symbols. The example above
            // becomes "gFkZ"; only a marker and its first digit are replaced, so "+1a" becomes
            // "ga".
            string spectrumString = valueString.ToString().ToLower();
            for (int i = 0; i < LookupTable.Vp.Count; i++)
            {
                string search = LookupTable.Vp.GetKey(i);
                spectrumString = spectrumString.Replace(search, (string)LookupTable.Vp.Get(search));
            }
            RijndaelEnhanced rijndael = new RijndaelEnhanced(PassPhrase, InitVector);

            return EncryptionMarkerV2 + rijndael.Encrypt(spectrumString);
        }

        /// <summary>
        /// Uses five decimals, so 1.2345678 is stored as 1.23457, less precise than Version2 or the
        /// plain "f7" list.
        /// </summary>
        private static string EncryptV1(double[] values)
        {
            int numberOfValues = values.Length;
            System.Text.StringBuilder newBinSpectrumString = new System.Text.StringBuilder();
            for (int i = 0; i < numberOfValues; i++)
            {
                newBinSpectrumString.Append(values[i].ToString("f5", System.Globalization.CultureInfo.InvariantCulture));
                newBinSpectrumString.Append(";");

            }
            string spectrumString = newBinSpectrumString.ToString();
            RijndaelEnhanced rijndael = new RijndaelEnhanced(PassPhrase, InitVector);
            spectrumString = EncryptionMarkerV1 + rijndael.Encrypt(spectrumString);
            return spectrumString;
        }

        /// <summary>
        /// The sign is always written, so the decoder can split on it; for example -26 becomes
        /// "-1a".
        /// </summary>
        private static void AppendValue(System.Text.StringBuilder spectrumString, int value)
        {
            if (value < 0)
            {
                spectrumString.Append("-");
                value = Math.Abs(value);
            }
            else
            {
                spectrumString.Append("+");
            }
            spectrumString.Append(value.ToString("x"));
        }

        private static double[] DeCompress(string compressedString)
        {

            for (int i = 0; i < LookupTable.Vp.Count; i++)
            {
                string search = LookupTable.Vp.GetKey(i);
                compressedString = compressedString.Replace((string)LookupTable.Vp.Get(search), search);
            }

            // op[i] is the marker in front of parts[i], and op[0] is the sign of the detail level.
            List<char> op = new List<char>(40);
            foreach (char letter in compressedString)
            {
                if (letter == '+')
                {
                    op.Add('+');
                }
                if (letter == '-')
                {
                    op.Add('-');
                }
                if (letter == '*')
                {
                    op.Add('*');
                }
            }

            // Trim drops the leading marker so parts[0] holds the level digits; the text always
            // ends in a hex digit.
            string[] parts = compressedString.Trim(new[] { '+', '-', '*', '\t' }).Split(new char[] { '+', '-', '*' });
            // A "-" header multiplies by 10 to the level's magnitude, while a "+" header divides,
            // so with "+1" 15 becomes 1.5.
            int scalePow = op[0] == '-' ? 1 : -1;
            int detailLevel = int.Parse(parts[0], System.Globalization.NumberStyles.HexNumber);
            double scaleFactor = Math.Pow(10, scalePow * detailLevel);
            List<int> values = new List<int>(40);
            int value = 0;
            int difference = 0;
            // A "+" or "-" part adds one difference to the running value and emits it; a "*" part
            // repeats the last difference count minus one times.
            for (int i = 1; i < parts.Length; i++)
            {
                if (op[i] == '-' || op[i] == '+')
                {
                    int sign = op[i] == '-' ? -1 : 1;
                    int number = int.Parse(parts[i], System.Globalization.NumberStyles.HexNumber);
                    difference = sign * number;
                    value += difference;
                    values.Add(value);
                }
                else
                {
                    if (op[i] == '*')
                    {
                        int count = int.Parse(parts[i], System.Globalization.NumberStyles.HexNumber);
                        for (int j = 1; j < count; j++)
                        {
                            value += difference;
                            values.Add(value);
                        }
                    }
                }
            }
            double[] result = new double[values.Count];
            for (int i = 0; i < values.Count; i++)
            {
                // Rounding to detailLevel decimals removes floating-point noise left by the
                // scaling.
                result[i] = Math.Round(values[i] * scaleFactor, detailLevel < 0 ? 0 : detailLevel);
            }
            return result;
        }


    }
}

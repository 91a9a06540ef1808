/*
 * Parses one sample record of a binary job file from a byte array at a shared, moving index, then
 * writes every parsed part, including bytes it does not interpret, to a text dump. Initialize
 * walks a fixed layout: raw byte runs kept in the skipped lists, identifiers, a fixed-width name,
 * the wavelength range, spectrum floats, a sample type and a chain of strings. Each helper
 * advances the index, so the next read starts where the last ended. The name and wavelength range
 * are read before the spectrum-condition string goes to the interpreter. Serialize replays the
 * parts in reading order, so the two methods must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Services.ImportExport.Jb5.Model;
using Selratia.Services.Interfaces;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8Sample : Jb5V8Base
    {
        /// <summary>
        /// Software limit for string size
        /// </summary>
        private const int MaxNameLength = 56;
        /// <summary>
        /// Count of 4-byte floats read for the spectrum, so that block always spans 172 bytes of
        /// the record.
        /// </summary>
        private const int NumberOfSpectrumValues = 43;


        /// <summary>
        /// Stays Unknown until Initialize reads the type code; codes with no mapping also yield
        /// Unknown.
        /// </summary>
        public Jb5V8SampleType SampleType { get; private set; } = Jb5V8SampleType.Unknown;


        private readonly IJb5SpectrumConditionInterpreter jb5SpectrumConditionInterpreter;
        private readonly List<Jb5V8SampleProperty> properties = new List<Jb5V8SampleProperty>();
        /// <summary>
        /// Each list holds one run of raw bytes from a fixed place in the layout; Serialize writes
        /// them back between the parsed fields so the dump shows them where they occur.
        /// </summary>
        private readonly List<byte> skippedValues0 = new List<byte>();
        private readonly List<byte> skippedValues1 = new List<byte>();
        private readonly List<byte> skippedValues2 = new List<byte>();
        private readonly List<byte> skippedValues3 = new List<byte>();
        private readonly List<byte> skippedValues4 = new List<byte>();
        private readonly List<byte> skippedValues5 = new List<byte>();
        private readonly List<byte> skippedValues6 = new List<byte>();
        private readonly List<byte> skippedValues7 = new List<byte>();
        private readonly List<byte> skippedValues8 = new List<byte>();
        private readonly List<byte> skippedValues9 = new List<byte>();
        private readonly List<byte> skippedValues10 = new List<byte>();
        private readonly List<byte> skippedValues11 = new List<byte>();
        private readonly List<byte> skippedValues12 = new List<byte>();
        private readonly List<byte> skippedValues13 = new List<byte>();
        private readonly List<byte> skippedValues14 = new List<byte>();
        /// <summary>
        /// Filled only when the record continues past the visual-comment strings into the section
        /// found by the byte marker search.
        /// </summary>
        private readonly List<byte> additionalSkippedValues0 = new List<byte>();
        private readonly List<byte> additionalSkippedValues1 = new List<byte>();
        private readonly List<byte> additionalSkippedValues2 = new List<byte>();
        /// <summary>
        /// May hold fewer than 43 values: a float that fails to parse is logged and left out, so
        /// later values shift down one position.
        /// </summary>
        public readonly List<double> Spectrum = new List<double>();
        private string operatorId;
        private string spectrumCondition;

        private string s1;
        private string s2;
        private string s3;
        private string s4;
        private string s5;
        public string Group1;
        public string Group2;
        public string Group3;
        private string s9;
        private string s10;
        private string s11;
        private string s12;
        private string s13;
        private string comment;
        private string s15;
        private string sensorSignature;
        private string visualComment;
        private string s78;
        private string s79;
        private string additionalString0;
        private string additionalString1;
        private string additionalString2;
        /// <summary>
        /// The record stores endWavelength before startWavelength; all three values feed the
        /// spectrum-condition interpreter.
        /// </summary>
        private int endWavelength;
        private int startWavelength;
        private int wavelengthIncrement;


        public Jb5V8Sample(IColibriLoggerSingleton log, IJb5SpectrumConditionInterpreter jb5SpectrumConditionInterpreter)
            : base(log)
        {
            this.jb5SpectrumConditionInterpreter = jb5SpectrumConditionInterpreter;
        }


        public string Id { get; private set; }
        public string ReadableId { get; private set; }
        /// <summary>
        /// True when ExtractIds met at least one non-zero referencing byte, which makes
        /// ReferencedTargetId non-empty.
        /// </summary>
        public bool HasAReferencedTarget() => !string.IsNullOrWhiteSpace(ReferencedTargetId);
        public string ReferencedTargetId { get; private set; }
        public string Name { get; private set; }


        /// <summary>
        /// Returns the value of the first property whose name matches aName exactly (ordinal,
        /// case-sensitive), or null when none does; with duplicate names the earliest pair wins.
        /// </summary>
        public string GetValueOfPropertyNamed(string aName) => properties.FirstOrDefault(p => p.Name.Equals(aName))?.Value;
        /// <summary>
        /// Reads sensorSignature, which Initialize sets only after both variable-gap string
        /// searches succeed.
        /// </summary>
        public bool IsFromPantoneLive() => sensorSignature.StartsWith("PTL=");


        public DateTime Date { get; private set; }
        public Jb5SpectrumCondition SpectrumCondition { get; private set; }


        /// <summary>
        /// Reads consecutive 4-byte floats. The index advances 4 bytes even when a value fails to
        /// parse, so the fields after the spectrum stay aligned; the failing value is only logged.
        /// </summary>
        private void ExtractSpectrum(ICollection<double> aSpectrum, int numberOfSpectrumValues, byte[] data, ref int index)
        {
            for (int i = 0; i < numberOfSpectrumValues; i++)
            {
                float? spectrumValue = BinaryStreamParser.TryParseFloat(data, index);
                if (spectrumValue != null)
                {
                    aSpectrum.Add(spectrumValue.GetValueOrDefault());
                }
                else
                {
                    Log.Warn($"problem parsing float at {index} values: {data[index]}");
                }
                index += 4;
            }
        }

        /// <summary>
        /// Advances 4 bytes only on success; a failed read logs and throws with index unchanged,
        /// which aborts Initialize.
        /// </summary>
        private int ExtractInt32(byte[] data, ref int index)
        {
            int? result = BinaryStreamParser.TryParseInt32(data, index);
            if (result != null)
            {
                index += 4;
                return result.Value;
            }

            string message = $"int32 not found at index {index}";
            Log.ErrorFormat(message);
            throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Accepts an 8-byte OLE Automation date only if it is after 1 January 1990 and before two
        /// days from now; a parse failure or any other date logs and throws. Example: a stored 0,
        /// which is 30 December 1899, is rejected.
        /// </summary>
        private DateTime ExtractDateTime(byte[] data, ref int index)
        {
            var newDateTime = BinaryStreamParser.TryParseOleAutomationDateTime(data, index);
            if (newDateTime != null
                && newDateTime > new DateTime(1990, 1, 1)
                && newDateTime < DateTime.Now.AddDays(2))
            {
                Log.DebugFormat($"sample date found {newDateTime.Value.ToLocalTime():dd.MM.yyyy HH:mm} (local) at {index}");
                index += 8;
                return newDateTime.Value;
            }

            string message = $"sample date not found index {index}";
            Log.ErrorFormat(message);
            throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Consumes 24 bytes: eight byte pairs, then two 32-bit ints. From each pair, the first
        /// byte goes into Id as a character and into ReadableId as two hex digits; the second goes
        /// into the referenced id only when non-zero.
        /// </summary>
        private void ExtractIds(byte[] data, ref int index)
        {
            var id = new StringBuilder();
            var readableId = new StringBuilder();
            var referencedId = new StringBuilder();
            for (var i = 0; i < 8; i++)
            {
                // Example: a first byte of 0x41 adds 'A' to Id and "41" to ReadableId.
                id.Append((char)data[index]);
                readableId.Append(BitConverter.ToString(data, index, 1));
                index++;
                if (data[index] != 0)
                {
                    referencedId.Append((char)data[index]);
                }
                index++;
            }
            // The first int is appended in lower-case hex without padding to both ids, e.g. 255
            // becomes "ff".
            var hex = Convert.ToString(ExtractInt32(data, ref index), 16);
            id.Append(hex);
            readableId.Append(hex);
            // The second int is always consumed to keep the layout aligned. It extends the
            // referenced id only when some referencing byte was non-zero; otherwise
            // ReferencedTargetId stays empty.
            int lastBits = ExtractInt32(data, ref index);
            if (0 < referencedId.Length)
            {
                var x = Convert.ToString(lastBits, 16);
                referencedId.Append(x);
            }
            Id = id.ToString();
            ReadableId = readableId.ToString();
            ReferencedTargetId = referencedId.ToString();
        }

        /// <summary>
        /// Parses the record starting at index and leaves index just after the bytes consumed.
        /// Throws on a bad int, an out-of-range date or a missing second marker. Returns early,
        /// leaving later fields unset, when a string boundary cannot be found.
        /// </summary>
        public void Initialize(byte[] data, ref int index)
        {
            AddBytesTo(skippedValues0, 4, data, ref index);
            AddBytesTo(skippedValues1, 1, data, ref index);
            ExtractIds(data, ref index);
            AddBytesTo(skippedValues2, 12, data, ref index);
            // The name is read from a copy of the index, so the field always occupies
            // MaxNameLength bytes however short the zero-terminated text is.
            var nameIndex = index;
            Name = BinaryStreamParser.TryParseAsciiUntilZeroTerminal(data, ref nameIndex, MaxNameLength);
            index += MaxNameLength;
            AddBytesTo(skippedValues3, 24, data, ref index);
            endWavelength = ExtractInt16(data, ref index);
            startWavelength = ExtractInt16(data, ref index);
            wavelengthIncrement = ExtractInt16(data, ref index);
            AddBytesTo(skippedValues4, 6, data, ref index);
            ExtractSpectrum(Spectrum, NumberOfSpectrumValues, data, ref index);
            AddBytesTo(skippedValues5, 390, data, ref index);
            // The 16-bit code is cast to the enum; codes outside the table map to Unknown instead
            // of failing.
            SampleType = Jb5V8SampleType.FromEnumOrDefault((Jb5V8SampleType.Jb5V8SampleTypeEnum)ExtractInt16(data, ref index));
            s1 = ParseString(data, ref index);
            s2 = ParseString(data, ref index);
            s3 = ParseString(data, ref index);
            s4 = ParseString(data, ref index);
            s5 = ParseString(data, ref index);
            AddBytesTo(skippedValues6, 4, data, ref index);
            Group1 = ParseString(data, ref index);
            AddBytesTo(skippedValues7, 4, data, ref index);
            Group2 = ParseString(data, ref index);
            AddBytesTo(skippedValues8, 4, data, ref index);
            Group3 = ParseString(data, ref index);
            s9 = ParseString(data, ref index);
            s10 = ParseString(data, ref index);
            operatorId = ParseString(data, ref index);
            spectrumCondition = ParseString(data, ref index);
            // Needs Name and the three wavelength values read above, so it must stay after them.
            SpectrumCondition = jb5SpectrumConditionInterpreter.GetSpectrumConditionsFrom(Name, spectrumCondition, startWavelength, endWavelength, wavelengthIncrement);
            AddBytesTo(skippedValues9, 4, data, ref index);
            s11 = ParseString(data, ref index);
            AddBytesTo(skippedValues10, 4, data, ref index);
            s12 = ParseString(data, ref index);
            AddBytesTo(skippedValues11, 22, data, ref index);
            Date = ExtractDateTime(data, ref index);
            s13 = ParseString(data, ref index);
            comment = ParseString(data, ref index);
            // The gap before the next string varies, so its length is found by search. A result of
            // -1 means no further string; parsing stops and the remaining fields keep their
            // defaults.
            var nextStringIndex = GetNextStringIndex(data, index);
            if (-1 == nextStringIndex)
            {
                Log.ErrorFormat(" cannot find nextStringIndex: index={0}", index);
                return;
            }
            AddBytesTo(skippedValues12, nextStringIndex - index, data, ref index);
            s15 = ParseString(data, ref index);
            nextStringIndex = GetNextStringIndex(data, index);
            if (-1 == nextStringIndex)
            {
                Log.ErrorFormat(" cannot find nextStringIndex: index={0}", index);
                return;
            }
            AddBytesTo(skippedValues13, nextStringIndex - index, data, ref index);
            sensorSignature = ParseString(data, ref index);
            // Collects every consecutive string. After the last three are set aside, the rest must
            // be a positive even count of value/name pairs. Example: 7 strings leave 4, so strings
            // 0 to 3 become two properties and 4, 5 and 6 become visualComment, s78 and s79. With
            // 3 or 6 strings the error is logged and none of these are set.
            var strings = new List<string>();
            while (IsAString(data, index))
            {
                strings.Add(ParseString(data, ref index));
            }
            int numberOfRemainingStrings = strings.Count - 3;
            if (0 < numberOfRemainingStrings && numberOfRemainingStrings % 2 == 0)
            {
                int stringIndex;
                for (stringIndex = 0; stringIndex < numberOfRemainingStrings; stringIndex += 2)
                {
                    // Each pair stores the value first and the name second, hence the swapped
                    // arguments.
                    properties.Add(new Jb5V8SampleProperty(strings[stringIndex + 1], strings[stringIndex]));
                }
                // After the loop, stringIndex equals numberOfRemainingStrings and points at the
                // first of the three tail strings.
                visualComment = strings[stringIndex++];
                s78 = strings[stringIndex++];
                s79 = strings[stringIndex];
            }
            else
            {
                Log.ErrorFormat("wrong number of properties string couples found:{0}'", numberOfRemainingStrings);
            }
            // If the next 4 bytes match this marker, the record ends with an 8-byte trailer;
            // otherwise the longer section located by the second marker follows.
            var nextMarker = new byte[] { 0x03, 0x00, 0x00, 0x00 };
            if (BinaryStreamParser.AreMatching(data, index, nextMarker))
            {
                AddBytesTo(skippedValues14, 8, data, ref index);
                return;
            }
            var additionalMarker1 = new byte[] { 0xFF, 0xFE, 0xFF, 0x0B, 0x41, 0x00, 0x6C, 0x00, 0x74, 0x00, 0x65, 0x00, 0x72, 0x00, 0x6E, 0x00, 0x61, 0x00, 0x74, 0x00, 0x65, 0x00, 0x20, 0x00, 0x31 };
            // Searches forward for the fixed byte marker. No match, a match before index or a
            // position past the data end is fatal.
            var recipeStartIndex = BinaryStreamParser.SearchMatch(data, index, additionalMarker1);
            if (recipeStartIndex == BinaryStreamParser.NoMatchFound || index > recipeStartIndex || data.Length <= recipeStartIndex)
            {
                string message = $"SearchMatch cRecipeStartMarker not found (current index={index}, matchIndex={recipeStartIndex})";
                Log.ErrorFormat(message);
                throw new InvalidOperationException(message);
            }
            // Keeps everything between the current index and the marker, so the string parse
            // starts exactly at the marker position.
            AddBytesTo(additionalSkippedValues0, recipeStartIndex - index, data, ref index);
            additionalString0 = ParseString(data, ref index);
            AddBytesTo(additionalSkippedValues1, 15, data, ref index);
            additionalString1 = ParseString(data, ref index);
            AddBytesTo(additionalSkippedValues2, 15, data, ref index);
            additionalString2 = ParseString(data, ref index);
            // Both ending paths fill skippedValues14, with 8 bytes in the short case and 12 here,
            // so Serialize can write it last either way.
            AddBytesTo(skippedValues14, 12, data, ref index);
        }

        /// <summary>
        /// Writes the parts in the order Initialize read them, except that startWavelength comes
        /// before endWavelength. The spectrum-condition line shows both the raw string and the
        /// interpreted mode, geometry, cut-off and aperture.
        /// </summary>
        public override void Serialize(TextWriter file)
        {
            Serialize(file, skippedValues0);
            Serialize(file, skippedValues1);
            Serialize(file, "Id", Id);
            Serialize(file, "ReferencedTargetId", ReferencedTargetId);
            Serialize(file, skippedValues2);
            Serialize(file, "Name", Name);
            Serialize(file, skippedValues3);
            Serialize(file, nameof(startWavelength), startWavelength);
            Serialize(file, nameof(endWavelength), endWavelength);
            Serialize(file, nameof(wavelengthIncrement), wavelengthIncrement);
            Serialize(file, skippedValues4);
            Serialize(file, "Spectrum", Spectrum);
            Serialize(file, skippedValues5);
            Serialize(file, "sampleType", SampleType.DisplayName);
            Serialize(file, "s1", s1);
            Serialize(file, "s2", s2);
            Serialize(file, "s3", s3);
            Serialize(file, "s4", s4);
            Serialize(file, "s5", s5);
            Serialize(file, skippedValues6);
            Serialize(file, "group1", Group1);
            Serialize(file, skippedValues7);
            Serialize(file, "group2", Group2);
            Serialize(file, skippedValues8);
            Serialize(file, "group3", Group3);
            Serialize(file, "s9", s9);
            Serialize(file, "s10", s10);
            Serialize(file, "operatorId", operatorId);
            var sc = SpectrumCondition;
            if (sc != null)
            {
                file.WriteLine("SpectrumConditions: " + spectrumCondition + " === Mode " + sc.Mode + " SpecularGeometry " + sc.SpecularGeometry + " Cutoff" + sc.CutOff + " Aperture " + sc.Aperture);
            }
            else
            {
                file.WriteLine("SpectrumConditions: " + spectrumCondition + "sc is null");
            }
            Serialize(file, skippedValues9);
            Serialize(file, "s11", s11);
            Serialize(file, skippedValues10);
            Serialize(file, "s12", s12);
            Serialize(file, skippedValues11);
            Serialize(file, "Date", Date);
            Serialize(file, "s13", s13);
            Serialize(file, "comment", comment);
            Serialize(file, skippedValues12);
            Serialize(file, "s15", s15);
            Serialize(file, skippedValues13);
            Serialize(file, "sensorSignature", sensorSignature);
            foreach (var param in properties)
            {
                file.WriteLine("property:  name=\"" + param.Name + "\"  value=\"" + param.Value + "\"");
            }
            Serialize(file, "visualComment", visualComment);
            Serialize(file, "s78", s78);
            Serialize(file, "s79", s79);
            // The additional section is written only when at least one byte preceded the second
            // marker; in the short-trailer case this list stays empty.
            if (0 < additionalSkippedValues0.Count)
            {
                Serialize(file, additionalSkippedValues0);
                Serialize(file, "additionalString0", additionalString0);
                Serialize(file, additionalSkippedValues1);
                Serialize(file, "additionalString1", additionalString1);
                Serialize(file, additionalSkippedValues2);
                Serialize(file, "additionalString2", additionalString2);
            }
            Serialize(file, skippedValues14);
        }
    }
}

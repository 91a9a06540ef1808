/*
 * Parses text made of bracketed section headers and KEY=VALUE lines into a SampleDS. Each readable
 * standard or batch section gives one sample, one sample-spectrum link and one reflectance
 * spectrum. ReadSamples first collects the keys of each recognised section and then builds the
 * rows, with Get looking keys up under the section's prefix (STD_ or BATCH_). Spectra with the
 * same wavelength layout share one spectrum conditions row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.QTXConverter
{
    /// <summary>
    /// Reads the [STANDARD_DATA n] / [BATCH_DATA n] sections of a QTX file into a SampleDS, the
    /// reverse of QTXWriter: name, reflectance points, interval, low wavelength and the
    /// comma-separated reflectance line in percent.
    /// </summary>
    public class QTXReader
    {
        private readonly IOverblackSpectrumCalculator overblackSpectrumCalculator;
        private readonly SpectrumConditionsDS? spectrumConditions;
        private readonly string? mappingFilePath;

        /// <summary>
        /// When set, every spectrum is converted to 400..700 nm in 10 nm steps (as CxFReader does).
        /// </summary>
        public bool ConvertSpectrum { get; set; } = true;

        public QTXReader(IOverblackSpectrumCalculator overblackSpectrumCalculator, SpectrumConditionsDS? spectrumConditions, string? mappingFilePath)
        {
            this.overblackSpectrumCalculator = overblackSpectrumCalculator;
            this.spectrumConditions = spectrumConditions;
            this.mappingFilePath = mappingFilePath;
        }

        /// <summary>
        /// Keys gathered for one section. Prefix is put in front of every key looked up, and keys
        /// compare case-insensitively, so STD_name and STD_NAME are the same key and a later line
        /// overwrites an earlier one.
        /// </summary>
        private sealed class Section
        {
            public SAMPLE_TYPE Type;
            public string Prefix = "";
            public readonly Dictionary<string, string> Keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the samples read, or null when the file holds no sample section. Sections that
        /// cannot be read are skipped and named in <paramref name="warnings"/>.
        /// </summary>
        public SampleDS? ReadSamples(TextReader sr, out string warnings)
        {
            var warningText = new StringBuilder();
            var sections = new List<Section>();
            Section? current = null;
            string? line;
            while ((line = sr.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                // A header that is neither a standard nor a batch section still resets current, so
                // the lines under it are ignored until the next recognised header. The match is on
                // the start only, so a header such as STANDARD_DATA 2 is accepted whatever follows
                // the prefix.
                if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                {
                    var header = line.Substring(1, line.Length - 2).Trim();
                    current = null;
                    if (header.StartsWith("STANDARD_DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        current = new Section { Type = SAMPLE_TYPE.Standard, Prefix = "STD_" };
                    }
                    else if (header.StartsWith("BATCH_DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        current = new Section { Type = SAMPLE_TYPE.Batch, Prefix = "BATCH_" };
                    }
                    if (current != null)
                    {
                        sections.Add(current);
                    }
                    continue;
                }
                // Lines without '=', lines starting with '=', and lines before the first
                // recognised header are dropped. A value may itself contain '=', since only the
                // first one splits the line.
                var eq = line.IndexOf('=');
                if (current != null && eq > 0)
                {
                    current.Keys[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }

            // Null is returned only when no section was found; if sections exist but all of them
            // are skipped, an empty SampleDS is returned.
            if (sections.Count == 0)
            {
                warnings = warningText.ToString();
                return null;
            }

            var sampleDs = new SampleDS();
            var conditionsByFormat = new Dictionary<string, SampleDS.SpectrumConditionsRow>();
            var userId = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
            // index counts every section, skipped ones included, so the number in a warning is the
            // section's position in the file, starting at 1.
            var index = 0;
            foreach (var section in sections)
            {
                index++;
                section.Keys.TryGetValue(section.Prefix + "NAME", out var name);
                name ??= "";
                // The section is skipped when the R line is missing, or when REFLPOINTS,
                // REFLINTERVAL or REFLLOW is absent (Get gives null) or not an integer. Example of
                // a readable standard: STD_REFLPOINTS=3, STD_REFLINTERVAL=10, STD_REFLLOW=400 and
                // STD_R=10.5,20,30 give 0.105, 0.2 and 0.3 at 400, 410 and 420 nm.
                if (!section.Keys.TryGetValue(section.Prefix + "R", out var reflectance)
                    || !int.TryParse(Get(section, "REFLPOINTS"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var points)
                    || !int.TryParse(Get(section, "REFLINTERVAL"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var interval)
                    || !int.TryParse(Get(section, "REFLLOW"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var low))
                {
                    warningText.AppendLine("Sample " + index + " (" + name + "): no reflectance data");
                    continue;
                }

                var values = reflectance.Split(',');
                // The number of comma-separated values must equal REFLPOINTS exactly; a trailing
                // comma adds an empty value, so the section is skipped.
                if (values.Length != points)
                {
                    warningText.AppendLine("Sample " + index + " (" + name + "): " + values.Length + " reflectance values, " + points + " expected");
                    continue;
                }
                var yData = new double[points];
                for (var i = 0; i < points; i++)
                {
                    // The file holds percent (QTXWriter multiplies by 100).
                    yData[i] = double.Parse(values[i].Trim(), CultureInfo.InvariantCulture) / 100.0;
                }

                int firstValue = low, step = interval, count = points;
                if (ConvertSpectrum)
                {
                    // R4001031 is the 400..700 nm layout: 31 values 10 nm apart, since 400 + 30 ×
                    // 10 = 700, and the three layout values are set to match.
                    yData = SpectrumHelper.ConvertSpectrumFormat(low, interval, points, yData, SpectrumFormat.R4001031);
                    firstValue = 400; step = 10; count = 31;
                }

                // The key looks like 400/10/31. A conditions row is added only for a layout not
                // yet seen in this file, so with conversion on all spectra share one row.
                var formatKey = firstValue + "/" + step + "/" + count;
                if (!conditionsByFormat.TryGetValue(formatKey, out var conditions))
                {
                    conditions = sampleDs.SpectrumConditions.AddSpectrumConditionsRow(
                        SequentialGuidCreator.NewGuid(), "Reflectance", GeometryType.Wildcard.Code, "NA",
                        firstValue, step, count, "nm", "", "", "", "", "", "", "", 0, 0);
                    conditions.BandpassCorrectedState = (int)(conditions.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
                    conditionsByFormat.Add(formatKey, conditions);
                }

                // Without a parsable DATETIME the measurement time is the time of reading; with
                // one, 86400 for example gives 2 January 1970, 00:00 UTC.
                var dt = DateTime.UtcNow;
                if (long.TryParse(Get(section, "DATETIME"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds))
                {
                    // Seconds since 1970 (QTXWriter writes 1104591605, 1 January 2005).
                    dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
                }
                var utcNow = DateTime.UtcNow;

                // The generated add method needs a value for every column, so Guid.Empty is passed
                // for the optional sample links, and they are set to null right after.
                var sampleRow = sampleDs.Sample.AddSampleRow(
                    SequentialGuidCreator.NewGuid(), (int)section.Type, Guid.Empty, Guid.Empty, name, "",
                    1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, dt, utcNow, 0, 0.0m, false, 0, false, 0, "", 0, utcNow,
                    0, 0, 0, "", 0, 0, false, "");
                sampleRow.SetBacking_Sample_OIDNull();
                sampleRow.SetWhitebase_SampleOIDNull();
                sampleRow.SetFulltone_Sample_OIDNull();
                sampleRow.SetGrouping_Sample_OIDNull();
                sampleRow.SetMaster_Sample_OIDNull();

                // The link row ties the new sample to the spectrum built below; its temperature,
                // humidity and Spectrum_OID columns are set to null for the same reason.
                var sampleSpectrum = sampleDs.Sample_Spectrum.AddSample_SpectrumRow(
                    SequentialGuidCreator.NewGuid(), sampleRow, Guid.Empty, 1, "", 0, utcNow, userId, 0, 0, 0);
                sampleSpectrum.SetSurfaceTemperatureNull();
                sampleSpectrum.SetUnitTemperatureNull();
                sampleSpectrum.SetHumidityNull();
                sampleSpectrum.SetSpectrum_OIDNull();

                // An over-white spectrum: no link to another spectrum (the generated AddSpectrumRow
                // overload takes no null parent).
                var spectrum = sampleDs.Spectrum.NewSpectrumRow();
                spectrum.Spectrum_OID = SequentialGuidCreator.NewGuid();
                spectrum.SpectrumConditionsRow = conditions;
                spectrum.Sequence = 1;
                spectrum.IlluminationAngle = "";
                spectrum.DetectionAngle = "";
                spectrum.XData = "";
                // The ratios, converted or as read, are stored as text through SpectrumHelper,
                // while XData is left empty.
                spectrum.YData = SpectrumHelper.SpectrumArrayToString(yData);
                spectrum.Label = "";
                spectrum.Info = "";
                spectrum.InstrumentCorrection = 1;
                spectrum.Sample_SpectrumRow = sampleSpectrum;
                sampleDs.Spectrum.AddSpectrumRow(spectrum);
            }

            warnings = warningText.ToString();
            return sampleDs;
        }

        /// <summary>
        /// Returns the value of prefix + key in the section, or null when that key is absent.
        /// </summary>
        private static string? Get(Section section, string key)
        {
            section.Keys.TryGetValue(section.Prefix + key, out var value);
            return value;
        }
    }
}

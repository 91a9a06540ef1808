/*
 * Writes standard colours and their batches in the line-based layout that QtxStreamReader parses:
 * a numbered header per standard, its NAME=value fields, then a numbered header and fields for
 * each of its batches. Each section tracks the field names it has written, and stored unrecognized
 * fields are appended afterwards unless their name was already written. Output is UTF-8 without a
 * byte order mark, uses CRLF line endings, and leaves the stream open and rewound for the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx;
using Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;

namespace Selratia.ImportExportTools.Infrastructure.Qtx;

public class QtxStreamWriter : IQtxStreamWriter
{
    public async Task WriteToStream(Stream outputStream, IList<QtxStandardColorDto> standards)
    {
        // A bufferSize of -1 selects the default buffer size, and leaveOpen true keeps
        // outputStream usable after the writer is disposed.
        using var writer = new StreamWriter(outputStream, new UTF8Encoding(false), -1, true) { NewLine = "\r\n" };

        int standardIndex = 0;
        foreach (QtxStandardColorDto standard in standards)
        {
            await WriteStandardAsync(writer, standard, standardIndex);
            standardIndex++;
        }

        await writer.FlushAsync();
        // The stream is rewound so the caller can read the output back; this requires a seekable
        // stream.
        outputStream.Position = 0;
    }

    private static async Task WriteStandardAsync(StreamWriter writer, QtxStandardColorDto standard, int standardIndex)
    {
        // The set is case-insensitive, like the reader's Is helper, so a stored unknown key
        // differing only in case from a written field is not emitted twice.
        HashSet<string> emitted = new(StringComparer.OrdinalIgnoreCase);

        await writer.WriteLineAsync($"[STANDARD_DATA {standardIndex}]");

        await WriteFieldAsync(writer, emitted, "STD_NAME", standard.Name);
        await WriteFieldAsync(writer, emitted, "STD_GUID", standard.ColorId.ToString());
        await WriteFieldAsync(writer, emitted, "STD_Creation_DateTime", FormatEpoch(standard.CreationDate));
        await WriteFieldAsync(writer, emitted, "STD_DATETIME", FormatEpoch(standard.ModificationDate));

        // The reader does not recognize REFLPOINTS and files it as an unknown field. Marking it
        // written here stops that stale stored copy from being repeated on re-export.
        await WriteFieldAsync(writer, emitted, "STD_REFLPOINTS", $"{standard.Measurement.SpectralData.Length},");
        await WriteFieldAsync(writer, emitted, "STD_REFLINTERVAL", $"{standard.Measurement.SpectralData.Width},");
        await WriteFieldAsync(writer, emitted, "STD_REFLLOW", $"{standard.Measurement.SpectralData.Start},");
        await WriteFieldAsync(writer, emitted, "STD_VIEWING", standard.Measurement.Viewing);

        await WriteFieldAsync(writer, emitted, "STD_GLOSS_VALUE", FormatGlossValue(standard.Measurement.GlossValue));
        await WriteFieldAsync(writer, emitted, "STD_MEASUREMENT_TEMPERATURE", FormatMeasurementTemperature(standard.Measurement.SurfaceTemperatureCelsius));
        await WriteFieldAsync(writer, emitted, "STD_INST_TYPE", standard.Measurement.InstrumentType);
        await WriteFieldAsync(writer, emitted, "STD_INSTRUMENT_SERIAL_NO", standard.Measurement.InstrumentSerialNumber);
        await WriteFieldAsync(writer, emitted, "STD_MEASDLL_PARAMS", standard.MeasurementDeviceParams);

        await WriteFieldAsync(writer, emitted, "STD_CONTRAST_RATIO", FormatContrastRatio(standard.Measurement.ContrastRatio));
        await WriteFieldAsync(writer, emitted, "STD_R", FormatReflectance(standard.Measurement.SpectralData.SpectralValues));
        await WriteFieldAsync(writer, emitted, "STD_COMMENTS", standard.Comment);

        // Unknown fields come after all known ones, in the dictionary's enumeration order.
        await WriteUnrecognizedAsync(writer, standard, emitted);

        // Batch numbering restarts at 0 for each standard.
        int batchIndex = 0;
        foreach (QtxBatchColorDto batch in standard.Batches)
        {
            await WriteBatchAsync(writer, standard, batch, batchIndex);
            batchIndex++;
        }
    }

    private static async Task WriteBatchAsync(StreamWriter writer, QtxStandardColorDto standard, QtxBatchColorDto batch, int batchIndex)
    {
        HashSet<string> emitted = new(StringComparer.OrdinalIgnoreCase);

        await writer.WriteLineAsync($"[BATCH_DATA {batchIndex}]");

        // The parent's name is written under STD_NAME so the reader can link the batch back to a
        // standard written earlier in the same output.
        await WriteFieldAsync(writer, emitted, "STD_NAME", standard.Name);

        // Status is omitted when null, and the reader then leaves it unset.
        if (batch.Status.HasValue)
            await WriteFieldAsync(writer, emitted, "BAT_STATUS", batch.Status.Value ? "approved" : "rejected");

        await WriteFieldAsync(writer, emitted, "BAT_NAME", batch.Name);
        await WriteFieldAsync(writer, emitted, "BAT_GUID", batch.ColorId.ToString());
        await WriteFieldAsync(writer, emitted, "BAT_Creation_DateTime", FormatEpoch(batch.CreationDate));
        await WriteFieldAsync(writer, emitted, "BAT_DATETIME", FormatEpoch(batch.ModificationDate));

        await WriteFieldAsync(writer, emitted, "BAT_REFLPOINTS", $"{batch.Measurement.SpectralData.Length},");
        await WriteFieldAsync(writer, emitted, "BAT_REFLINTERVAL", $"{batch.Measurement.SpectralData.Width},");
        await WriteFieldAsync(writer, emitted, "BAT_REFLLOW", $"{batch.Measurement.SpectralData.Start},");
        await WriteFieldAsync(writer, emitted, "BAT_VIEWING", batch.Measurement.Viewing);

        await WriteFieldAsync(writer, emitted, "BAT_GLOSS_VALUE", FormatGlossValue(batch.Measurement.GlossValue));
        await WriteFieldAsync(writer, emitted, "BAT_MEASUREMENT_TEMPERATURE", FormatMeasurementTemperature(batch.Measurement.SurfaceTemperatureCelsius));
        await WriteFieldAsync(writer, emitted, "BAT_INST_TYPE", batch.Measurement.InstrumentType);
        await WriteFieldAsync(writer, emitted, "BAT_INSTRUMENT_SERIAL_NO", batch.Measurement.InstrumentSerialNumber);
        await WriteFieldAsync(writer, emitted, "BAT_MEASDLL_PARAMS", batch.MeasurementDeviceParams);

        await WriteFieldAsync(writer, emitted, "BAT_CONTRAST_RATIO", FormatContrastRatio(batch.Measurement.ContrastRatio));
        await WriteFieldAsync(writer, emitted, "BAT_R", FormatReflectance(batch.Measurement.SpectralData.SpectralValues));
        await WriteFieldAsync(writer, emitted, "BAT_COMMENTS", batch.Comment);

        await WriteUnrecognizedAsync(writer, batch, emitted);
    }

    /// <summary>
    /// The name is recorded even when the value is empty, so a stored unknown field with that name
    /// is still suppressed.
    /// </summary>
    private static async Task WriteFieldAsync(StreamWriter writer, HashSet<string> emitted, string name, string value)
    {
        emitted.Add(name);
        await writer.WriteLineAsync(name + "=" + value);
    }

    private static async Task WriteUnrecognizedAsync(StreamWriter writer, QtxColorDto color, HashSet<string> emitted)
    {
        foreach (KeyValuePair<string, string> entry in color.UnrecognizedFields)
        {
            if (emitted.Contains(entry.Key))
                continue;

            await writer.WriteLineAsync(entry.Key + "=" + entry.Value);
        }
    }

    private static string FormatEpoch(DateTimeOffset? date)
    {
        if (date == null)
            return string.Empty;

        // Writes Unix seconds plus a trailing comma, e.g. 1000000000 seconds gives "1000000000,".
        // A null date writes an empty value, which the reader skips.
        return date.Value.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture) + ',';
    }

    private static string FormatContrastRatio(double? contrastRatio)
    {
        return contrastRatio?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }

    private static string FormatGlossValue(double? glossValue)
    {
        return glossValue?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }

    private static string FormatMeasurementTemperature(double? temperature)
    {
        return temperature?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }

    private static string FormatReflectance(double[] values)
    {
        // A lone comma trims to an empty value on read, so no spectral values are set.
        if (values == null)
            return ",";

        // This undoes the reader's division by 100: 0.452 is written as "45.200000", and the
        // trailing comma matches the reader's input.
        string joined = string.Join(",", values.Select(v => (v * 100).ToString("F6", CultureInfo.InvariantCulture)));
        return joined + ",";
    }
}

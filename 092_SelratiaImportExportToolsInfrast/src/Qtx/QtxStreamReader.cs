/*
 * Parses a line-based text export of colour records into a list of standard colours, each carrying
 * the batches measured against it. The stream's encoding is detected first and the stream is
 * rewound. Lines are then read one at a time. A line containing STANDARD_DATA or BATCH_DATA starts
 * a new current record and resets the per-record date state. Every other line is split at its
 * first '=' and sent to the matching field handler. Standards go straight into the result list,
 * but a batch reaches the result only through its standard's Batches, once its STD_NAME line links
 * it. Any failure is rethrown with the line number and text.
 */
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using System.Threading.Tasks;
using UtfUnknown;
using Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx;
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;

namespace Selratia.ImportExportTools.Infrastructure.Qtx;

public class QtxStreamReader : IQtxStreamReader
{
    public async Task<IList<QtxStandardColorDto>> ReadFromStream(Stream fileStream)
    {
        int lineNo = 0;
        string line = string.Empty;
        // Stays null until the first section header, so ParseColorLine ignores any key=value lines
        // before it.
        QtxColorDto qtxColor = null;

        List<QtxStandardColorDto> allQtxColors = new List<QtxStandardColorDto>();

        // One date state is shared across all records and reset at every header, so date and time
        // parts from one record never combine with another's.
        ColorDateState dateState = new ColorDateState();

        try
        {
            Encoding encoding = DetectEncoding(fileStream);

            // leaveOpen is not set, so disposing the reader also closes fileStream once parsing
            // ends or fails.
            using (var streamReader = new StreamReader(fileStream, encoding))
            {
                line = await streamReader.ReadLineAsync();
                while (line != null)
                {
                    // Contains rather than equality lets a header match whatever surrounds the
                    // keyword, such as a bracketed index. Headers are tested before any '=' split,
                    // so a header line never becomes a field.
                    if (line.Contains("STANDARD_DATA"))
                    {
                        qtxColor = new QtxStandardColorDto();
                        // Every standard is tagged as standard reflectance with a four-angle
                        // measurement type; batches get neither value here.
                        qtxColor.Measurement.ReflectanceState = QtxReflectanceStateType.Standard;
                        qtxColor.Measurement.ColorMeasurementType = QtxColorMeasurementType.FourAngle;
                        allQtxColors.Add((QtxStandardColorDto)qtxColor);
                        dateState.Reset();
                    }
                    else if (line.Contains("BATCH_DATA"))
                    {
                        // The batch is not added to any list here. It is kept only if a later
                        // STD_NAME line in its section finds an already read standard, so a batch
                        // section without STD_NAME is missing from the result.
                        qtxColor = new QtxBatchColorDto();
                        dateState.Reset();
                    }
                    else
                    {
                        ParseColorLine(line, qtxColor, allQtxColors, dateState);
                    }

                    line = await streamReader.ReadLineAsync();

                    lineNo++;
                }

            }
        }
        catch (Exception ex)
        {
            // Any failure is wrapped here, including format errors, an unknown standard name and
            // an unparsable date, and the original is kept as the inner exception.
            throw new Exception($"Exception thrown in QtxStreamReader when reading stream. Line: {lineNo + 1}. Line text: {line ?? string.Empty}", ex);
        }

        return allQtxColors;
    }

    private static Encoding DetectEncoding(Stream fileStream)
    {
        // Detection consumes the stream, so the position must be reset to 0 before the
        // StreamReader reads it. This requires a seekable stream. UTF-8 is used when no charset is
        // detected.
        DetectionResult result = CharsetDetector.DetectFromStream(fileStream);
        fileStream.Position = 0;
        return result.Detected?.Encoding ?? Encoding.UTF8;
    }

    private void ParseColorLine(string line, QtxColorDto qtxColor, List<QtxStandardColorDto> allQtxColors, ColorDateState dateState)
    {

        // A null record means no section header has been seen yet.
        if (qtxColor == null)
            return;

        int index = line.IndexOf('=');

        // Skips lines without '=' and lines that start with '=', which would give an empty
        // property name.
        if (index <= 0)
            return;

        string propertyName = line.Substring(0, index);
        string raw = line.Substring(index + 1);
        // Trailing commas are removed for parsing, e.g. "STD_REFLLOW=400," gives "400", but the
        // untrimmed raw text is what gets stored for unknown fields.
        string propertyValue = raw.TrimEnd(',');

        if (TryApplyRecognizedField(propertyName, propertyValue, qtxColor, allQtxColors, dateState))
            return;

        // Unknown names are stored with their raw value, and a repeated name overwrites the
        // earlier value.
        qtxColor.UnrecognizedFields[propertyName] = raw;
    }

    private bool TryApplyRecognizedField(string propertyName, string propertyValue, QtxColorDto qtxColor, List<QtxStandardColorDto> allQtxColors, ColorDateState dateState)
    {
        // Most handlers consume an empty or whitespace value without changing the record, so a
        // line such as "STD_DATETIME=" is harmless.
        bool hasValue = !string.IsNullOrWhiteSpace(propertyValue);

        if (Is(propertyName, "STD_NAME"))
        {
            if (hasValue)
            {
                // For a standard, STD_NAME is its own name; for a batch, the same key names the
                // standard it belongs to.
                if (qtxColor is QtxStandardColorDto)
                {
                    qtxColor.Name = propertyValue;
                }
                else
                {
                    // The match is exact and case-sensitive against standards read earlier in the
                    // stream, so a standard must appear before its batches. With repeated names,
                    // the first one wins.
                    QtxStandardColorDto standard = allQtxColors.FirstOrDefault(x => x.Name == propertyValue);
                    if (standard == null)
                        throw new Exception("Standard not found for batch. Standard name: " + propertyValue);

                    ((QtxBatchColorDto)qtxColor).Standard = standard;
                    standard.Batches.Add((QtxBatchColorDto)qtxColor);
                }
            }
            return true;
        }

        if (Is(propertyName, "BAT_NAME"))
        {
            if (hasValue)
                qtxColor.Name = propertyValue;
            return true;
        }

        if (Is(propertyName, "STD_GUID", "BAT_GUID"))
        {
            // Guid.Parse throws on malformed text, which surfaces as the wrapped line error.
            if (hasValue)
                qtxColor.ColorId = Guid.Parse(propertyValue);
            return true;
        }

        if (Is(propertyName, "STD_Creation_DateTime", "BAT_Creation_DateTime",
                             "STD_CreationDATE", "BAT_CreationDATE",
                             "STD_Creation_DATE", "BAT_Creation_DATE"))
        {
            if (hasValue)
            {
                // Unlike the date-only and time-only fields, an unparsable creation value is an
                // error rather than being skipped.
                QtxCreationPrecision precision = QtxDateTimeParser.TryParseCreationDate(propertyValue, out DateTimeOffset dt);
                if (precision == QtxCreationPrecision.None)
                    throw new Exception("Couldn't parse datetime from file. Value: " + propertyValue);

                // The shared date state decides, from the precision, whether this value replaces a
                // creation date already taken from another of these keys in the same record.
                if (dateState.TryAcceptCreation(precision))
                    qtxColor.CreationDate = dt;
            }
            return true;
        }

        if (Is(propertyName, "STD_DATETIME", "BAT_DATETIME"))
        {
            if (hasValue)
            {
                // A full timestamp sets the modification date and the flag blocks later
                // STD_DATE/STD_TIME lines from replacing it. If those lines came first, this
                // assignment still overwrites what they built.
                if (!QtxDateTimeParser.TryParseTimestamp(propertyValue, out DateTimeOffset dt))
                    throw new Exception("Couldn't parse datetime from file. Value: " + propertyValue);

                qtxColor.ModificationDate = dt;
                dateState.ModificationFromDateTime = true;
            }
            return true;
        }

        if (Is(propertyName, "STD_DATE", "BAT_DATE"))
        {
            // An unparsable date is ignored silently. Each date or time part stored may complete
            // the pair and set the modification date.
            if (hasValue && QtxDateTimeParser.TryParseDateOnly(propertyValue, out DateOnly date))
            {
                dateState.Date = date;
                ApplyPendingDateTime(qtxColor, dateState);
            }
            return true;
        }

        if (Is(propertyName, "STD_TIME", "BAT_TIME"))
        {
            if (hasValue && QtxDateTimeParser.TryParseTimeOnly(propertyValue, out TimeOnly time))
            {
                dateState.Time = time;
                ApplyPendingDateTime(qtxColor, dateState);
            }
            return true;
        }

        if (Is(propertyName, "std_comments", "bat_comments"))
        {
            if (hasValue)
                qtxColor.Comment = propertyValue;
            return true;
        }

        if (Is(propertyName, "bat_status"))
        {
            if (hasValue)
            {
                // The match is case-insensitive, and any word other than approved or rejected
                // resets Status to null.
                qtxColor.Status = propertyValue.ToLower() switch
                {
                    "approved" => true,
                    "rejected" => false,
                    _ => null
                };
            }
            return true;
        }

        if (Is(propertyName, "STD_REFLINTERVAL", "BAT_REFLINTERVAL"))
        {
            // int.Parse uses the current culture and throws on text such as "10.5", which aborts
            // the whole read.
            if (hasValue)
                qtxColor.Measurement.SpectralData.Width = int.Parse(propertyValue);
            return true;
        }

        if (Is(propertyName, "STD_REFLLOW", "BAT_REFLLOW"))
        {
            if (hasValue)
                qtxColor.Measurement.SpectralData.Start = int.Parse(propertyValue);
            return true;
        }

        if (Is(propertyName, "STD_VIEWING", "BAT_VIEWING"))
        {
            if (hasValue)
            {
                qtxColor.Measurement.Viewing = propertyValue;
                ParseViewingParameter(propertyValue, qtxColor.Measurement);
            }
            return true;
        }

        if (Is(propertyName, "STD_R", "BAT_R"))
        {
            if (hasValue)
            {
                // Empty pieces left by a trailing comma are dropped, and percentages become
                // fractions: "45.2,46.1," gives 0.452 and 0.461.
                qtxColor.Measurement.SpectralData.SpectralValues = propertyValue
                    .Split(',')
                    .Where(o => !string.IsNullOrWhiteSpace(o))
                    .Select(x => double.Parse(x, CultureInfo.InvariantCulture) / 100)
                    .ToArray();
            }
            return true;
        }

        if (Is(propertyName, "STD_INST_TYPE", "BAT_INST_TYPE"))
        {
            if (hasValue)
                qtxColor.Measurement.InstrumentType = propertyValue;
            return true;
        }
        if (Is(propertyName, "STD_MEASDLL_PARAMS", "BAT_MEASDLL_PARAMS"))
        {
            if (hasValue)
                qtxColor.MeasurementDeviceParams = propertyValue;
            return true;
        }
        if (Is(propertyName, "STD_INSTRUMENT_SERIAL_NO", "BAT_INSTRUMENT_SERIAL_NO"))
        {
            if (hasValue)
                qtxColor.Measurement.InstrumentSerialNumber = propertyValue;
            return true;
        }

        if (Is(propertyName, "STD_CONTRAST_RATIO", "BAT_CONTRAST_RATIO"))
        {
            // TryParse leaves the value unchanged when the text is not an invariant-culture
            // number, instead of failing the read.
            if (hasValue && double.TryParse(propertyValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double cr))
                qtxColor.Measurement.ContrastRatio = cr;
            return true;
        }

        if (Is(propertyName, "STD_GLOSS_VALUE", "BAT_GLOSS_VALUE"))
        {
            if (hasValue && double.TryParse(propertyValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double gv))
                qtxColor.Measurement.GlossValue = gv;
            return true;
        }

        if (Is(propertyName, "STD_MEASUREMENT_TEMPERATURE", "BAT_MEASUREMENT_TEMPERATURE"))
        {
            if (hasValue && double.TryParse(propertyValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double temperature))
                qtxColor.Measurement.SurfaceTemperatureCelsius = temperature;
            return true;
        }

        // False sends the line to UnrecognizedFields with its raw value.
        return false;
    }

    private static bool Is(string propertyName, string name)
        => propertyName.Equals(name, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The compiler chooses the one- and two-name overloads over the params version for those
    /// calls, so no array is built for them.
    /// </summary>
    private static bool Is(string propertyName, string name1, string name2)
        => propertyName.Equals(name1, StringComparison.OrdinalIgnoreCase)
           || propertyName.Equals(name2, StringComparison.OrdinalIgnoreCase);

    private static bool Is(string propertyName, params string[] names)
    {
        foreach (var name in names)
            if (propertyName.Equals(name, StringComparison.OrdinalIgnoreCase))
                return true;
        return false;
    }

    /// <summary>
    /// Once a full STD_DATETIME/BAT_DATETIME was read, separate date and time parts are ignored.
    /// Otherwise the date is set only when the state has both parts.
    /// </summary>
    private static void ApplyPendingDateTime(QtxColorDto qtxColor, ColorDateState dateState)
    {
        if (dateState.ModificationFromDateTime)
            return;

        if (dateState.TryBuild(out DateTimeOffset dt))
            qtxColor.ModificationDate = dt;
    }

    private static void ParseViewingParameter(string propertyValue, QtxColorMeasurementDto measurement)
    {

        // SCI is checked first, so a value containing both tokens counts as specular included.
        if (propertyValue.Contains("SCI"))
            measurement.Specular = QtxColorSpecularType.SpecularIncluded;
        else if (propertyValue.Contains("SCE"))
            measurement.Specular = QtxColorSpecularType.SpecularExcluded;

        // Longer tokens are tested before the shorter ones they contain: "XUSAV" contains "USAV"
        // and "SAV", and "XLAV" contains "LAV".
        if (propertyValue.Contains("XUSAV"))
            measurement.Area = "XUSAV";
        else if (propertyValue.Contains("USAV"))
            measurement.Area = "USAV";
        else if (propertyValue.Contains("VSAV"))
            measurement.Area = "VSAV";
        else if (propertyValue.Contains("SAV"))
            measurement.Area = "SAV";
        else if (propertyValue.Contains("MAV"))
            measurement.Area = "MAV";
        else if (propertyValue.Contains("XLAV"))
            measurement.Area = "XLAV";
        else if (propertyValue.Contains("LAV"))
            measurement.Area = "LAV";
        else if (propertyValue.Contains("NORMAL"))
            measurement.Area = "NORMAL";

        // This first pass sets only the UV content. The next block can override it, so "UV Inc
        // 420" ends as Excluded with the 420 cutoff.
        if (propertyValue.Contains("UV Cal") || propertyValue.Contains("Calib"))
            measurement.UVContent = QtxUvContentType.Calibrated;
        else if (propertyValue.Contains("UV Inc") || propertyValue.Contains("UV INC") || propertyValue.Contains("UVINC"))
            measurement.UVContent = QtxUvContentType.Included;

        // The "None" test matches anywhere in the viewing text. UVCutoff is set only in this
        // block, so otherwise it keeps its previous value.
        if (propertyValue.Contains("UV 400") || propertyValue.Contains("UV Exc") || propertyValue.Contains("None"))
        {
            measurement.UVContent = QtxUvContentType.Excluded;
            measurement.UVCutoff = QtxUvCutoffType.None;
        }
        else if (propertyValue.Contains("UV 460"))
        {
            measurement.UVContent = QtxUvContentType.Excluded;
            measurement.UVCutoff = QtxUvCutoffType.Cutoff_460;
        }
        else if (propertyValue.Contains("UV 420"))
        {
            measurement.UVContent = QtxUvContentType.Excluded;
            measurement.UVCutoff = QtxUvCutoffType.Cutoff_420;
        }
    }
}

/*
 * Reads an Iso12642 text file from a stream into a descriptor. The first line becomes the file
 * standard, keyword lines become metadata, a BEGIN_DATA_FORMAT block gives the field names, and a
 * BEGIN_DATA block gives one data set per row, keyed by those names. Every read goes through
 * ReadLine, which normalises the line, skips blanks and comments, and throws once the stream ends,
 * so a file that ends before END_DATA fails. Import failures are rethrown as they are; other
 * exceptions are logged first.
 */
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Selratia.Services.ImportExport.Iso12642;

/// <inheritdoc/>
public class Iso12642Importer : IIso12642Importer
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IObjectFactory objectFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="Iso12642Importer"/> class.
    /// </summary>
    /// <param name="logger">A logger.</param>
    /// <param name="objectFactory">An object factory.</param>
    public Iso12642Importer(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
    {
        this.logger = logger;
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc/>
    public IIso12642Descriptor Import(Stream stream)
    {
        // A null stream gives null rather than an exception.
        if (stream is null)
        {
            return null;
        }

        try
        {
            // The stream is rewound so that one already read from is parsed from its start.
            // Setting Position needs a seekable stream; otherwise the exception is logged and
            // rethrown.
            stream.Position = 0;
            var streamReader = new StreamReader(stream);
            var descriptor = objectFactory.Create<Iso12642Descriptor>();

            var line = ReadLine(streamReader);

            // first line must be File Standard
            if (line.Contains(" "))
            {
                // Tabs, semicolons and quotes have already become spaces, so a first line with two
                // tokens separated by any of them fails here.
                throw new Iso12642ImportFailedException(LiteralsResx.FirstLineOfTheFileMustContainFileStandard);
            }

            descriptor.FileStandard = line;

            // The loop ends only at the data block or through an exception from ReadLine at end of
            // stream, so a file without BEGIN_DATA always fails.
            while (true)
            {
                line = ReadLine(streamReader);
                // ReadLine can still return an empty string. For example, " # note" is cut before
                // the '#' and leaves nothing, so such lines are skipped.
                if (!string.IsNullOrWhiteSpace(line))
                {
                    // BEGIN_DATA_FORMAT must be tested first: it contains BEGIN_DATA, so the
                    // reverse order would treat a format header as the data block.
                    if (line.Contains("BEGIN_DATA_FORMAT", StringComparison.OrdinalIgnoreCase))
                    {
                        ParseDataFormat(streamReader, descriptor);
                        continue;
                    }

                    if (line.Contains("BEGIN_DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        ParseDataSet(streamReader, descriptor);
                        break;
                    }

                    ParseMetaData(line, descriptor);
                }
            }

            return descriptor;
        }
        catch (Iso12642ImportFailedException)
        {
            throw;
        }
        catch (Exception e)
        {
            this.logger.Error(e);
            throw;
        }
    }

    /// <summary>
    /// Splits at the first space into an upper-cased key and the rest as the value. For example,
    /// "number_of_sets 24" gives key NUMBER_OF_SETS and value "24". A line with no space is
    /// ignored.
    /// </summary>
    private static void ParseMetaData(string line, Iso12642Descriptor descriptor)
    {
        var separator = line.IndexOf(" ", StringComparison.Ordinal);
        if (separator < 0)
        {
            return;
        }

        var key = line[..separator].ToUpper();
        var data = line[(separator + 1) ..];

        // KEYWORD and WEIGHTING_FUNCTION may repeat and are collected in lists; every other key
        // goes through AddToMetadata.
        switch (key)
        {
            case "KEYWORD":
                descriptor.DataFormatKeyword.Add(data);
                break;
            case "WEIGHTING_FUNCTION":
                descriptor.WeightingFunctions.Add(data);
                break;
            default:
                descriptor.AddToMetadata(key, data);
                break;
        }
    }

    /// <summary>
    /// Expects all field names on one line, directly followed by END_DATA_FORMAT. If the names are
    /// spread over two lines, the second one fails the end-tag check.
    /// </summary>
    private static void ParseDataFormat(StreamReader streamReader, Iso12642Descriptor descriptor)
    {
        var line = ReadLine(streamReader);
        descriptor.SetDataFormat(Iso12642ParsingService.SplitLineUsingSpaceAsSeparator(line));

        line = ReadLine(streamReader);
        if (!line.Contains("END_DATA_FORMAT", StringComparison.OrdinalIgnoreCase))
        {
            throw new Iso12642ImportFailedException(LiteralsResx.Iso12642MissingEndDataFormatTag);
        }
    }

    /// <summary>
    /// Each row must hold as many values as there are field names; a mismatch is logged and throws.
    /// Each value is stored under the field name at the same position.
    /// </summary>
    private void ParseDataSet(StreamReader streamReader, Iso12642Descriptor descriptor)
    {
        while (true)
        {
            var line = ReadLine(streamReader);
            if (!string.IsNullOrWhiteSpace(line))
            {
                // Rows end at END_DATA; without that tag ReadLine reaches end of stream and
                // throws.
                if (line.Contains("END_DATA", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }

                var values = Iso12642ParsingService.SplitLineUsingSpaceAsSeparator(line);
                if (values.Count != descriptor.DataFormat.Count)
                {
                    this.logger.ErrorFormat("dataValueAsString.Count({0}) != descriptor.DataFormat.Count({1})", values.Count, descriptor.DataFormat.Count);
                    throw new Iso12642ImportFailedException();
                }

                var dataSet = new Iso1264DataSet();
                for (var i = 0; i < values.Count; i++)
                {
                    dataSet.Values[descriptor.DataFormat[i]] = values[i];
                }

                descriptor.DataSets.Add(dataSet);
            }
        }
    }

    /// <summary>
    /// Returns the next meaningful line, normalised. Blank lines and lines starting with '#' are
    /// skipped, a trailing comment is cut, ';', tabs and quotes become spaces, and runs of
    /// whitespace collapse to one space. For example, "\"C\";\t\"M\"" becomes "C M".
    /// </summary>
    private static string ReadLine(StreamReader streamReader)
    {
        string line;

        // Skip empty lines
        do
        {
            // Every caller still expects a line, so reaching end of stream is always treated as an
            // import failure.
            if (streamReader.EndOfStream)
            {
                throw new Iso12642ImportFailedException();
            }

            line = streamReader.ReadLine();
        }
        while (string.IsNullOrWhiteSpace(line));

        // A comment line is skipped and the next line is given back instead.
        if (line.StartsWith("#"))
        {
            return ReadLine(streamReader);
        }

        var idx = line.IndexOf("#", StringComparison.Ordinal);
        // idx > 0 leaves out a leading '#', which is handled above. The line is cut to end one
        // character before the '#': for example, "CMYK_C 50 # x" becomes "CMYK_C 50".
        if (idx > 0)
        {
            line = line[..(idx - 1)];
        }

        line = line.Replace(";", " ").Replace("\t", " ").Replace("\"", " ");
        // Collapsing runs after the replacements, so a tab or quote next to a space still leaves a
        // single space between tokens.
        line = Regex.Replace(line, @"\s+", " ");

        line = line.Trim();

        return line;
    }
}

/*
 * Turns instrument response text into numbers: comma-separated spectra, a single gloss value, and
 * the two white-tile spectra of a factory data response. Spectrum responses lose an optional
 * leading "*" and, by default, the 20-character status prefix. A fixed 319-character slice is then
 * parsed. The logger only records the raw text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using GarleVia.Communication;

namespace GarleVia.Service;

public class CommunicationService
{
    private readonly ISpectrometerLogger _logger;
    /// <summary>
    /// Spectra are always cut to this many characters after their offset, so a shorter remainder
    /// makes Substring throw ArgumentOutOfRangeException.
    /// </summary>
    private const int                    SpectrumStringLength = 319;

    public CommunicationService(ISpectrometerLogger logger)
    {
        _logger = logger;
    }

    public double[] ResponseString2Spectrum(string responseString, bool removeStatusStringAtTheBeginning = true)
    {
        if (responseString.StartsWith(SelveRaCommands.CommandAck, StringComparison.Ordinal))
        {
            responseString = responseString.Remove(0, 1);
        }

        if (removeStatusStringAtTheBeginning)
        {
            responseString = responseString.Substring(StringInterpreter.StatusStringInterpreter.Length,
                SpectrumStringLength);
        }

        return SpectrumStringString2Spectrum(responseString);
    }

    public double[] Dc800ResponseString2Spectrum(string dc850ResponseString)
    {
        var spectrumString = dc850ResponseString.Substring(531, SpectrumStringLength);
        return SpectrumStringString2Spectrum(spectrumString);
    }

    private double[] SpectrumStringString2Spectrum(string spectrumString)
    {
        _logger.LogDebug("spectrumString {SpectrumString}", spectrumString);
        var tokens = spectrumString.Split(',');
        var values = new Queue<double>();
        foreach (var token in tokens)
        {
            // Tokens that do not parse, such as empty ones from doubled or trailing commas, are
            // skipped silently. The array length is therefore the count of parsable tokens, not
            // the number of commas plus one.
            if (double.TryParse(token
                              , NumberStyles.Any
                              , CultureInfo.InvariantCulture
                              , out var convertedValue))
            {
                values.Enqueue(convertedValue);
            }
        }

        return values.ToArray();
    }

    public double ResponseString2GlossValue(string glossResponseString)
    {
        _logger.LogDebug("glossResponseString {GlossResponseString}", glossResponseString);
        // Reads exactly seven characters after the status prefix, and double.Parse throws
        // FormatException when they are not a number.
        return double.Parse(glossResponseString.Substring(StringInterpreter.StatusStringInterpreter.Length, 7), CultureInfo.InvariantCulture);
    }

    public static void RawFactoryInstalledWhiteTileDataResponseToWhiteReferenceSpectra(string response,
                                                                                       out string sceWhiteTileData,
                                                                                       out string sciWhiteTileData)
    {
        const string marker = "INSTALLED WHITE TILE DATA";
        var index    = response.IndexOf(marker, StringComparison.Ordinal) + marker.Length;
        // Drops the last five characters, the same tail length the checksum leaves out.
        response = response.Substring(index, response.Length - 5 - index);
        var indexOfFirstSpectrumPoint  = response.IndexOf(".", StringComparison.Ordinal);
        // The split point is the first 'E' after the first '.', so the values of the first
        // spectrum must be written without an 'E'. Everything before that point becomes the SCI
        // data and the rest the SCE data.
        var indexOfFirstSpectrumFirstCharacterOfExponent = response[indexOfFirstSpectrumPoint..].IndexOf("E",StringComparison.Ordinal) + indexOfFirstSpectrumPoint;
        sciWhiteTileData = GetFormattedSpectrum(response[..(indexOfFirstSpectrumFirstCharacterOfExponent)]);
        sceWhiteTileData = GetFormattedSpectrum(response[indexOfFirstSpectrumFirstCharacterOfExponent..]);
    }

    private static string GetFormattedSpectrum(string rawSpectrum)
    {
        var indexToRemove = rawSpectrum.IndexOf(".", StringComparison.Ordinal);
        // Example: "ABC 12.3 45.6" has its first '.' at 6 and the last space before it at 3,
        // giving "12.3 45.6". With no such space, LastIndexOf returns -1 and the whole string is
        // kept.
        indexToRemove = rawSpectrum[..indexToRemove].LastIndexOf(" ",StringComparison.Ordinal);
        return rawSpectrum[(indexToRemove + 1)..];
    }
}

/*
 * Provides shared helpers for Largo readers. Fixed-width date and time strings are parsed into
 * DateTime values, falling back to the current time on any failure, and spectra are read as Int16
 * values scaled by 1/10000.
 */
using System.Globalization;
using System.IO;
using System;
using Selratia.Domain;
using Selratia.Services.Serialization;

namespace Selratia.Services.ImportExport.Largo;

public class LargoReader
{
    /// <summary>
    /// Reads six characters as a date. Any parse or range error returns DateTime.Now instead of
    /// throwing.
    /// </summary>
    protected static DateTime TryReadDate(BinaryReader r)
    {
        try
        {
            int year, month, day;

            GetYearMonthDayForLargoDate(r.ReadStringTrimmed(6), out year, out month, out day);

            return new DateTime(year, month, day);
        }
        catch (Exception)
        {
            return DateTime.Now;
        }
    }

    private static void GetYearMonthDayForLargoDate(string dateInLargoFormat, out int year, out int month, out int day)
    {
        // Ex: 112115

        string yearString = dateInLargoFormat.Substring(0, 1);
        // The first character is read as hex and multiplied by ten, the second as a decimal digit,
        // and 1900 is added. For example, "A51203" gives 10*10+1900+5 = 2005, month 12, day 3.
        year = int.Parse(yearString, NumberStyles.HexNumber);
        yearString = dateInLargoFormat.Substring(1, 1);
        year = year * 10 + 1900 + int.Parse(yearString, NumberStyles.Integer);

        string monthString = dateInLargoFormat.Substring(2, 2);
        month = int.Parse(monthString, NumberStyles.Integer);

        string dayString = dateInLargoFormat.Substring(4, 2);
        day = int.Parse(dayString, NumberStyles.Integer);
    }

    private static void GetHoursMinutesSecondsForLargoTime(string timeInLargoFormat, out int hours, out int minutes, out int seconds)
    {
        // Format: HH:MM:SS

        timeInLargoFormat = timeInLargoFormat.PadLeft(8, '0');

        string hourString = timeInLargoFormat.Substring(0, 2);
        hours = int.Parse(hourString, NumberStyles.Integer);

        string minuteString = timeInLargoFormat.Substring(3, 2);
        minutes = int.Parse(minuteString, NumberStyles.Integer);

        string secondString = timeInLargoFormat.Substring(6, 2);
        seconds = int.Parse(secondString, NumberStyles.Integer);
    }

    protected static DateTime GetDateTime(string dateInLargoFormat, string time)
    {
        try
        {
            int year, month, day;

            GetYearMonthDayForLargoDate(dateInLargoFormat, out year, out month, out day);

            int hours, minutes, seconds;

            GetHoursMinutesSecondsForLargoTime(time, out hours, out minutes, out seconds);

            // The result is marked as local time. Invalid parts, such as month 13, throw and
            // return DateTime.Now.
            return new DateTime(year, month, day, hours, minutes, seconds, DateTimeKind.Local);
        }
        catch (Exception)
        {
            return DateTime.Now;
        }
    }

    protected static double[] ReadSpectrum(BinaryReader r, int numberOfSpectralValues)
    {
        var spectrum = new double[numberOfSpectralValues];

        for (int i = 0; i < spectrum.Length; i++)
        {
            // BinaryReader reads little-endian, and dividing by 10000 turns 4523 into 0.4523.
            short colorValueAsShort = r.ReadInt16();

            // Scaling
            spectrum[i] = colorValueAsShort / 10000d;
        }

        return spectrum;
    }
}

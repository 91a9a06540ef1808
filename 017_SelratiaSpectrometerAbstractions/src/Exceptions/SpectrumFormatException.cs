/*
 * Exception for spectrum data whose layout is inconsistent: it keeps the first value, step and
 * count, plus optional details, and builds its message from them.
 */
using Selratia.Spectrometer.Localization.Abstractions;

namespace Selratia.Spectrometer.Abstractions.Exceptions;

public class SpectrumFormatException : Exception
{
    public SpectrumFormatException(int firstValue, int step, int valuesCount)
    {
        FirstValue = firstValue;
        Step = step;
        ValuesCount = valuesCount;
    }

    public int FirstValue { get; }
    public int Step { get; }
    public int ValuesCount { get; }

    public string? Details { get; set; }

    /// <summary>
    /// Appends each field to the localized prefix, and an unset Details shows as empty quotes.
    /// </summary>
    public override string Message =>
        SpectroLiteralsResx.WRONG_SPECTRUM_FORMAT +
        "', FirstValue='" + FirstValue + "', Step='" + Step +
        "', ValuesCount='" + ValuesCount + "', Details='" + (Details ?? "") + "'.";
}

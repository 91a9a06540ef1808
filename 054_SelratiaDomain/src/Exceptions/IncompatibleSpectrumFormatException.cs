/*
 * User-facing error whose Reason names the expected and actual spectrum formats.
 */
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Exceptions;

public class IncompatibleSpectrumFormatException : UserFriendlyException
{
    public IncompatibleSpectrumFormatException(SpectrumFormat expected, SpectrumFormat actual)
    {
        // The text is built once here; both enum values are formatted into the localized template
        // by name.
        Reason = string.Format(LiteralsResx.IncompatibleSpectrumFormatExpected0ButWas1, expected, actual);
    }

    public override string Reason { get; }
}

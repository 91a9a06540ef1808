/*
 * User-facing error whose Reason is a fixed localized text about an invalid analytics report.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class InvalidPowerBiConfigurationException : UserFriendlyException
{
    public override string Reason => LiteralsResx.DataAnalyticsReportInvalid;
}

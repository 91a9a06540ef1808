/*
 * User-facing error whose Reason is a fixed localized text about missing analytics report
 * configuration.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class MissingPowerBiConfigurationException : UserFriendlyException
{
    public override string Reason => LiteralsResx.DataAnalyticsReportConfigurationMissing;
}

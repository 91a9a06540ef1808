/*
 * Decides whether the connected SQL Server meets the minimum version by reading its compatibility
 * level and version string from the infrastructure repository. The compatibility level alone
 * decides the result; the version string is only parsed to build the message shown when the check
 * fails.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Database;

public class SqlServerVersionCheck : ISqlServerVersionCheck
{
    private static readonly SqlServerVersion MinVersion = SqlServerVersion.SqlServer2017;
    private readonly IInfrastructureRepository infrastructureRepository;
    private readonly IColibriLoggerSingleton logger;

    public SqlServerVersionCheck(IInfrastructureRepository infrastructureRepository, IColibriLoggerSingleton logger)
    {
        this.infrastructureRepository = infrastructureRepository;
        this.logger = logger;
    }

    public async Task<Tuple<bool, string>> IsCompatibleAsync(CancellationToken ct = default)
    {
        try
        {
            byte? compatibility = await infrastructureRepository.GetSqlServerCompatibilityLevelAsync(ct).ConfigureAwait(false);
            string versionString = await infrastructureRepository.GetSqlServerVersionStringAsync(ct).ConfigureAwait(false);
            return GetSqlVersionInfo(compatibility, versionString);
        }
        catch (Exception ex)
        {
            // Any failure reading either value is logged and reported as incompatible with the
            // localized error text, so callers never see an exception from this method.
            logger.Error("Error during SQL Server version check.", ex);
            return new Tuple<bool, string>(false, LiteralsResx.ERROR);
        }
    }

    public Tuple<bool, string> GetSqlVersionInfo(byte? compatibility, string versionString)
    {
        // A null compatibility level becomes 0 before it is mapped to a version.
        SqlServerVersion currentSqlVersion = SqlServerVersion.GetFromDefaultCompatibilityType(compatibility.GetValueOrDefault());
        logger.DebugFormat("Current SQL Server Compatibility: '{0}'", currentSqlVersion);
        if (currentSqlVersion.Supports(MinVersion))
        {
            // A compatible server gets an empty message.
            return new Tuple<bool, string>(true, "");
        }

        logger.InfoFormat(
            "The current SQL Server '{0}' is not compatible with the required minimum version '{1}'.",
            versionString, MinVersion);
        // The major version is the text between the product-name prefix and the next space; if it
        // does not parse as an integer the message shows -1.
        int startIndex = versionString.IndexOf("Microsoft SQL Server ", StringComparison.InvariantCultureIgnoreCase) +
                         "Microsoft SQL Server ".Length;
        string str = versionString.Substring(startIndex, versionString.Length - startIndex);
        int length = str.IndexOf(@" ", StringComparison.InvariantCultureIgnoreCase);
        int actualVersion = int.TryParse(str.Substring(0, length), NumberStyles.Integer, CultureInfo.InvariantCulture,
            out actualVersion)
            ? actualVersion
            : -1;
        // The failure message combines parsed version, raw compatibility level, mapped version and
        // the required minimum.
        return new Tuple<bool, string>(false,
            $"{actualVersion} ({compatibility}) - {currentSqlVersion}'\nMinimum version required is: '{MinVersion}");
    }
}

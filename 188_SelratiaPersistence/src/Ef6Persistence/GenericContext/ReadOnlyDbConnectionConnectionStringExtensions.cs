using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.Ef6Persistence.GenericContext;

public static class ReadOnlyDbConnectionConnectionStringExtensions
{
    /// <summary>
    /// Builds the connection string for EF6 from the privileged string or the plain one, then
    /// normalizes the keyword names.
    /// </summary>
    public static string GetEf6ConnectionString(this IReadOnlyDbConnection connection, bool privileged)
    {
        ArgumentNullException.ThrowIfNull(connection);
        return ReplaceNewConnectionStringPropertySynonyms(GetRightConnectionString(connection, privileged));
    }

    private static string GetRightConnectionString(IReadOnlyDbConnection connection, bool privileged)
    {
        if (!privileged) return connection.ConnectionString;
        // If a privileged string is requested but not available, the plain connection string is
        // used.
        return (connection as IReadonlyColibriDbConnection)?.ConnectionStringPrivileged ?? connection.ConnectionString;
    }

    /// <summary>
    /// Rewrites the spaced keyword forms into the single-word forms. Replace is case-sensitive, so
    /// other casings remain unchanged.
    /// </summary>
    private static string ReplaceNewConnectionStringPropertySynonyms(string connectionString)
    {
        // SqlConnection.ConnectionString for Ef6-specific connection strings
        // Application Intent => ApplicationIntent
        // Connect Retry Count => ConnectRetryCount
        // Connect Retry Interval => ConnectRetryInterval
        // Pool Blocking Period => PoolBlockingPeriod
        // Multiple Active Result Sets => MultipleActiveResultSets
        // Multi Subnet Failover => MultiSubnetFailover
        // Transparent Network IP Resolution => TransparentNetworkIPResolution
        // Trust Server Certificate => TrustServerCertificate
        return connectionString.Replace("Application Intent", "ApplicationIntent")
            .Replace("Connect Retry Count", "ConnectRetryCount")
            .Replace("Connect Retry Interval", "ConnectRetryInterval")
            .Replace("Pool Blocking Period", "PoolBlockingPeriod")
            .Replace("Multiple Active Result Sets", "MultipleActiveResultSets")
            .Replace("Multi Subnet Failover", "MultiSubnetFailover")
            .Replace("Transparent Network IP Resolution", "TransparentNetworkIPResolution")
            .Replace("Trust Server Certificate", "TrustServerCertificate");
    }
}

/*
 * Resolves the connection string of the Selratia database (not the brand and design one) for the
 * platform of the current caller.
 */
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

public class DbConnectionProvider: IDbConnectionProvider
{
    private readonly IColibriPlatformProvider platformProvider;
    private readonly IConnectionStringProvider connectionStringProvider;

    public DbConnectionProvider(IColibriPlatformProvider platformProvider, IConnectionStringProvider connectionStringProvider)
    {
        this.platformProvider = platformProvider;
        this.connectionStringProvider = connectionStringProvider;
    }
    
    public async Task<string> GetConnectionStringAsync(CancellationToken ct = default)
    {
        var platformId = platformProvider.GetPlatformId();
        // A null or empty platform id fails with a plain Exception before any lookup is made.
        if(string.IsNullOrEmpty(platformId)) throw  new Exception("platform not set");
        // With SettingsServiceConnectionStringProvider, a setting missing both for the platform
        // and as a default comes back as an empty string, not as an error.
        var connectionString =  await this.connectionStringProvider.GetSelratiaConnectionStringAsync(platformId);
        return connectionString;

    }
}

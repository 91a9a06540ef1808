/*
 * Supplies the SQL connection string from configuration, reading it once at construction and
 * returning the cached value on every request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Microsoft.Extensions.Configuration;

namespace Selratia.AspNet {
  public class DbConnectionProvider : IDbConnectionProvider {

    public DbConnectionProvider(IConfiguration configuration) {
      const string sqlConnectionStringKey = "SqlConnectionString";
      var sqlConnectionString = configuration[sqlConnectionStringKey];
      // A missing, empty or whitespace-only value throws here, so resolving this provider fails
      // instead of later queries getting an unusable string.
      if (string.IsNullOrWhiteSpace(sqlConnectionString)) {
        throw new Exception("Could not find the SQL-connection-string.");
      }
      connectionString = sqlConnectionString;
    }

    /// <summary>
    /// Completes synchronously and ignores the token; configuration changes made after construction
    /// are not seen.
    /// </summary>
    public Task<string> GetConnectionStringAsync(CancellationToken ct = default) {
      return Task.FromResult(connectionString);
    }

    private readonly string connectionString;
  }
}

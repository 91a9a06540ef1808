using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Selratia.SettingsServer.Infrastructure.Db.Context
{
    /// <summary>
    /// Opens the settings database on SQL Server, with the connection string
    /// "ConnectionStrings:SettingsDatabase" of the configuration.
    /// </summary>
    public class SettingsContextProvider : ISettingsContextProvider
    {
        public const string ConnectionStringName = "SettingsDatabase";

        private readonly IConfiguration configuration;

        public SettingsContextProvider(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public SettingsContext CreateNewContext()
        {
            var connectionString = configuration.GetConnectionString(ConnectionStringName);
            // Fails here, not on first query, when no database is configured.
            ArgumentException.ThrowIfNullOrWhiteSpace(connectionString);

            var options = new DbContextOptionsBuilder<SettingsContext>()
                .UseSqlServer(connectionString)
                .Options;
            return new SettingsContext(options);
        }
    }
}

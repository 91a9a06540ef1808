/*
 * When a license of the app's type is found and restricts connections, builds one connection per
 * allowed entry, adds them all and locks the application; otherwise passes the application on
 * unchanged. The license type is Emeas when the app type asks for it, else Colibri.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Licensing.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Microsoft.Data.SqlClient;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class LicensePreLoginHandler : PreLoginHandlerBase
    {
        private readonly ILicenseManager licenseManager;
        private readonly IAppType appType;
        private readonly IColibriDbConnectionFactory connectionFactory;


        public LicensePreLoginHandler(ILicenseManager licManager, IColibriDbConnectionFactory connFactory, IAppType appType)
        {
            this.licenseManager = licManager;
            this.connectionFactory = connFactory;
            this.appType = appType;
        }

        public override IApplication Process(IApplication application)
        {
            LicenseType licenseType = LicenseType.Colibri;
            if (this.appType.UseEmeasLicenseType)
            {
                licenseType = LicenseType.Emeas;
            }

            bool found = this.licenseManager.TryGetLicense(out ISelratiaDeviceLicense lic, licenseType);
            if (!found)
            {
                return this.Successor is null ? application : this.Successor.Process(application);
            }

            var restrictAllowedConnections = lic.RestrictAllowedConnections;
            if (!restrictAllowedConnections)
            {
                return this.Successor is null ? application : this.Successor.Process(application);
            }

            var dbConnections = new List<ColibriDatabaseConnection>();
            foreach (var allowedDbConnection in lic.AllowedDbConnections())
            {
                string? connectionString;
                // Case-sensitive prefix test: "http" and "https" servers are used verbatim as web
                // addresses, anything else becomes a SQL Server connection string.
                if (allowedDbConnection.Server.StartsWith("http"))
                {
                    connectionString = allowedDbConnection.Server;
                }
                else
                {
                    // SQL login rather than integrated security; e.g. Server "srv01" with Catalog
                    // "Main" gives "Data Source=srv01;Initial Catalog=Main;Integrated
                    // Security=False".
                    SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder
                    {
                        InitialCatalog = allowedDbConnection.Catalog,
                        DataSource = allowedDbConnection.Server,
                        IntegratedSecurity = false
                    };
                    connectionString = connectionStringBuilder.ConnectionString;
                }

                ColibriDatabaseConnection dbConnection = this.connectionFactory.CreateFromConnectionString(connectionString);
                // ConnectViaAds is copied into the application-login flag, independent of
                // IntegratedSecurity, which stays false.
                dbConnection.UseWindowsIdentityForColibriLogin = allowedDbConnection.ConnectViaAds;
                dbConnections.Add(dbConnection);
            }

            // All connections are built before any is added, so a factory exception on one entry
            // leaves the application without any of them.
            foreach (ColibriDatabaseConnection dbConnection in dbConnections)
            {
                _ = application.TryAddDbConnection(dbConnection);
            }
            // Locks even when the license lists no connections or some adds were refused.
            application.SetIsExtensibleToFalse();
            return this.Successor is null ? application : this.Successor.Process(application);
        }
    }
}

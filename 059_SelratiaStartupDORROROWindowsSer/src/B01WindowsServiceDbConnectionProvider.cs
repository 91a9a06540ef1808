/*
 * Supplies the database connection string from the application's first known connection.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Startup.DORRORO.WindowsService
{
    public class B01WindowsServiceDbConnectionProvider : IDbConnectionProvider
    {
        private readonly IApplication application;

        public B01WindowsServiceDbConnectionProvider(IApplication application)
        {
            this.application = application;
        }
        public Task<string?> GetConnectionStringAsync(CancellationToken ct = default)
        {
            // Returns null when the application has no connections; the result is already
            // complete, so nothing is awaited.
            return Task.FromResult(application.Connections.FirstOrDefault()?.ConnectionString);
        }
    }
}

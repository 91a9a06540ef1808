/*
 * Supplies a database connection string taken from the first connection the application holds;
 * with no connections, or a first connection without a string, the result is null.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Startup.DORRORO.WebApi;

public class B01WebApiDbConnectionProvider : IDbConnectionProvider
{
    private readonly IApplication application;

    public B01WebApiDbConnectionProvider(IApplication application)
    {
        this.application = application;
    }

    public Task<string> GetConnectionStringAsync(CancellationToken ct = default)
    {
        // Completes synchronously: the value is read at once and wrapped by Task.FromResult, so no
        // I/O happens here.
        return Task.FromResult(this.application.Connections.FirstOrDefault()?.ConnectionString);
    }
}

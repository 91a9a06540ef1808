/*
 * Supplies the web application's user database connection. On each request for the current
 * connection, it fetches a connection string from the injected provider and builds a connection
 * from it. Listing and switching connections are not supported.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Biz.AppState.Connection;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.AspNet;

public class UserDbConnectionCoreWebApplication : UserDbConnectionBase
{
    private readonly IDbConnectionProvider dbConnectionProvider;

    public UserDbConnectionCoreWebApplication
    (
        IColibriDbConnectionFactory colibriDbConnectionFactory, 
        IDbConnectionProvider dbConnectionProvider, 
        UserDbConnectionKeeper userDbConnectionKeeper
    ) 
        : base(colibriDbConnectionFactory, userDbConnectionKeeper)
    {
        this.dbConnectionProvider = dbConnectionProvider;
    }

    protected override IReadonlyColibriDbConnection GetCurrentConnection()
    {
        // Task.Run moves the async call onto the thread pool before blocking, so its continuations
        // do not need the context this thread holds.
        var connectionStringTask = Task.Run(() => dbConnectionProvider.GetConnectionStringAsync());
        var connectionString = connectionStringTask.GetAwaiter().GetResult();
        return colibriDbConnectionFactory.CreateFromConnectionString(connectionString);
    }

    public override IReadOnlyCollection<IReadonlyColibriDbConnection> AvailableColibriDbConnection => [];

    protected override bool TrySetColibriDbConnectionInternal(IReadonlyColibriDbConnection colibriDbConnection)
    {
        // Every switch request is reported as refused, and the given connection is not kept.
        return false;
    }
}
